// Stand-in for the engine's audio (UnityEngine, UnityEngine.Audio): no sound is made; AudioSource keeps its
// settings and a play clock (playing until its clip's length has passed at its pitch, unless looping),
// AudioClip its name and length, AudioMixer the values set on its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        // Seconds.
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        // The play clock runs on unscaled time, as sound does not slow with Time.timeScale; copies start stopped.
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private float m_StartedAt;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public float spatialBlend { get; set; }

        public float maxDistance { get; set; } = 500f;

        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        // True from Play until the clip has run its length at the current pitch; a looping clip plays until stopped.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null)
                {
                    return false;
                }
                return loop || (Time.unscaledTime - m_StartedAt) * System.Math.Abs(pitch) <= clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private Dictionary<string, float> m_Values = new Dictionary<string, float>();

        // Every name counts as an exposed parameter here, so setting always succeeds.
        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        // False (and 0) for a parameter never set.
        public bool GetFloat(string name, out float value)
        {
            return m_Values.TryGetValue(name, out value);
        }
    }
}
