// Stand-in for Unity's Object (null semantics of destroyed objects, Destroy, Instantiate), ScriptableObject and TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized]
        string objectName;

        [NonSerialized]
        internal bool destroyed;

        [NonSerialized]
        internal bool destroyPending;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys the object at the end of the frame; a GameObject takes its children along.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !obj.destroyPending)
            {
                obj.destroyPending = true;
                Engine.destroyQueue.Add(obj);
            }
        }

        /// <summary>There is one scene, never unloaded: nothing to do.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original) => Clone(original, null);

        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Every field is copied shallowly, serialized or not. Unity copies a
                // ScriptableObject or other non-scene object through serialization, so only
                // serialized fields carry over.
                Object copy = (Object)original.MemberwiseClone();
                copy.destroyPending = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            GameObject root = CloneTree(source, map, pairs);
            foreach (Component c in pairs)
            {
                CopyFields(c, map[c], map, 0);
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.Attach(parent);
            }
            Engine.Register(root);
            Engine.Sync(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(src.name, false, src.transform is RectTransform);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfRaw = src.activeSelf;
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component d = c is Transform ? go.transform : go.Attach(c.GetType(), false);
                map[c] = d;
                pairs.Add(c);
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, map, pairs).transform.Attach(go.transform);
            }
            return go;
        }

        /// <summary>Copies serialized fields: public or [SerializeField] ones, and all the engine's own state.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    if (Serializable(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                    }
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.Namespace?.StartsWith("System") == true)
            {
                return false;
            }
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t.IsDefined(typeof(SerializableAttribute), false))
                {
                    return true;
                }
            }
            return false;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    // A null field stays null in the clone. Unity's serializer fills a null field
                    // of a [Serializable] class type with a new instance.
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string or ValueType:
                    return v;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    }
                    return arr;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(CopyValue(item, map, depth));
                    }
                    return copy;
            }
            if (depth >= 10)
            {
                return null;
            }
            object nested = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, nested, map, depth + 1);
            return nested;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>
        /// No Awake or OnEnable runs on the new instance, unlike Unity, which calls both.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }

        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only imported by the game: a type keeps the namespace in the assembly.</summary>
    internal static class SceneManagementNamespace
    {
    }
}
