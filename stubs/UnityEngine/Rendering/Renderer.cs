// Stand-in for the engine's renderers (UnityEngine): Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer and
// ShadowCastingMode. Nothing is drawn; each keeps what is set on it (materials, flags, bones, line points).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Kept as an array: the getter hands out a copy, so callers must assign an edited array back.
        [SerializeField] private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                else
                {
                    m_Materials = (Material[])m_Materials.Clone();
                }
                m_Materials[0] = value;
            }
        }

        // The first material, copied for this renderer on first use so edits leave the shared asset alone.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null)
                {
                    return null;
                }
                if (shared.instanceOwner != this)
                {
                    Material copy = new Material(shared);
                    copy.name = shared.name + " (Instance)";
                    copy.instanceOwner = this;
                    sharedMaterial = copy;
                    shared = copy;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Transform[] m_Bones = new Transform[0];

        public Transform rootBone { get; set; }

        public bool updateWhenOffscreen { get; set; }

        public Transform[] bones
        {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

        // Growing adds points at the origin; shrinking drops the last ones.
        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                int count = System.Math.Max(0, value);
                if (m_Positions.Count > count)
                {
                    m_Positions.RemoveRange(count, m_Positions.Count - count);
                }
                while (m_Positions.Count < count)
                {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count)
            {
                Debug.LogError("LineRenderer.SetPosition index " + index + " out of bounds (count " + m_Positions.Count + ")");
                return;
            }
            m_Positions[index] = position;
        }
    }
}
