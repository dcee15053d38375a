// Stand-in for the engine's AnimationCurve and Keyframe (UnityEngine): a curve through keys,
// evaluated by cubic Hermite interpolation with each key's tangents, clamped outside its range.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Fields (not properties) so the host's data loader can fill them by name:
    // {"time": .., "value": .., "inTangent": .., "outTangent": ..}.
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        // The keys, kept sorted by time (the host's data loader fills this field by name).
        [SerializeField]
        private Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get
            {
                return (Keyframe[])Sorted().Clone();
            }
            set
            {
                m_Curve = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Curve, (p, q) => p.time.CompareTo(q.time));
            }
        }

        public int length { get { return Sorted().Length; } }

        public Keyframe this[int index] { get { return Sorted()[index]; } }

        private Keyframe[] Sorted()
        {
            if (m_Curve == null)
            {
                m_Curve = new Keyframe[0];
            }
            for (int i = 1; i < m_Curve.Length; i++)
            {
                if (m_Curve[i].time < m_Curve[i - 1].time)
                {
                    Array.Sort(m_Curve, (p, q) => p.time.CompareTo(q.time));
                    break;
                }
            }
            return m_Curve;
        }

        public int AddKey(Keyframe key)
        {
            Keyframe[] k = Sorted();
            for (int i = 0; i < k.Length; i++)
            {
                if (k[i].time == key.time)
                {
                    return -1;
                }
            }
            List<Keyframe> list = new List<Keyframe>(k);
            int index = 0;
            while (index < list.Count && list[index].time < key.time)
            {
                index++;
            }
            list.Insert(index, key);
            m_Curve = list.ToArray();
            return index;
        }

        // A key added by time and value gets a smooth tangent from its neighbours.
        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index >= 0)
            {
                SmoothTangentsAt(index);
            }
            return index;
        }

        private void SmoothTangentsAt(int i)
        {
            Keyframe[] k = m_Curve;
            float slope = 0f;
            if (i > 0 && i < k.Length - 1)
            {
                slope = (k[i + 1].value - k[i - 1].value) / (k[i + 1].time - k[i - 1].time);
            }
            else if (i > 0)
            {
                slope = (k[i].value - k[i - 1].value) / (k[i].time - k[i - 1].time);
            }
            else if (i < k.Length - 1)
            {
                slope = (k[i + 1].value - k[i].value) / (k[i + 1].time - k[i].time);
            }
            k[i].inTangent = slope;
            k[i].outTangent = slope;
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = Sorted();
            if (k.Length == 0)
            {
                return 0f;
            }
            if (time <= k[0].time || k.Length == 1)
            {
                return k[0].value;
            }
            Keyframe last = k[k.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 0;
            while (k[i + 1].time < time)
            {
                i++;
            }
            Keyframe a = k[i];
            Keyframe b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f)
            {
                return b.value;
            }
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            float s = (time - a.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            // This stub has no tangent weights and always uses the unweighted Hermite form,
            // whereas Unity evaluates keys that use weighted tangents with a different curve
            // shape.
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

    }
}
