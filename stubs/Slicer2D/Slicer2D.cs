// Stand-in for the Slicer 2D plug-in: cuts an object's 2D outline into piece objects along a line or around a point.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cuts its object's outline, a half-unit circle in local space (the circle collider beside it),
/// into convex parts. Each part becomes a copy of the object whose mesh is that part, and the
/// object itself is destroyed; when the cut misses, nothing changes and no pieces are returned.
/// </summary>
public class Slicer2D : MonoBehaviour
{
    private const int Sides = 16;

    public Slice2D LinearSlice(Pair2f line)
    {
        Vector2 a = transform.InverseTransformPoint(new Vector3(line.A.x, line.A.y, 0f));
        Vector2 b = transform.InverseTransformPoint(new Vector3(line.B.x, line.B.y, 0f));
        return MakePieces(Split(Outline(), a, b));
    }

    /// <summary>
    /// Cuts into quarters about the origin.
    /// </summary>
    public Slice2D ExplodingSlice(Vector2f origin)
    {
        Vector2 o = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, 0f));
        return MakePieces(Split(Split(Outline(), o, o + new Vector2(1f, 0f)), o, o + new Vector2(0f, 1f)));
    }

    private static List<List<Vector2>> Outline()
    {
        List<Vector2> circle = new List<Vector2>();
        for (int i = 0; i < Sides; i++)
        {
            float angle = i * 2f * Mathf.PI / Sides;
            circle.Add(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 0.5f);
        }
        return new List<List<Vector2>> { circle };
    }

    /// <summary>
    /// Cuts each convex part by the line through a and b; parts it misses stay whole.
    /// </summary>
    private static List<List<Vector2>> Split(List<List<Vector2>> parts, Vector2 a, Vector2 b)
    {
        List<List<Vector2>> result = new List<List<Vector2>>();
        foreach (List<Vector2> part in parts)
        {
            List<Vector2> left = new List<Vector2>();
            List<Vector2> right = new List<Vector2>();
            for (int i = 0; i < part.Count; i++)
            {
                Vector2 p = part[i];
                Vector2 q = part[(i + 1) % part.Count];
                float sp = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
                float sq = (b.x - a.x) * (q.y - a.y) - (b.y - a.y) * (q.x - a.x);
                (sp >= 0f ? left : right).Add(p);
                if (sp * sq < 0f)
                {
                    Vector2 cross = p + (q - p) * (sp / (sp - sq));
                    left.Add(cross);
                    right.Add(cross);
                }
            }
            if (left.Count > 2)
            {
                result.Add(left);
            }
            if (right.Count > 2)
            {
                result.Add(right);
            }
        }
        return result;
    }

    private Slice2D MakePieces(List<List<Vector2>> parts)
    {
        Slice2D slice = new Slice2D();
        if (parts.Count < 2)
        {
            return slice;
        }
        foreach (List<Vector2> part in parts)
        {
            GameObject piece = Instantiate(gameObject, transform.parent);
            Vector3[] vertices = new Vector3[part.Count];
            int[] triangles = new int[(part.Count - 2) * 3];
            for (int i = 0; i < part.Count; i++)
            {
                vertices[i] = part[i];
                if (i >= 2)
                {
                    triangles[(i - 2) * 3] = 0;
                    triangles[(i - 2) * 3 + 1] = i;
                    triangles[(i - 2) * 3 + 2] = i - 1;
                }
            }
            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            MeshFilter filter = piece.GetComponent<MeshFilter>();
            (filter != null ? filter : piece.AddComponent<MeshFilter>()).mesh = mesh;
            slice.gameObjects.Add(piece);
        }
        Destroy(gameObject);
        return slice;
    }
}

/// <summary>
/// The pieces one cut made.
/// </summary>
public class Slice2D
{
    public List<GameObject> gameObjects = new List<GameObject>();
}

/// <summary>
/// Two points, the ends of a cut line.
/// </summary>
public struct Pair2f
{
    public Vector2f A;
    public Vector2f B;

    public Pair2f(Vector2f a, Vector2f b)
    {
        A = a;
        B = b;
    }
}

public struct Vector2f
{
    public float x;
    public float y;

    public Vector2f(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2f(Vector2 v) : this(v.x, v.y)
    {
    }
}
