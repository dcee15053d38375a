// Stand-in for the vector-shapes library's Disc (Shapes): an arc whose end angle the game sets.
using UnityEngine;

namespace Shapes
{
    public class Disc : MonoBehaviour
    {
        [SerializeField]
        private float angRadiansEnd = Mathf.PI * 2f;

        /// <summary>End angle of the arc, in radians.</summary>
        public float AngRadiansEnd
        {
            get { return angRadiansEnd; }
            set { angRadiansEnd = value; }
        }
    }
}
