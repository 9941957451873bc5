using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Work the mesh creators share: triangulating an outline.
/// </summary>
public static class MeshCreatorHelper
{
    private static List<int> _open;

    /// <summary>
    /// Makes the scratch list the triangulation reuses.
    /// </summary>
    public static void Init()
    {
        _open = new List<int>(64);
    }

    /// <summary>
    /// Ear-clips a simple outline of either winding, appending triangles as outline indices,
    /// wound clockwise as the camera (looking along +z) sees them.
    /// </summary>
    public static void Triangulate(Vector3[] outline, List<int> triangles)
    {
        if (_open == null)
        {
            Init();
        }
        _open.Clear();
        float area = 0f;
        for (int i = 0, j = outline.Length - 1; i < outline.Length; j = i++)
        {
            area += outline[j].x * outline[i].y - outline[i].x * outline[j].y;
            _open.Add(i);
        }
        float winding = Mathf.Sign(area);
        bool clipped = true;
        while (_open.Count > 2 && clipped)
        {
            clipped = false;
            for (int k = 0; k < _open.Count && !clipped; k++)
            {
                int a = _open[(k + _open.Count - 1) % _open.Count];
                int b = _open[k];
                int c = _open[(k + 1) % _open.Count];
                if (IsEar(outline, a, b, c, winding))
                {
                    triangles.Add(a);
                    triangles.Add(winding > 0f ? c : b);
                    triangles.Add(winding > 0f ? b : c);
                    _open.RemoveAt(k);
                    clipped = true;
                }
            }
        }
    }

    private static float Cross(Vector3 o, Vector3 p, Vector3 q)
    {
        return (p.x - o.x) * (q.y - o.y) - (p.y - o.y) * (q.x - o.x);
    }

    /// <summary>
    /// A convex corner at b whose triangle holds no other open point.
    /// </summary>
    private static bool IsEar(Vector3[] outline, int a, int b, int c, float winding)
    {
        if (Cross(outline[a], outline[b], outline[c]) * winding <= 0f)
        {
            return false;
        }
        foreach (int i in _open)
        {
            if (i != a && i != b && i != c
                && Cross(outline[a], outline[b], outline[i]) * winding >= 0f
                && Cross(outline[b], outline[c], outline[i]) * winding >= 0f
                && Cross(outline[c], outline[a], outline[i]) * winding >= 0f)
            {
                return false;
            }
        }
        return true;
    }
}
