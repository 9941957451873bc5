// Stand-in for Unity's Canvas, CanvasGroup, ICanvasRaycastFilter, CanvasScaler, GraphicRaycaster and ScrollRect: settings as state.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
        public bool pixelPerfect;
        public bool overridePixelPerfect;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }

    /// <summary>
    /// Empty here, so no raycast ever hits UI; Unity's GraphicRaycaster finds the graphics under a
    /// pointer.
    /// </summary>
    public class GraphicRaycaster : MonoBehaviour
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool vertical = true;
    }
}
