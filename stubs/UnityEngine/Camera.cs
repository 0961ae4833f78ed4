// Stand-in for Unity's Camera (real perspective/orthographic projection from the transform, over
// its pixel size) and Input (mouse state that the host or a test sets).
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Half extents of the view at a depth along the forward axis.
        Vector2 HalfSize(float depth)
        {
            float h = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var half = HalfSize(p.z);
            var t = transform;
            return t.position + t.right * ((p.x / pixelWidth * 2f - 1f) * half.x) + t.up * ((p.y / pixelHeight * 2f - 1f) * half.y) + t.forward * p.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var t = transform;
            var local = Quaternion.Inverse(t.rotation) * (w - t.position);
            var half = HalfSize(local.z);
            return new Vector3((local.x / half.x + 1f) * 0.5f * pixelWidth, (local.y / half.y + 1f) * 0.5f * pixelHeight, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position);
        }
    }

    public static partial class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Buttons held; the host or a test sets them.</summary>
        public static readonly bool[] mouseButtons = new bool[3];
        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
    }
}
