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
