// Stand-in for Unity's RectTransformUtility: screen/world conversions for UI rectangles.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>Screen position of a world point; with no camera (overlay canvas) the two are the same.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);

        /// <summary>The world point under a screen point, on the rectangle's plane (facing the camera).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            float z = rect.position.z;
            worldPoint = cam == null ? screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z - cam.transform.position.z));
            worldPoint.z = z;
            return true;
        }

        /// <summary>Box, in root's local space, around the corners of child's rectangles and its descendants'.</summary>
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform[] rects = child.GetComponentsInChildren<RectTransform>(false);
            if (rects.Length == 0)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            Bounds bounds = new Bounds(root.InverseTransformPoint(rects[0].TransformPoint(rects[0].rect.center)), Vector3.zero);
            foreach (RectTransform rt in rects)
            {
                Rect r = rt.rect;
                bounds.Encapsulate(root.InverseTransformPoint(rt.TransformPoint(new Vector3(r.xMin, r.yMin))));
                bounds.Encapsulate(root.InverseTransformPoint(rt.TransformPoint(new Vector3(r.xMax, r.yMax))));
                bounds.Encapsulate(root.InverseTransformPoint(rt.TransformPoint(new Vector3(r.xMin, r.yMax))));
                bounds.Encapsulate(root.InverseTransformPoint(rt.TransformPoint(new Vector3(r.xMax, r.yMin))));
            }
            return bounds;
        }
    }
}
