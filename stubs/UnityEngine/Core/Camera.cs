// Stand-in for Unity's Camera: an orthographic camera at its transform's position, looking along +z at the whole screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public int pixelHeight => Screen.height;

        /// <summary>The first active, enabled camera on an object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.all)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the visible width and height in world units.</summary>
        Vector2 HalfSize() => new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize);

        /// <summary>Pixels to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector2 half = HalfSize();
            return new Vector3(p.x + (position.x / Screen.width * 2f - 1f) * half.x, p.y + (position.y / Screen.height * 2f - 1f) * half.y, p.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector2 half = HalfSize();
            return new Vector3((position.x - p.x) / half.x / 2f + 0.5f, (position.y - p.y) / half.y / 2f + 0.5f, position.z - p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}
