// Stand-in for the engine's Gradient (UnityEngine): colour and alpha keys over 0..1, evaluated by
// linear blending between neighbouring keys (or stepping, in fixed mode).
using System;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        // Filled by name by the host's data loader; a new gradient is white and opaque.
        [SerializeField]
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField]
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientMode mode;

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = Sort(value); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = Sort(value); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        private static GradientColorKey[] Sort(GradientColorKey[] keys)
        {
            GradientColorKey[] k = keys == null ? new GradientColorKey[0] : (GradientColorKey[])keys.Clone();
            Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
            return k;
        }

        private static GradientAlphaKey[] Sort(GradientAlphaKey[] keys)
        {
            GradientAlphaKey[] k = keys == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])keys.Clone();
            Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
            return k;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            GradientColorKey[] ck = m_ColorKeys ?? new GradientColorKey[0];
            if (ck.Length > 0)
            {
                c = ck[0].color;
                if (time >= ck[ck.Length - 1].time)
                {
                    c = ck[ck.Length - 1].color;
                }
                else
                {
                    for (int i = 0; i + 1 < ck.Length; i++)
                    {
                        if (time >= ck[i].time && time < ck[i + 1].time)
                        {
                            c = mode == GradientMode.Fixed
                                ? ck[i + 1].color
                                : Color.LerpUnclamped(ck[i].color, ck[i + 1].color, Fraction(ck[i].time, ck[i + 1].time, time));
                            break;
                        }
                    }
                }
            }
            float alpha = 1f;
            GradientAlphaKey[] ak = m_AlphaKeys ?? new GradientAlphaKey[0];
            if (ak.Length > 0)
            {
                alpha = ak[0].alpha;
                if (time >= ak[ak.Length - 1].time)
                {
                    alpha = ak[ak.Length - 1].alpha;
                }
                else
                {
                    for (int i = 0; i + 1 < ak.Length; i++)
                    {
                        if (time >= ak[i].time && time < ak[i + 1].time)
                        {
                            alpha = mode == GradientMode.Fixed
                                ? ak[i + 1].alpha
                                : Mathf.LerpUnclamped(ak[i].alpha, ak[i + 1].alpha, Fraction(ak[i].time, ak[i + 1].time, time));
                            break;
                        }
                    }
                }
            }
            c.a = alpha;
            return c;
        }

        private static float Fraction(float a, float b, float t)
        {
            return b > a ? (t - a) / (b - a) : 1f;
        }
    }
}
