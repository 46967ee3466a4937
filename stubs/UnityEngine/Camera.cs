// Stand-in for UnityEngine's Camera (Unity engine): projection settings and ScreenToWorldPoint
// (screen pixels to the world around the camera; the UI camera is orthographic).

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Engine.objects)
                {
                    if (!gameObject.isScene || gameObject.m_Destroyed || !gameObject.CompareTag("MainCamera") || !gameObject.activeInHierarchy)
                        continue;
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// x and y in screen pixels, z the distance in front of the camera. The view spans
        /// ±orthographicSize vertically and ±orthographicSize*aspect horizontally around the camera
        /// (the orthographic projection; the game asks this only of its orthographic UI camera).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float horizontal = position.x / Screen.width * 2f - 1f;
            float vertical = position.y / Screen.height * 2f - 1f;
            float halfHeight = orthographicSize;
            Transform transform = this.transform;
            return transform.position
                + transform.right * (horizontal * halfHeight * aspect)
                + transform.up * (vertical * halfHeight)
                + transform.forward * position.z;
        }
    }
}
