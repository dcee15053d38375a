// Stand-in for the post-processing stack (UnityEngine.Rendering.PostProcessing): layer, volumes, profiles and
// effect settings with their overridable parameters. Nothing is drawn; every value set is kept.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None,
            FastApproximateAntialiasing,
            SubpixelMorphologicalAntialiasing,
            TemporalAntialiasing
        }

        public Antialiasing antialiasingMode = Antialiasing.None;
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        [Range(0f, 1f)] public float weight = 1f;

        [System.NonSerialized] private PostProcessProfile m_Profile;

        // This volume's own copy of the shared profile, made on first use so edits stay on this volume.
        public PostProcessProfile profile
        {
            get
            {
                if (m_Profile == null && sharedProfile != null)
                {
                    m_Profile = sharedProfile.Copy();
                }
                return m_Profile;
            }
            set { m_Profile = value; }
        }
    }

    public class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            if (HasSettings<T>())
            {
                throw new System.InvalidOperationException("Effect already exists in the profile: " + typeof(T).Name);
            }
            T effect = CreateInstance<T>();
            effect.name = typeof(T).Name;
            settings.Add(effect);
            return effect;
        }

        public bool HasSettings<T>() where T : PostProcessEffectSettings
        {
            return GetSetting<T>() != null;
        }

        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings effect in settings)
            {
                if (effect is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = GetSetting<T>();
            return outSetting != null;
        }

        // The profile with copies of its settings.
        internal PostProcessProfile Copy()
        {
            PostProcessProfile copy = Instantiate(this);
            copy.settings = new List<PostProcessEffectSettings>();
            foreach (PostProcessEffectSettings effect in settings)
            {
                copy.settings.Add(effect == null ? null : Instantiate(effect));
            }
            return copy;
        }
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
        // The effect's own on switch, as the profile editor shows it.
        public BoolParameter enabled = new BoolParameter { value = true, overrideState = true };

        // Whether the effect takes part at all.
        public bool active = true;
    }

    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
    }

    // A value a volume sets only while overrideState is on.
    public abstract class ParameterOverride
    {
        public bool overrideState;
    }

    [System.Serializable]
    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;

        public static implicit operator T(ParameterOverride<T> prop)
        {
            return prop.value;
        }
    }

    [System.Serializable]
    public sealed class BoolParameter : ParameterOverride<bool>
    {
    }

    [System.Serializable]
    public sealed class ColorParameter : ParameterOverride<Color>
    {
    }
}
