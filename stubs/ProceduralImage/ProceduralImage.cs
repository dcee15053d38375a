// Stand-in for the procedural UI image asset (UnityEngine.UI.ProceduralImage): an Image with rounded corners and a
// border, its corner radii supplied by the ProceduralImageModifier on the same object (vendored in the game's code).
using System.Reflection;

namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image
    {
        private const string ModifierTypeName = "UnityEngine.UI.ProceduralImage.ProceduralImageModifier";

        [SerializeField]
        private float borderWidth;

        private Vector4 cornerRadius;

        /// <summary>Border thickness; 0 draws a filled shape.</summary>
        public float BorderWidth
        {
            get { return borderWidth; }
            set
            {
                borderWidth = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Corner radii from the modifier at the last rebuild (x, y, z, w); zero without a modifier.</summary>
        public Vector4 CornerRadius
        {
            get { return cornerRadius; }
        }

        /// <summary>Rebuild: asks the object's modifier for the corner radii of the current rect.</summary>
        public override void SetVerticesDirty()
        {
            base.SetVerticesDirty();
            Rect rect = rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            cornerRadius = AskModifier(rect);
        }

        // The modifier type lives in the game's assembly, so it is found and called by name.
        private Vector4 AskModifier(Rect rect)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null || !IsModifier(behaviour.GetType()))
                {
                    continue;
                }
                MethodInfo calculate = behaviour.GetType().GetMethod("CalculateRadius", new[] { typeof(Rect) });
                if (calculate != null)
                {
                    return (Vector4)calculate.Invoke(behaviour, new object[] { rect });
                }
            }
            return new Vector4(0f, 0f, 0f, 0f);
        }

        private static bool IsModifier(System.Type type)
        {
            for (System.Type t = type; t != null; t = t.BaseType)
            {
                if (t.FullName == ModifierTypeName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
