// Stand-in for Unity's UnityEvent family: runtime listeners plus persistent (prefab-set) calls made by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener set in a prefab: a method of an object, found by name when invoked.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        [NonSerialized]
        List<Delegate> listeners;

        List<Delegate> Listeners => listeners ??= new List<Delegate>();

        /// <summary>Stand-in only: adds a call as a prefab would set it.</summary>
        public void AddPersistentListener(Object target, string methodName) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        /// <summary>Removes the runtime listeners; prefab-set calls stay, as in Unity.</summary>
        public void RemoveAllListeners() => listeners?.Clear();

        protected void AddDelegate(Delegate call) => Listeners.Add(call);

        protected void RemoveDelegate(Delegate call) => listeners?.Remove(call);

        /// <summary>Runs the persistent calls, then a snapshot of the runtime listeners.</summary>
        protected void InvokeAll(Type argType, object arg, Action<Delegate> run)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo method = Find(call.target.GetType(), call.methodName, argType);
                if (method == null)
                {
                    throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                }
                method.Invoke(call.target, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            if (listeners != null)
            {
                foreach (Delegate d in listeners.ToArray())
                {
                    run(d);
                }
            }
        }

        static MethodInfo Find(Type type, string name, Type argType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo none = null;
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(flags))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType))
                    {
                        return m;
                    }
                    if (ps.Length == 0)
                    {
                        none ??= m;
                    }
                }
            }
            return none;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);

        public void RemoveListener(UnityAction call) => RemoveDelegate(call);

        public void Invoke() => InvokeAll(null, null, d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);

        public void Invoke(T0 arg0) => InvokeAll(typeof(T0), arg0, d => ((UnityAction<T0>)d)(arg0));
    }
}
