// Stand-in for the engine's LayerMask (UnityEngine): a 32-bit layer mask and the layer-name table,
// which the host fills with DefineLayer.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] names = new string[32];

        static LayerMask()
        {
            // Unity also names layer 1 "TransparentFX" as a built-in layer, but this stub leaves
            // index 1 null. So NameToLayer("TransparentFX") gives -1 here, and GetMask skips that
            // name, until the host calls DefineLayer(1, "TransparentFX").
            names[0] = "Default";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        [SerializeField]
        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.m_Mask = intVal;
            return m;
        }

        // Host API: names layer index (0..31); an empty or null name clears it.
        public static void DefineLayer(int index, string name)
        {
            if (index < 0 || index > 31)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Layer index must be 0..31");
            }
            names[index] = string.IsNullOrEmpty(name) ? null : name;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (names[i] != null && names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException(nameof(layerNames));
            }
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
