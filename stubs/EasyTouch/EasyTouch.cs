// Stand-in for HedgehogTeam's EasyTouch: one-finger touch events raised from the engine's mouse input.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);

    public class BaseFinger
    {
        public int fingerIndex;
        public Vector2 position;
        public GameObject pickedObject;
    }

    public class Gesture : BaseFinger
    {
    }

    // The hidden runner: created on the first subscription, re-created when found destroyed.
    public class EasyTouch : MonoBehaviour
    {
        private static EasyTouch runner;
        private static TouchStartHandler touchStart;
        private static TouchDownHandler touchDown;
        private static TouchUpHandler touchUp;

        public static event TouchStartHandler On_TouchStart
        {
            add { EnsureRunner(); touchStart += value; }
            remove { touchStart -= value; }
        }

        public static event TouchDownHandler On_TouchDown
        {
            add { EnsureRunner(); touchDown += value; }
            remove { touchDown -= value; }
        }

        public static event TouchUpHandler On_TouchUp
        {
            add { EnsureRunner(); touchUp += value; }
            remove { touchUp -= value; }
        }

        private static void EnsureRunner()
        {
            if (runner == null)
            {
                runner = new GameObject("EasyTouch").AddComponent<EasyTouch>();
            }
        }

        // Start on the press frame, Down on every frame the finger is held (the press frame too), Up on release.
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                touchStart?.Invoke(MakeGesture());
            }
            if (Input.GetMouseButton(0))
            {
                touchDown?.Invoke(MakeGesture());
            }
            if (Input.GetMouseButtonUp(0))
            {
                touchUp?.Invoke(MakeGesture());
            }
        }

        private static Gesture MakeGesture()
        {
            Vector2 position = Input.mousePosition;
            return new Gesture { fingerIndex = 0, position = position, pickedObject = Pick(position) };
        }

        // The nearest active object whose circle collider (radius scaled by the object's scale) holds the point.
        private static GameObject Pick(Vector2 screenPosition)
        {
            // Unlike EasyTouch, which picks by raycasting against the colliders on its pickable
            // layers, this stub tests only enabled CircleCollider2D components, by distance from
            // their centres and with no layer filter; without a main camera nothing is picked.
            Camera camera = Camera.main;
            if (camera == null)
            {
                return null;
            }
            Vector2 point = camera.ScreenToWorldPoint(screenPosition);
            GameObject picked = null;
            float nearest = float.MaxValue;
            foreach (GameObject root in Engine.SceneRoots)
            {
                foreach (CircleCollider2D collider in root.GetComponentsInChildren<CircleCollider2D>())
                {
                    float radius = collider.radius;
                    for (Transform t = collider.transform; t != null; t = t.parent)
                    {
                        radius *= Mathf.Max(Mathf.Abs(t.localScale.x), Mathf.Abs(t.localScale.y));
                    }
                    float distance = Vector2.Distance(collider.transform.position, point);
                    if (collider.enabled && distance <= radius && distance < nearest)
                    {
                        nearest = distance;
                        picked = collider.gameObject;
                    }
                }
            }
            return picked;
        }
    }
}
