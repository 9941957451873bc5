using System.Collections.Generic;
using iSlash;
using UnityEngine;

/// <summary>
/// Cutting a shape outline along a swipe: the crossings, the split into two pieces, and the
/// checks the battle makes on a cut. Edge i runs from point i to the next point.
/// </summary>
public static class ShapeUtils
{
    /// <summary>
    /// Tolerance on edge parameters and point distances.
    /// </summary>
    private const float Epsilon = 1e-5f;

    private static List<ShapePoint> _piece;

    /// <summary>
    /// Makes the scratch list the pieces are built in.
    /// </summary>
    public static void Init()
    {
        _piece = new List<ShapePoint>(32);
    }

    private static Vector2 Next(ShapePoint[] polygon, int i)
    {
        return polygon[(i + 1) % polygon.Length].ToVector2();
    }

    /// <summary>
    /// Where line a-b meets line p-q: t along a-b and u along p-q, 0 to 1 between the ends.
    /// False for parallel lines.
    /// </summary>
    private static bool Meet(Vector2 a, Vector2 b, Vector2 p, Vector2 q, out float t, out float u)
    {
        Vector2 r = b - a;
        Vector2 s = q - p;
        Vector2 ap = p - a;
        float den = r.x * s.y - r.y * s.x;
        t = (ap.x * s.y - ap.y * s.x) / den;
        u = (ap.x * r.y - ap.y * r.x) / den;
        return den != 0f;
    }

    /// <summary>
    /// Appends every crossing of segment from-to with the outline's edges, ordered from from to
    /// to, each with its edge index. A crossing at a vertex counts once, on the edge that starts
    /// there; an edge lying along the segment gives none.
    /// </summary>
    public static void GetIntersections(ShapePoint[] polygon, Vector2 from, Vector2 to, ref List<IntersectionPoint> result)
    {
        int start = result.Count;
        for (int i = 0; i < polygon.Length; i++)
        {
            if (!Meet(from, to, polygon[i].ToVector2(), Next(polygon, i), out float t, out float u)
                || t < 0f || t > 1f || u < -Epsilon || u >= 1f - Epsilon)
            {
                continue;
            }
            Vector2 p = Vector2.LerpUnclamped(from, to, t);
            int k = result.Count;
            while (k > start && (result[k - 1].ToVector2() - from).sqrMagnitude > (p - from).sqrMagnitude)
            {
                k--;
            }
            result.Insert(k, new IntersectionPoint { x = p.x, y = p.y, index = i });
        }
    }

    /// <summary>
    /// Splits the outline along the chord from crossing a to crossing b: first runs from a along
    /// the outline to b, second from b on to a. The crossings become vertices (one on a vertex
    /// takes its place); a piece's last point starts its chord edge and gets cut 1 and type
    /// Normal, a part of a split edge keeps that edge's type and cut, and the points are indexed
    /// anew. firstIsRight tells whether first lies right of the way from a to b. False, with null
    /// pieces, when a crossing is not on the edge it names (say one kept from an older outline),
    /// when the chord runs outside the outline or touches it between its ends (say at a vertex),
    /// or when a piece would have fewer than three points, as when both crossings lie on one edge
    /// (a chord along an edge).
    /// </summary>
    public static bool CanPolySlice(IntersectionPoint a, IntersectionPoint b, ShapePoint[] polygon, out ShapePoint[] first, out ShapePoint[] second, out bool firstIsRight)
    {
        first = null;
        second = null;
        firstIsRight = false;
        Vector2 pa = a.ToVector2();
        Vector2 pb = b.ToVector2();
        if (!IsOnEdge(polygon, a) || !IsOnEdge(polygon, b) || !SlashMath.PointInPolygon((pa + pb) * 0.5f, polygon))
        {
            return false;
        }
        for (int i = 0; i < polygon.Length; i++)
        {
            if (i != a.index && i != b.index && Meet(pa, pb, polygon[i].ToVector2(), Next(polygon, i), out float t, out float u)
                && t > Epsilon && t < 1f - Epsilon && u >= 0f && u <= 1f)
            {
                return false;
            }
        }
        ShapePoint[] one = Piece(a, b, polygon);
        ShapePoint[] two = Piece(b, a, polygon);
        if (one.Length < 3 || two.Length < 3)
        {
            return false;
        }
        first = one;
        second = two;
        // Closed by the chord from b back to a, a counter-clockwise piece lies right of a to b.
        firstIsRight = SlashMath.SignedArea(first) > 0f;
        return true;
    }

    private static bool IsOnEdge(ShapePoint[] polygon, IntersectionPoint point)
    {
        if (point.index < 0 || point.index >= polygon.Length)
        {
            return false;
        }
        Vector2 p = point.ToVector2();
        return (SlashMath.ClosestPointOnSegment(p, polygon[point.index].ToVector2(), Next(polygon, point.index)) - p).sqrMagnitude < 1e-8f;
    }

    /// <summary>
    /// The run from crossing a along the outline to crossing b.
    /// </summary>
    private static ShapePoint[] Piece(IntersectionPoint a, IntersectionPoint b, ShapePoint[] polygon)
    {
        if (_piece == null)
        {
            Init();
        }
        _piece.Clear();
        ShapePoint edge = polygon[a.index];
        AddToPiece(new ShapePoint(a.x, a.y, edge.type, 0, edge.cut));
        for (int i = a.index; i != b.index;)
        {
            i = (i + 1) % polygon.Length;
            AddToPiece(polygon[i]);
        }
        AddToPiece(new ShapePoint(b.x, b.y, ShapePointType.Normal, 0, 1));
        ShapePoint[] piece = _piece.ToArray();
        for (int i = 0; i < piece.Length; i++)
        {
            piece[i].index = i;
        }
        return piece;
    }

    /// <summary>
    /// A point on top of the last one replaces it, since the later point's edge is the one that
    /// goes on.
    /// </summary>
    private static void AddToPiece(ShapePoint point)
    {
        int last = _piece.Count - 1;
        if (last >= 0 && (_piece[last].ToVector2() - point.ToVector2()).sqrMagnitude < Epsilon * Epsilon)
        {
            _piece[last] = point;
        }
        else
        {
            _piece.Add(point);
        }
    }

    /// <summary>
    /// Whether segment a-b touches the outline or lies inside it.
    /// </summary>
    public static bool IsIntersected(ShapePoint[] polygon, Vector2 a, Vector2 b)
    {
        if (SlashMath.PointInPolygon(a, polygon))
        {
            return true;
        }
        for (int i = 0; i < polygon.Length; i++)
        {
            if (Meet(a, b, polygon[i].ToVector2(), Next(polygon, i), out float t, out float u)
                && t >= 0f && t <= 1f && u >= 0f && u <= 1f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// At least three points, some area, and no two edges meeting that are not neighbours.
    /// </summary>
    public static bool IsValidPolygon(ShapePoint[] polygon)
    {
        int n = polygon.Length;
        if (n < 3 || SlashMath.PolyArea(polygon) <= Epsilon)
        {
            return false;
        }
        for (int i = 0; i < n; i++)
        {
            for (int j = i + 2; j < n && !(i == 0 && j == n - 1); j++)
            {
                if (Meet(polygon[i].ToVector2(), Next(polygon, i), polygon[j].ToVector2(), Next(polygon, j), out float t, out float u)
                    && t >= 0f && t <= 1f && u >= 0f && u <= 1f)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The game's veto on cutting the main shape at crossings r and l, as CanPolySlice split it:
    /// an Iron edge can be neither cut through nor cut away, so the piece that falls (the second
    /// when leftHit keeps the first, else the first) may hold no part of one. Which piece falls
    /// follows from leftHit alone; firstIsRight is not needed.
    /// </summary>
    public static bool DoesAllowCut(GameEntity main, Vector2 r, Vector2 l, bool leftHit, bool firstIsRight)
    {
        ShapePoint[] polygon = main.shapeInfo.shapes;
        Vector2 from = leftHit ? l : r;
        Vector2 to = leftHit ? r : l;
        int first = EdgeOf(polygon, from);
        int last = EdgeOf(polygon, to);
        // Walks the falling run's edges; of the two end edges only the part past the crossing falls.
        for (int i = first; ; i = (i + 1) % polygon.Length)
        {
            bool falls = (i != first || from != Next(polygon, i)) && (i != last || to != polygon[i].ToVector2());
            if (falls && polygon[i].type == ShapePointType.Iron)
            {
                return false;
            }
            if (i == last)
            {
                return true;
            }
        }
    }

    /// <summary>
    /// The edge nearest the point.
    /// </summary>
    private static int EdgeOf(ShapePoint[] polygon, Vector2 point)
    {
        int best = 0;
        float bestDistance = float.MaxValue;
        for (int i = 0; i < polygon.Length; i++)
        {
            float distance = (SlashMath.ClosestPointOnSegment(point, polygon[i].ToVector2(), Next(polygon, i)) - point).sqrMagnitude;
            if (distance < bestDistance)
            {
                best = i;
                bestDistance = distance;
            }
        }
        return best;
    }
}
