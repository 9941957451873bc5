// Stand-in for Unity's GameObject: components, active state with OnEnable/OnDisable propagation, lookup by name and tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool inScene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>An object in the scene, or (inScene false) a prefab's or a clone's object not yet placed.</summary>
        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene)
            {
                Engine.Register(this);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted. Unity throws when the tag is set to a name not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => activeSelfRaw;

        public bool activeInHierarchy => activeSelfRaw && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Activating runs Awake (first time) and OnEnable below; deactivating runs OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfRaw != value)
            {
                activeSelfRaw = value;
                Engine.Sync(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (and the ones it requires); on an active object Awake and OnEnable run now.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = Attach(componentType);
            if (inScene && !(c is Transform))
            {
                Engine.live.Add(c);
                Engine.SyncComponent(c);
            }
            return c;
        }

        /// <summary>Creates the component; with require, first the ones its [RequireComponent] names.</summary>
        internal Component Attach(Type type, bool require = true)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) && !(transform is RectTransform) ? ToRectTransform() : transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require && GetComponent(r.requiredComponent) == null)
                {
                    AddComponent(r.requiredComponent);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Unity swaps the Transform for a RectTransform when one is added.</summary>
        RectTransform ToRectTransform()
        {
            var rt = new RectTransform { gameObject = this };
            rt.TakePlaceOf(transform);
            components[0] = rt;
            transform = rt;
            return rt;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        /// <summary>Depth first from this object; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c)
                {
                    return c;
                }
            }
            return default;
        }

        /// <summary>The first active object with this name, or at this path ("a/b").</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/', 2);
            foreach (GameObject go in Engine.all)
            {
                if (go.name == path[0] && go.activeInHierarchy)
                {
                    GameObject hit = path.Length == 1 ? go : go.transform.Find(path[1])?.gameObject;
                    if (hit != null && hit.activeInHierarchy)
                    {
                        return hit;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub. Unity throws for a tag not defined in
        /// the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.all.Find(go => go.tag == tag && go.activeInHierarchy);
    }
}
