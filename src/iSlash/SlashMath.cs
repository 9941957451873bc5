using UnityEngine;

namespace iSlash
{
    /// <summary>
    /// Plane geometry on shape outlines: areas, containment, circles against edges, and angles.
    /// Angles are in degrees, counter-clockwise positive.
    /// </summary>
    public static class SlashMath
    {
        /// <summary>
        /// Shoelace area; positive when the outline runs counter-clockwise.
        /// </summary>
        internal static float SignedArea(ShapePoint[] polygon)
        {
            float sum = 0f;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                sum += polygon[j].x * polygon[i].y - polygon[i].x * polygon[j].y;
            }
            return sum * 0.5f;
        }

        public static float PolyArea(ShapePoint[] polygon)
        {
            return Mathf.Abs(SignedArea(polygon));
        }

        /// <summary>
        /// Even-odd ray test, so it holds for concave outlines too.
        /// </summary>
        public static bool PointInPolygon(Vector2 point, ShapePoint[] polygon)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                ShapePoint a = polygon[i];
                ShapePoint b = polygon[j];
                if ((a.y > point.y) != (b.y > point.y)
                    && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// Average of the vertices.
        /// </summary>
        public static Vector2 GetShapeCenter(ShapePoint[] polygon)
        {
            Vector2 sum = Vector2.zero;
            foreach (ShapePoint point in polygon)
            {
                sum += point.ToVector2();
            }
            return sum / polygon.Length;
        }

        public static Rect GetBound(ShapePoint[] polygon)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (ShapePoint point in polygon)
            {
                minX = Mathf.Min(minX, point.x);
                minY = Mathf.Min(minY, point.y);
                maxX = Mathf.Max(maxX, point.x);
                maxY = Mathf.Max(maxY, point.y);
            }
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public static void SwapArray(ref ShapePoint[] a, ref ShapePoint[] b)
        {
            ShapePoint[] t = a;
            a = b;
            b = t;
        }

        internal static Vector2 ClosestPointOnSegment(Vector2 point, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float lengthSq = ab.sqrMagnitude;
            float t = lengthSq > 0f ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / lengthSq) : 0f;
            return a + ab * t;
        }

        /// <summary>
        /// Whether the circle touches segment a-b; hitPoint is the segment's point nearest the
        /// centre.
        /// </summary>
        public static bool CircleCollidesSegment(Vector2 center, float radius, Vector2 a, Vector2 b, out Vector2 hitPoint)
        {
            hitPoint = ClosestPointOnSegment(center, a, b);
            return (hitPoint - center).sqrMagnitude <= radius * radius;
        }

        /// <summary>
        /// Finds the outline edge the circle overlaps most (closed: the last point joins the
        /// first). mtv then points from the centre towards that edge, as long as the overlap plus
        /// the clearance passed in distance, so subtracting it moves the circle clear of the edge;
        /// distance returns its length. With no overlap, mtv and distance are zero and the result
        /// false.
        /// </summary>
        public static bool CircleSegmentIntersectionVector(ShapePoint[] polygon, bool closed, Vector2 center, float radius, ref float distance, ref Vector2 mtv)
        {
            float deepest = 0f;
            Vector2 push = Vector2.zero;
            int count = closed ? polygon.Length : polygon.Length - 1;
            for (int i = 0; i < count; i++)
            {
                Vector2 a = polygon[i].ToVector2();
                Vector2 b = polygon[(i + 1) % polygon.Length].ToVector2();
                Vector2 toEdge = ClosestPointOnSegment(center, a, b) - center;
                float overlap = radius - toEdge.magnitude;
                if (overlap > deepest)
                {
                    deepest = overlap;
                    // A centre right on the edge has no direction to it; the edge normal stands in.
                    Vector2 direction = toEdge.sqrMagnitude > 0f ? toEdge.normalized : new Vector2(b.y - a.y, a.x - b.x).normalized;
                    push = direction * (overlap + distance);
                }
            }
            mtv = push;
            distance = push.magnitude;
            return deepest > 0f;
        }

        public static bool IsTwoPointNearest(Vector2 a, Vector2 b, float tolerance)
        {
            return (a - b).sqrMagnitude <= tolerance * tolerance;
        }

        public static Vector2 RotateVector(Vector2 v, float degrees)
        {
            float rad = degrees * Mathf.Deg2Rad;
            float cos = Mathf.Cos(rad);
            float sin = Mathf.Sin(rad);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }

        /// <summary>
        /// Signed angle from vector (x1, y1) to vector (x2, y2), in -180..180.
        /// </summary>
        public static float Angle2D(float x1, float y1, float x2, float y2)
        {
            return Mathf.Atan2(x1 * y2 - y1 * x2, x1 * x2 + y1 * y2) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Signed angle at b from line b-a to line b-c.
        /// </summary>
        public static float AngleBetweenTwoLines(Vector2 a, Vector2 b, Vector2 c)
        {
            return Angle2D(a.x - b.x, a.y - b.y, c.x - b.x, c.y - b.y);
        }
    }
}
