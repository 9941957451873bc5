using UnityEngine;

namespace iSlash
{
    /// <summary>
    /// Kind of the edge that starts at a point; Iron and Fire edges get an edge obstacle.
    /// </summary>
    public enum ShapePointType
    {
        Normal,
        Iron,
        Fire
    }

    /// <summary>
    /// A vertex of a shape outline. type and cut describe the edge from this point to the next one,
    /// and index is the point's place in its array.
    /// </summary>
    public struct ShapePoint
    {
        public float x;
        public float y;
        public ShapePointType type;
        public int index;

        /// <summary>
        /// 1 when the edge from this point to the next one was made by a cut, else 0.
        /// </summary>
        public int cut;

        public ShapePoint(float x, float y, ShapePointType type, int index) : this(x, y, type, index, 0)
        {
        }

        public ShapePoint(float x, float y, ShapePointType type, int index, int cut)
        {
            this.x = x;
            this.y = y;
            this.type = type;
            this.index = index;
            this.cut = cut;
        }

        /// <summary>
        /// Turns the point counter-clockwise about the origin; type, index and cut are kept.
        /// </summary>
        public static ShapePoint Rotate(ShapePoint point, float degrees)
        {
            Vector2 v = SlashMath.RotateVector(point.ToVector2(), degrees);
            point.x = v.x;
            point.y = v.y;
            return point;
        }

        public static ShapePoint operator +(ShapePoint point, Vector2 offset)
        {
            point.x += offset.x;
            point.y += offset.y;
            return point;
        }

        public static ShapePoint operator -(ShapePoint point, Vector2 offset)
        {
            point.x -= offset.x;
            point.y -= offset.y;
            return point;
        }

        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }
    }
}
