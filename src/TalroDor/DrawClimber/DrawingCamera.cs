/*
 * Sets the camera's orthographic size and height once in Awake from a width-to-height ratio. Below
 * 0.5 it uses size 7 at y 4, otherwise size 6 at y 3.15. The x and z positions are kept.
 */
using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class DrawingCamera : MonoBehaviour
    {
        public Camera camera;
    
        [SerializeField] private protected GlobalFloat screenRatioWidthHeight;
    
        private void Awake()
        {
            if (screenRatioWidthHeight.Get() < 0.5f)
            {
                camera.orthographicSize = 7f;
                transform.position = new Vector3(transform.position.x, 4f, transform.position.z);
            }
            else
            {
                camera.orthographicSize = 6f;
                transform.position = new Vector3(transform.position.x, 3.15f, transform.position.z);
            }
        }
    }
}
