/*
 * Holds the size, edge falloff, corner radii, border width and pixel size of a procedural image.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    public struct ProceduralImageInfo
    {
        public float width;
        public float height;

        public float fallOffDistance;
        public Vector4 radius;
        public float borderWidth;
        public float pixelSize;

        /// <summary>
        /// The parameter order differs from the field order: pixelSize comes before radius.
        /// </summary>
        public ProceduralImageInfo(float width, float height, float fallOffDistance, float pixelSize, Vector4 radius, float borderWidth)
        {
            // Width and height are stored as absolute values, so -50 becomes 50. Falloff, border
            // and pixel size are clamped to at least 0, while radius is kept as given.
            this.width = Mathf.Abs(width);
            this.height = Mathf.Abs(height);
            this.fallOffDistance = Mathf.Max(0, fallOffDistance);
            this.radius = radius;
            this.borderWidth = Mathf.Max(borderWidth, 0);
            this.pixelSize = Mathf.Max(0, pixelSize);
        }
    }
}
