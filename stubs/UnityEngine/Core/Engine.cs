// Stand-in only: the engine's scene registry and frame loop (messages, coroutines, Invoke, destruction at frame end).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool inEndOfFrame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scene's root objects, in creation order.</summary>
        public static IReadOnlyList<GameObject> SceneRoots => roots.ConvertAll(t => t.gameObject);

        /// <summary>Set once Quit has run (by the player's quit or the game's Application.Quit).</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>One frame: Start, Update, coroutines, Invoke, LateUpdate, end-of-frame coroutines, destruction.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            Input.NextFrame();
            for (int i = 0; i < live.Count; i++)
            {
                Component c = live[i];
                if (c.isOn && !c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            // No FixedUpdate message is ever sent. Unity's player loop also calls FixedUpdate, in
            // steps of fixedDeltaTime.
            Broadcast("Update");
            RunCoroutines(false);
            foreach (var call in invokes.ToArray())
            {
                if (call.target.destroyed || Time.time >= call.due)
                {
                    invokes.Remove(call);
                    if (!call.target.destroyed)
                    {
                        Send(call.target, call.method);
                    }
                }
            }
            Broadcast("LateUpdate");
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            DestroyQueued();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60f); n > 0; n--)
            {
                Frame();
            }
        }

        /// <summary>Application quit: OnApplicationQuit on every behaviour, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            // Nothing is disabled or destroyed here, and frames can still be run afterwards. In a
            // Unity player, quitting ends the loop, and the scene's behaviours then get OnDisable
            // and OnDestroy.
            HasQuit = true;
            foreach (Component c in live.ToArray())
            {
                if (c.awoken)
                {
                    Send(c, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        /// <summary>For tests: destroys every scene object and resets time, input, prefs and the asset cache.</summary>
        public static void Reset()
        {
            foreach (Transform root in roots.ToArray())
            {
                DestroyTree(root.gameObject);
            }
            all.Clear();
            roots.Clear();
            live.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            AssetLoader.ClearCache();
            HasQuit = false;
        }

        static void Broadcast(string message)
        {
            for (int i = 0, n = live.Count; i < n && i < live.Count; i++)
            {
                if (live[i].isOn && live[i].started)
                {
                    Send(live[i], message);
                }
            }
        }

        static void RunCoroutines(bool endPass)
        {
            for (int i = 0, n = coroutines.Count; i < n && i < coroutines.Count; i++)
            {
                Coroutine co = coroutines[i];
                co.done |= co.owner.destroyed;
                if (co.Ready(endPass))
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            all.Add(go);
            if (go.transform.parentT is null)
            {
                roots.Add(go.transform);
            }
            foreach (Component c in go.components)
            {
                if (!(c is Transform))
                {
                    live.Add(c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Register(child.gameObject);
            }
        }

        /// <summary>Brings the object's and its children's components in line with their active/enabled state.</summary>
        internal static void Sync(GameObject go)
        {
            if (!go.inScene || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                SyncComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        /// <summary>Awake the first time the object is active; OnEnable/OnDisable as the state changes.</summary>
        internal static void SyncComponent(Component c)
        {
            GameObject go = c.gameObject;
            if (!go.inScene || c.destroyed || c is Transform)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                active = go.activeInHierarchy;
            }
            bool on = active && !c.destroyed && (!(c is Behaviour b) || b.enabled);
            if (on != c.isOn)
            {
                c.isOn = on;
                Send(c, on ? "OnEnable" : "OnDisable");
            }
            if (!active && c is MonoBehaviour)
            {
                coroutines.ForEach(co => co.done |= co.owner == c);
            }
        }

        static void DestroyQueued()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                switch (destroyQueue[i])
                {
                    case GameObject go:
                        DestroyTree(go);
                        go.transform.Siblings()?.Remove(go.transform);
                        break;
                    case Transform:
                        break;
                    case Component c:
                        DestroyComponent(c);
                        c.gameObject.components.Remove(c);
                        break;
                    case Object o:
                        o.destroyed = true;
                        break;
                }
            }
            destroyQueue.Clear();
            all.RemoveAll(go => go.destroyed);
            live.RemoveAll(c => c.destroyed);
            coroutines.ForEach(co => co.done |= co.owner.destroyed);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.isOn)
            {
                c.isOn = false;
                Send(c, "OnDisable");
            }
            if (c.awoken && !c.destroyed)
            {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Calls a message by name (any access level); an exception is logged and the frame goes on.</summary>
        internal static void Send(Component target, string message)
        {
            try
            {
                // A Start declared as IEnumerator only creates its iterator here, so its body
                // never runs. Unity runs such a Start as a coroutine.
                Method(target.GetType(), message)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>The parameterless method of that name declared by the component's own classes.</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(Component); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            return m;
        }
    }
}
