using UnityEngine;

namespace iSlash
{
    /// <summary>
    /// Where a swipe crosses a shape outline; index is the edge it lies on (from point index to
    /// the next point).
    /// </summary>
    public struct IntersectionPoint
    {
        public float x;
        public float y;
        public int index;

        /// <summary>
        /// The origin, lying on no edge.
        /// </summary>
        public static IntersectionPoint zero
        {
            get { return new IntersectionPoint { index = -1 }; }
        }

        public static float Distance(IntersectionPoint a, IntersectionPoint b)
        {
            return Vector2.Distance(a.ToVector2(), b.ToVector2());
        }

        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }
    }
}
