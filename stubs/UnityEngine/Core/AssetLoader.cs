// Stand-in only: loads "Assets/..." files: text as TextAsset, .prefab/.asset from a small JSON format, art as blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// A prefab is one object: {"name", "active", "tag", "layer", "rect", "components": [{"type", "fields": {...}}],
    /// "children": [...]}. A field value is a number, string (enums by name), bool, array (arrays, lists, and
    /// Vector2/3/4, Color, Rect... from their numbers), {"ref": "a/b", "type": "T"} for an object or component in
    /// the same prefab (path from its root, "" the root), {"asset": "Assets/..."}, {"calls": [{"target": {"ref":
    /// ...}, "method": "M"}]} for a UnityEvent (a call may add "arg": its static argument), or an object of fields
    /// for a [Serializable] class. A .asset file is {"type": "T", "fields": {...}} for a ScriptableObject.
    /// </summary>
    public static class AssetLoader
    {
        static readonly Dictionary<string, string> art = new Dictionary<string, string>
        {
            [".png"] = "Texture2D", [".jpg"] = "Texture2D", [".jpeg"] = "Texture2D", [".tga"] = "Texture2D", [".psd"] = "Texture2D",
            [".mat"] = "Material", [".shader"] = "Shader", [".anim"] = "AnimationClip", [".ttf"] = "Font", [".otf"] = "Font",
            [".wav"] = "AudioClip", [".mp3"] = "AudioClip", [".ogg"] = "AudioClip",
        };

        static readonly JsonDocumentOptions json = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>The folder holding Assets/: by default the nearest one up from the working or program folder.</summary>
        public static string Root { get; set; } = FindRoot();

        static string FindRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
                    {
                        return d.FullName;
                    }
                }
            }
            return Directory.GetCurrentDirectory();
        }

        public static Object Load(string assetPath) => Load(assetPath, null);

        /// <summary>The asset at that path, or null; art comes as the requested kind (e.g. a .png as Sprite or Texture2D).</summary>
        public static Object Load(string assetPath, Type type)
        {
            string file = Path.Combine(Root, assetPath);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type kind = null;
            if (art.TryGetValue(ext, out string kindName))
            {
                kind = type != null && type.IsSubclassOf(typeof(Object)) ? type : typeof(Object).Assembly.GetType("UnityEngine." + kindName);
            }
            string key = file + "|" + kind?.Name;
            if (cache.TryGetValue(key, out Object hit) && hit)
            {
                return hit;
            }
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                Object asset = ext switch
                {
                    ".prefab" => Prefab(file),
                    ".asset" => Scriptable(file),
                    _ when kindName != null => kind == null ? null : (Object)Activator.CreateInstance(kind),
                    _ => new TextAsset(File.ReadAllBytes(file)),
                };
                if (asset != null)
                {
                    asset.name ??= Path.GetFileNameWithoutExtension(file);
                    cache[key] = asset;
                }
                return asset;
            }
            catch (Exception e)
            {
                Debug.LogError(assetPath + ": " + (e is TargetInvocationException ? e.InnerException : e).Message);
                return null;
            }
        }

        internal static void ClearCache() => cache.Clear();

        static GameObject Prefab(string file)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), json);
            var fields = new List<(object, JsonElement)>();
            GameObject root = Node(doc.RootElement, null, fields);
            foreach ((object target, JsonElement values) in fields)
            {
                SetFields(target, values, root);
            }
            return root;
        }

        static Object Scriptable(string file)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), json);
            ScriptableObject asset = ScriptableObject.CreateInstance(FindType(doc.RootElement.GetProperty("type").GetString()));
            if (doc.RootElement.TryGetProperty("fields", out JsonElement values))
            {
                SetFields(asset, values, null);
            }
            return asset;
        }

        /// <summary>Builds an object and its children with their components; fields are set once all exist.</summary>
        static GameObject Node(JsonElement n, Transform parent, List<(object, JsonElement)> fields)
        {
            var go = new GameObject(n.TryGetProperty("name", out JsonElement name) ? name.GetString() : parent == null ? null : "GameObject", false,
                n.TryGetProperty("rect", out JsonElement rect) && rect.GetBoolean());
            if (n.TryGetProperty("active", out JsonElement active))
            {
                go.activeSelfRaw = active.GetBoolean();
            }
            if (n.TryGetProperty("tag", out JsonElement tag))
            {
                go.tag = tag.GetString();
            }
            if (n.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
            }
            if (parent != null)
            {
                go.transform.Attach(parent);
            }
            if (n.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type type = FindType(c.GetProperty("type").GetString());
                    if (!type.IsSubclassOf(typeof(Component)))
                    {
                        throw new InvalidDataException(type + " is not a component");
                    }
                    // A second entry of a type already on the object reuses the component of that
                    // type instead of adding another. So, unlike a Unity prefab, one object built
                    // from this format cannot carry two components of the same type.
                    Component component = go.components.Find(x => x.GetType() == type) ?? go.Attach(type);
                    if (c.TryGetProperty("fields", out JsonElement values))
                    {
                        fields.Add((component, values));
                    }
                }
            }
            if (n.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Node(child, go.transform, fields);
                }
            }
            return go;
        }

        /// <summary>Sets public or [SerializeField] fields, or settable properties, by their C# names.</summary>
        static void SetFields(object target, JsonElement values, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (JsonProperty p in values.EnumerateObject())
            {
                MemberInfo member = null;
                for (Type t = target.GetType(); member == null && t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(p.Name, flags);
                    PropertyInfo prop = f == null ? t.GetProperty(p.Name, flags) : null;
                    // When a type has no serializable field of that name, a writable property is
                    // taken instead. Unity's serializer never sets properties and stores only
                    // public or [SerializeField] fields.
                    member = f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) ? f : prop?.CanWrite == true ? prop : null;
                }
                if (member is FieldInfo field)
                {
                    field.SetValue(target, Value(p.Value, field.FieldType, root));
                }
                else if (member is PropertyInfo property)
                {
                    property.SetValue(target, Value(p.Value, property.PropertyType, root));
                }
                else
                {
                    Debug.LogWarning(target.GetType().Name + " has no serialized field " + p.Name);
                }
            }
        }

        static object Value(JsonElement v, Type t, GameObject root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return v.GetBoolean();
                case JsonValueKind.Number:
                    return t.IsEnum ? Enum.ToObject(t, v.GetInt64()) : Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    return t.IsEnum ? Enum.Parse(t, v.GetString(), true) : Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.Array when t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>):
                    Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    object[] items = v.EnumerateArray().Select(x => Value(x, element, root)).ToArray();
                    var list = (IList)Activator.CreateInstance(t.IsArray ? typeof(List<>).MakeGenericType(element) : t);
                    Array.ForEach(items, x => list.Add(x));
                    if (!t.IsArray)
                    {
                        return list;
                    }
                    Array array = Array.CreateInstance(element, items.Length);
                    list.CopyTo(array, 0);
                    return array;
                case JsonValueKind.Array:
                    object[] numbers = v.EnumerateArray().Select(x => (object)x.GetSingle()).ToArray();
                    ConstructorInfo ctor = t.GetConstructors().First(c => c.GetParameters().Length == numbers.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
                    return ctor.Invoke(numbers);
            }
            if (v.TryGetProperty("ref", out JsonElement path))
            {
                return Ref(path.GetString(), v.TryGetProperty("type", out JsonElement type) ? FindType(type.GetString()) : t, root);
            }
            if (v.TryGetProperty("asset", out JsonElement asset))
            {
                Object o = Load(asset.GetString(), t);
                return o is GameObject go && t.IsSubclassOf(typeof(Component)) ? go.GetComponent(t) : o;
            }
            if (v.TryGetProperty("calls", out JsonElement calls) && t.IsSubclassOf(typeof(UnityEventBase)))
            {
                var e = (UnityEventBase)Activator.CreateInstance(t);
                foreach (JsonElement call in calls.EnumerateArray())
                {
                    e.AddPersistentListener((Object)Value(call.GetProperty("target"), typeof(Object), root), call.GetProperty("method").GetString(),
                        call.TryGetProperty("arg", out JsonElement arg) ? (arg.ValueKind == JsonValueKind.String ? arg.GetString() : arg.GetRawText()) : null);
                }
                return e;
            }
            // Like the engine's serializer, a class without a parameterless constructor is made without running one.
            object nested = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            SetFields(nested, v, root);
            return nested;
        }

        /// <summary>An object of the prefab by its path from the root, or its component of that type.</summary>
        static object Ref(string path, Type type, GameObject root)
        {
            GameObject go = root == null ? null : path == "" || path == "." ? root : root.transform.Find(path)?.gameObject;
            object found = go == null || type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            return found ?? throw new InvalidDataException("no " + type.Name + " at \"" + path + "\"");
        }

        /// <summary>A type by full or short name, from the assemblies that use the engine.</summary>
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found))
            {
                return found;
            }
            for (int pass = 0; pass < 2 && found == null; pass++)
            {
                if (pass == 1)
                {
                    // The assemblies the loaded ones use but have not yet needed, e.g. the libraries of the game's scripts.
                    foreach (AssemblyName reference in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList())
                    {
                        try
                        {
                            Assembly.Load(reference);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm != typeof(Object).Assembly && asm.GetReferencedAssemblies().All(r => r.Name != "UnityEngine"))
                    {
                        continue;
                    }
                    foreach (Type t in asm.GetTypes())
                    {
                        if (t.FullName == name)
                        {
                            return types[name] = t;
                        }
                        if (t.Name == name)
                        {
                            found ??= t;
                        }
                    }
                }
            }
            return types[name] = found ?? throw new InvalidDataException("unknown type " + name);
        }
    }
}
