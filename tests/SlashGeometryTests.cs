using System.Collections.Generic;
using System.Linq;
using iSlash;
using UnityEngine;
using Xunit;

/// <summary>
/// The slicing rules the battle rests on, called the way CheckIntersectionSystem calls them.
/// </summary>
public class SlashGeometryTests
{
    private static ShapePoint[] Shape(params float[] xy)
    {
        return Enumerable.Range(0, xy.Length / 2).Select(i => new ShapePoint(xy[i * 2], xy[i * 2 + 1], ShapePointType.Normal, i)).ToArray();
    }

    /// <summary>
    /// Counter-clockwise 2 x 2 square from the origin, with side iron (0 bottom, 1 right, 2 top) of
    /// that type.
    /// </summary>
    private static ShapePoint[] Square(int iron = -1)
    {
        ShapePoint[] square = Shape(0, 0, 2, 0, 2, 2, 0, 2);
        if (iron >= 0)
        {
            square[iron].type = ShapePointType.Iron;
        }
        return square;
    }

    /// <summary>
    /// A U: arms x 0-2 and 3-4, with the notch between them open above y 1.
    /// </summary>
    private static readonly ShapePoint[] U = Shape(0, 0, 4, 0, 4, 3, 3, 3, 3, 1, 2, 1, 2, 3, 0, 3);

    private static List<IntersectionPoint> Swipe(ShapePoint[] shape, float x1, float y1, float x2, float y2)
    {
        List<IntersectionPoint> hits = new List<IntersectionPoint>();
        ShapeUtils.GetIntersections(shape, new Vector2(x1, y1), new Vector2(x2, y2), ref hits);
        return hits;
    }

    [Fact]
    public void SwipeAcrossSquareCrossesItsTwoEdgesInSwipeOrder()
    {
        List<IntersectionPoint> hits = Swipe(Square(), 3, 1, -1, 1);
        Assert.Equal(new[] { 1, 3 }, hits.Select(h => h.index));
        Assert.Equal(new Vector2(2, 1), hits[0].ToVector2());
        Assert.Equal(new Vector2(0, 1), hits[1].ToVector2());
    }

    [Fact]
    public void SliceOfSquareGivesTwoPiecesThatMakeItUp()
    {
        ShapePoint[] square = Square(0);
        List<IntersectionPoint> hits = Swipe(square, 0.25f, -1, 1.25f, 3);
        Assert.True(ShapeUtils.CanPolySlice(hits[0], hits[1], square, out ShapePoint[] first, out ShapePoint[] second, out bool firstIsRight));
        Assert.Equal(2.5f, SlashMath.PolyArea(first), 4);
        Assert.Equal(1.5f, SlashMath.PolyArea(second), 4);
        Assert.True(firstIsRight);
        Assert.Equal(new Vector2(0.5f, 0), first[0].ToVector2());
        Assert.Equal(new Vector2(1, 2), first[3].ToVector2());
        Assert.Equal(new[] { 0, 0, 0, 1 }, first.Select(p => p.cut));
        Assert.Equal(new[] { 0, 0, 0, 1 }, second.Select(p => p.cut));
        Assert.Equal(new[] { 0, 1, 2, 3 }, first.Select(p => p.index));
        // The split bottom side stays iron on both parts; the chords are plain.
        Assert.Equal(new[] { 1, 0, 0, 0 }, first.Select(p => (int)p.type));
        Assert.Equal(new[] { 0, 0, 1, 0 }, second.Select(p => (int)p.type));
        // Cut again across the chord edge: the part of it that stays is still marked cut.
        hits = Swipe(first, 0, 1, 3, 1);
        Assert.True(ShapeUtils.CanPolySlice(hits[0], hits[1], first, out ShapePoint[] bottom, out ShapePoint[] top, out _));
        Assert.Equal(new[] { 1, 0, 0, 1 }, bottom.Select(p => p.cut));
        Assert.Equal(new[] { 0, 0, 1, 1 }, top.Select(p => p.cut));
    }

    [Fact]
    public void ChordsOutsideAlongAnEdgeOrThroughVerticesAreHandled()
    {
        List<IntersectionPoint> hits = Swipe(U, -1, 2, 5, 2);
        Assert.Equal(new[] { 7, 5, 3, 1 }, hits.Select(h => h.index));
        Assert.True(ShapeUtils.CanPolySlice(hits[0], hits[1], U, out _, out _, out _));
        // Across the notch the chord runs outside; from the left side to the notch's far side it
        // crosses the outline on the way.
        Assert.False(ShapeUtils.CanPolySlice(hits[1], hits[2], U, out ShapePoint[] first, out _, out _));
        Assert.Null(first);
        Assert.False(ShapeUtils.CanPolySlice(hits[0], hits[2], U, out _, out _, out _));
        // Along the bottom edge only the corner where the right side starts is met, and chords
        // along an edge split nothing.
        ShapePoint[] square = Square();
        hits = Swipe(square, -1, 0, 3, 0);
        Assert.Equal(1, hits.Single().index);
        IntersectionPoint corner = new IntersectionPoint { x = 0, y = 0, index = 0 };
        IntersectionPoint onEdge = new IntersectionPoint { x = 1, y = 0, index = 0 };
        Assert.False(ShapeUtils.CanPolySlice(corner, hits[0], square, out _, out _, out _));
        Assert.False(ShapeUtils.CanPolySlice(corner, onEdge, square, out _, out _, out _));
        // Crossings not on the edges they name, as ones kept from an older outline, split nothing.
        IntersectionPoint top = new IntersectionPoint { x = 1, y = 2, index = 2 };
        Assert.True(ShapeUtils.CanPolySlice(onEdge, top, square, out _, out _, out _));
        onEdge.index = 3;
        Assert.False(ShapeUtils.CanPolySlice(onEdge, top, square, out _, out _, out _));
        top.index = 4;
        Assert.False(ShapeUtils.CanPolySlice(corner, top, square, out _, out _, out _));
        // The diagonal meets each corner once and cuts two triangles with no doubled point.
        hits = Swipe(square, -1, -1, 3, 3);
        Assert.Equal(new[] { 0, 2 }, hits.Select(h => h.index));
        Assert.True(ShapeUtils.CanPolySlice(hits[0], hits[1], square, out first, out ShapePoint[] second, out _));
        Assert.Equal(3, first.Length);
        Assert.Equal(3, second.Length);
        Assert.Equal(2f, SlashMath.PolyArea(first), 4);
    }

    [Fact]
    public void IronEdgeCanNeitherBeCutThroughNorCutAway()
    {
        // Right side iron: a vertical cut may drop only the left half, and a cut through the side
        // may drop neither part.
        Assert.True(AllowCut(Square(1), 1, -1, 1, 3, true));
        Assert.False(AllowCut(Square(1), 1, -1, 1, 3, false));
        Assert.False(AllowCut(Square(1), -1, 1, 3, 1, true));
        Assert.False(AllowCut(Square(1), -1, 1, 3, 1, false));
        // Top iron: the diagonal may drop the lower triangle, which meets the iron only at a corner.
        Assert.True(AllowCut(Square(2), 3, -1, -1, 3, true));
        Assert.False(AllowCut(Square(2), 3, -1, -1, 3, false));
    }

    /// <summary>
    /// Slices at the swipe's first two crossings and asks the veto; leftHit keeps the first piece.
    /// </summary>
    private static bool AllowCut(ShapePoint[] shape, float x1, float y1, float x2, float y2, bool leftHit)
    {
        List<IntersectionPoint> hits = Swipe(shape, x1, y1, x2, y2);
        Assert.True(ShapeUtils.CanPolySlice(hits[0], hits[1], shape, out _, out _, out bool firstIsRight));
        GameEntity main = new Contexts().game.CreateEntity();
        main.AddShapeInfo(shape, null, 4f, 4f);
        return ShapeUtils.DoesAllowCut(main, hits[0].ToVector2(), hits[1].ToVector2(), leftHit, firstIsRight);
    }

    [Fact]
    public void PointInConcavePolygon()
    {
        Assert.True(SlashMath.PointInPolygon(new Vector2(1, 2), U));
        Assert.True(SlashMath.PointInPolygon(new Vector2(2.5f, 0.5f), U));
        Assert.False(SlashMath.PointInPolygon(new Vector2(2.5f, 2), U));
        Assert.False(SlashMath.PointInPolygon(new Vector2(5, 1), U));
    }

    [Fact]
    public void CircleTouchesSegmentAndIsPushedOffEdges()
    {
        Assert.True(SlashMath.CircleCollidesSegment(new Vector2(1, 0.5f), 0.6f, Vector2.zero, new Vector2(2, 0), out Vector2 hit));
        Assert.Equal(new Vector2(1, 0), hit);
        Assert.False(SlashMath.CircleCollidesSegment(new Vector2(3, 0.5f), 0.6f, Vector2.zero, new Vector2(2, 0), out hit));
        // 0.2 into the right side, pushed back by that plus the 0.1 clearance.
        float distance = 0.1f;
        Vector2 mtv = Vector2.zero;
        Assert.True(SlashMath.CircleSegmentIntersectionVector(Square(), true, new Vector2(1.7f, 1), 0.5f, ref distance, ref mtv));
        Assert.Equal(0.3f, mtv.x, 4);
        Assert.Equal(0f, mtv.y, 4);
        distance = 0.1f;
        Assert.False(SlashMath.CircleSegmentIntersectionVector(Square(), true, new Vector2(1, 1), 0.5f, ref distance, ref mtv));
        Assert.Equal(Vector2.zero, mtv);
    }
}
