/*
 * Base class for components that compute a Vector4 of corner radii from an image rect through
 * CalculateRadius. DisallowMultipleComponent keeps a GameObject to one modifier. Subclasses reach
 * the Graphic on the same object through _Graphic.
 */
using UnityEngine.UI;

namespace UnityEngine.UI.ProceduralImage
{
    [DisallowMultipleComponent]
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        protected Graphic graphic;
        protected Graphic _Graphic
        {
            get
            {
                // The lookup is lazy and cached. If no Graphic is found, it returns null and tries
                // again on the next access.
                if (graphic == null)
                {
                    graphic = GetComponent<Graphic>();
                }

                return graphic;
            }
        }

        public abstract Vector4 CalculateRadius(Rect imageRect);
    }
}
