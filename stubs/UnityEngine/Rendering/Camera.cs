// Stand-in for the engine's Camera and GeometryUtility (UnityEngine): a pinhole camera on its transform,
// with screen projection and view-frustum planes worked out from field of view, clip planes and screen size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Vertical field of view in degrees.
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        // A camera that draws into a texture takes its pixel size from it instead of from the screen.
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
        }

        // Pixels from the bottom-left corner of the screen; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 1f / TanHalfFov();
            float ndcX = local.x * f / (aspect * local.z);
            float ndcY = local.y * f / local.z;
            return new Vector3((ndcX + 1f) * 0.5f * pixelWidth, (ndcY + 1f) * 0.5f * pixelHeight, local.z);
        }

        internal float TanHalfFov()
        {
            return (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }
    }

    public static class GeometryUtility
    {
        // Six planes facing into the camera's view: left, right, bottom, top, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Quaternion rotation = t.rotation;
            Vector3 origin = t.position;
            Vector3 forward = rotation * new Vector3(0f, 0f, 1f);
            float tanV = camera.TanHalfFov();
            float tanH = tanV * camera.aspect;
            return new Plane[]
            {
                new Plane(rotation * new Vector3(1f, 0f, tanH), origin),
                new Plane(rotation * new Vector3(-1f, 0f, tanH), origin),
                new Plane(rotation * new Vector3(0f, 1f, tanV), origin),
                new Plane(rotation * new Vector3(0f, -1f, tanV), origin),
                new Plane(forward, origin + forward * camera.nearClipPlane),
                new Plane(forward * -1f, origin + forward * camera.farClipPlane)
            };
        }

        // True unless the box lies wholly behind one of the planes (so boxes near a corner may count as inside).
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center;
            Vector3 e = bounds.extents;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 n = planes[i].normal;
                Vector3 farthest = new Vector3(
                    c.x + (n.x >= 0f ? e.x : -e.x),
                    c.y + (n.y >= 0f ? e.y : -e.y),
                    c.z + (n.z >= 0f ? e.z : -e.z));
                if (planes[i].GetDistanceToPoint(farthest) < 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
