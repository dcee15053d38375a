// Stand-in for the engine's Animator (UnityEngine): no clips are played; it keeps every parameter set on it
// (bools, ints, floats with the engine's optional damping); Play only accepts the call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, float> m_FloatSpeeds = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            m_FloatSpeeds[name] = 0f;
        }

        // Moves the parameter toward value as a critically damped spring that would take about dampTime to
        // settle, advanced by deltaTime.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            if (dampTime <= 0f)
            {
                SetFloat(name, value);
                return;
            }
            float current = GetFloat(name);
            float speed;
            m_FloatSpeeds.TryGetValue(name, out speed);
            float omega = 2f / dampTime;
            float x = omega * deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float offset = current - value;
            float pull = (speed + omega * offset) * deltaTime;
            m_FloatSpeeds[name] = (speed - omega * pull) * decay;
            m_Floats[name] = value + (offset + pull) * decay;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        // layer -1 stands for the base layer, as in the engine; nothing reads the state back here.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }
    }
}
