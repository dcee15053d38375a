// Stand-in for the engine's Canvas and CanvasGroup (UnityEngine): switches and group alpha/interaction flags.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        /// <summary>Group opacity, kept in [0, 1].</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable = true;

        public bool blocksRaycasts = true;
    }
}
