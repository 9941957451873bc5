// Stand-in for Unity's Mesh: vertex, uv, color and per-sub-mesh triangle arrays, with bounds computed.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        // Arrays are replaced, never changed in place, so copies of a mesh never share changes.
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[][] m_SubMeshes = { new int[0] };

        public Bounds bounds { get; set; }

        /// <summary>Setting recomputes the bounds, as Unity does.</summary>
        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set
            {
                m_Vertices = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector2[] uv
        {
            get => (Vector2[])m_Uv.Clone();
            set => m_Uv = (Vector2[])value.Clone();
        }

        public Color[] colors
        {
            get => (Color[])m_Colors.Clone();
            set => m_Colors = (Color[])value.Clone();
        }

        /// <summary>All sub-meshes' triangles; setting makes one sub-mesh.</summary>
        public int[] triangles
        {
            get => m_SubMeshes.SelectMany(t => t).ToArray();
            set => m_SubMeshes = new[] { (int[])value.Clone() };
        }

        public int subMeshCount
        {
            get => m_SubMeshes.Length;
            set
            {
                int[][] subMeshes = new int[value][];
                for (int i = 0; i < value; i++)
                {
                    subMeshes[i] = i < m_SubMeshes.Length ? m_SubMeshes[i] : new int[0];
                }
                m_SubMeshes = subMeshes;
            }
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            int[][] subMeshes = (int[][])m_SubMeshes.Clone();
            subMeshes[submesh] = (int[])triangles.Clone();
            m_SubMeshes = subMeshes;
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Colors = new Color[0];
            m_SubMeshes = new int[m_SubMeshes.Length][];
            Array.Fill(m_SubMeshes, new int[0]);
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = default;
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        /// <summary>A new mesh with the same data, as Unity makes when a filter's mesh is first read.</summary>
        internal Mesh Copy() => new Mesh
        {
            name = name + " Instance",
            m_Vertices = m_Vertices,
            m_Uv = m_Uv,
            m_Colors = m_Colors,
            m_SubMeshes = m_SubMeshes,
            bounds = bounds
        };
    }
}
