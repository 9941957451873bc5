using System.Collections.Generic;
using iSlash;
using UnityEngine;

/// <summary>
/// Builds a shape's mesh from its outline: the top face at z 0 and side walls going back by the
/// settings' height, in three sub-meshes for the material slots the views give
/// [top, inside, cut]: the top, the walls, and the walls along cut edges. Insets and bevels are
/// not modelled.
/// </summary>
public class MeshCreator : MonoBehaviour
{
    public MeshCreatorSettings settings;

    /// <summary>
    /// Range a view picks a new shape's texture offset from.
    /// </summary>
    public Vector2 minTextureOffset;
    public Vector2 maxTextureOffset = Vector2.one;

    private Vector2 _textureOffset;
    private Vector3[] _outline;
    private int[] _cuts;

    public void Create(Vector3[] outline)
    {
        _outline = outline;
        _cuts = new int[outline.Length];
        Build();
    }

    /// <summary>
    /// Takes over another creator's outline, cut edges and texture offset.
    /// </summary>
    public void Create(MeshCreator other)
    {
        _outline = other._outline;
        _cuts = other._cuts;
        _textureOffset = other._textureOffset;
        Build();
    }

    /// <summary>
    /// Shifts the top face's texture coordinates.
    /// </summary>
    public void InitMainShapeExtraTextureOffset(Vector2 offset)
    {
        _textureOffset = offset;
        Build();
    }

    /// <summary>
    /// Rebuilds the mesh from the outline left after a cut; cutFlags[i] not 0 puts the wall from
    /// point i to the next one in the cut sub-mesh. The removed piece and the cut line are the
    /// other view's business.
    /// </summary>
    public void Cut(Vector3[] remainingOutline, ShapePoint[] removedPiece, int[] cutFlags, Vector2 point1, Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, MeshCreator mainMeshCreator)
    {
        _outline = remainingOutline;
        _cuts = cutFlags;
        Build();
    }

    private void Build()
    {
        int n = _outline.Length;
        float depth = settings.upperHeight + settings.bevelHeight + settings.baseHeight;
        Vector3[] vertices = new Vector3[n * 5];
        Vector2[] uv = new Vector2[n * 5];
        List<int> top = new List<int>();
        List<int>[] walls = { new List<int>(), new List<int>() };
        for (int i = 0; i < n; i++)
        {
            Vector3 a = _outline[i];
            Vector3 b = _outline[(i + 1) % n];
            vertices[i] = new Vector3(a.x, a.y, 0f);
            uv[i] = new Vector2(a.x, a.y) + _textureOffset;
            int w = n + i * 4;
            vertices[w] = new Vector3(a.x, a.y, 0f);
            vertices[w + 1] = new Vector3(b.x, b.y, 0f);
            vertices[w + 2] = new Vector3(b.x, b.y, depth);
            vertices[w + 3] = new Vector3(a.x, a.y, depth);
            float length = Vector2.Distance(a, b);
            uv[w + 1] = new Vector2(length, 0f);
            uv[w + 2] = new Vector2(length, depth);
            uv[w + 3] = new Vector2(0f, depth);
            walls[_cuts[i] != 0 ? 1 : 0].AddRange(new[] { w, w + 1, w + 2, w, w + 2, w + 3 });
        }
        MeshCreatorHelper.Triangulate(_outline, top);
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.subMeshCount = 3;
        mesh.SetTriangles(top.ToArray(), 0);
        mesh.SetTriangles(walls[0].ToArray(), 1);
        mesh.SetTriangles(walls[1].ToArray(), 2);
        GetComponent<MeshFilter>().mesh = mesh;
    }
}
