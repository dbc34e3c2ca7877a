// Stand-in for Unity's Camera (orthographic only) and Canvas.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // Returns the first active, enabled Camera whatever its tag, whereas Unity's
            // Camera.main takes only one tagged MainCamera.
            get
            {
                foreach (Component c in Engine.comps)
                {
                    Camera cam = c as Camera;
                    if (cam != null && cam.isActiveAndEnabled) return cam;
                }
                return null;
            }
        }

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2 * halfWidth,
                c.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / (2 * halfWidth) + 0.5f) * Screen.width,
                ((position.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
    }

    public class Canvas : Behaviour
    {
    }
}
