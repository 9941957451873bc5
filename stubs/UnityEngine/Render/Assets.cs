// Stand-in for Unity's art assets: Material, Texture, Texture2D, Sprite, Font, AnimationClip (names, sizes, properties).
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Material : Object
    {
        // Immutable, so a memberwise copy of the material never shares changes with the original.
        ImmutableDictionary<string, object> properties = ImmutableDictionary<string, object>.Empty;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            properties = source.properties;
            renderQueue = source.renderQueue;
        }

        public int renderQueue = 2000;

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => properties = properties.SetItem(name, value);
        public Color GetColor(string name) => properties.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetFloat(string name, float value) => properties = properties.SetItem(name, value);
        public float GetFloat(string name) => properties.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetVector(string name, Vector4 value) => properties = properties.SetItem(name, value);
        public void SetTextureOffset(string name, Vector2 value) => properties = properties.SetItem(name + "_ST", value);
    }

    public class Texture : Object
    {
        public int width { get; set; } = 64;
        public int height { get; set; } = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect = new Rect(0f, 0f, 64f, 64f);
        public Vector2 pivot = new Vector2(32f, 32f);

        /// <summary>A sprite showing the given part of a texture; pivot is normalized (0..1) as given.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
    }

    public class Font : Object
    {
    }

    /// <summary>
    /// Empty here, while Unity's Shader offers members such as Shader.Find.
    /// </summary>
    public class Shader : Object
    {
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// A settable field fixed at one second here; Unity's length is read-only and follows the
        /// clip's keys.
        /// </summary>
        public float length = 1f;
    }
}
