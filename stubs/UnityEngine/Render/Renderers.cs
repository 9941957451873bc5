// Stand-in for Unity's renderers and mesh holders (Renderer, MeshRenderer, MeshFilter, SpriteRenderer, LineRenderer, TextMesh): state only.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        Material[] m_Materials = new Material[0];

        // Materials this renderer made or was given through material: its own, so not copied again.
        [NonSerialized]
        List<Material> owned = new List<Material>();

        public bool enabled = true;
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = (Material[])value.Clone();
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                Material[] materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                materials[0] = value;
                m_Materials = materials;
            }
        }

        /// <summary>This renderer's own copy of the first material, made on first read, as Unity does.</summary>
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null || owned.Contains(shared))
                {
                    return shared;
                }
                Material copy = new Material(shared) { name = shared.name + " (Instance)" };
                sharedMaterial = copy;
                owned.Add(copy);
                return copy;
            }
            set
            {
                sharedMaterial = value;
                owned.Add(value);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_Mesh;

        [NonSerialized]
        Mesh owned;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set => m_Mesh = value;
        }

        /// <summary>This filter's own mesh: a copy of the shared one made on first read, or a new empty one.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null || !ReferenceEquals(m_Mesh, owned))
                {
                    m_Mesh = owned = m_Mesh == null ? new Mesh() : m_Mesh.Copy();
                }
                return m_Mesh;
            }
            set => m_Mesh = owned = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        Vector3[] positions = new Vector3[0];

        public float startWidth = 1f;
        public float endWidth = 1f;
        public bool loop;
        public bool useWorldSpace = true;

        /// <summary>Resizing keeps the first points; new ones are zero.</summary>
        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        /// <summary>Copies as many points as positionCount holds.</summary>
        public void SetPositions(Vector3[] positions) =>
            Array.Copy(positions, this.positions, Math.Min(positions.Length, this.positions.Length));
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
