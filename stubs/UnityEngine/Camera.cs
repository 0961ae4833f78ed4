// Stand-in for UnityEngine.Camera: no rendering; Camera.main is the enabled camera tagged
// "MainCamera".
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }
}

namespace UnityEngine
{
    // A pinhole projection from the camera's transform, so that screen/world conversions give
    // consistent answers without a renderer.
    public partial class Camera
    {
        public float fieldOfView = 60f;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        float Focal => pixelHeight * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Focal / local.z;
            return new Vector3(pixelWidth * 0.5f + local.x * f, pixelHeight * 0.5f + local.y * f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z, f = z / Focal;
            Vector3 local = new Vector3((position.x - pixelWidth * 0.5f) * f, (position.y - pixelHeight * 0.5f) * f, z);
            return transform.position + transform.rotation * local;
        }
    }
}
