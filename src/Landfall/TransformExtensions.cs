using UnityEngine;

namespace Landfall
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The transform of a UI object as the RectTransform it is.
        /// </summary>
        public static RectTransform RT(this Transform transform)
        {
            return transform.GetComponent<RectTransform>();
        }
    }
}
