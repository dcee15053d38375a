// Stand-in for the procedural UI image asset (UnityEngine.UI.ProceduralImage): an Image with rounded corners and a
// border (the corner radii come from the ProceduralImageModifier vendored in the game's code; nothing reads them here).
namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image
    {
        [SerializeField]
        private float borderWidth;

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
    }
}
