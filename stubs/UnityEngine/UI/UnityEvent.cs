// Stand-in for Unity's UnityEvent family: runtime listeners plus persistent (prefab-set) calls made by reflection.
using System;
using System.Collections.Generic;
using System.Globalization;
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
        /// <summary>The static argument, as text for the method's parameter type (int, float, string, bool), or null.</summary>
        public string argument;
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
        public void AddPersistentListener(Object target, string methodName, string argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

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
                MethodInfo method = Find(call.target.GetType(), call.methodName, argType, call.argument != null);
                if (method == null)
                {
                    throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                }
                ParameterInfo[] parameters = method.GetParameters();
                object value = call.argument != null && parameters.Length == 1
                    ? Convert.ChangeType(call.argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) : arg;
                method.Invoke(call.target, parameters.Length == 1 ? new[] { value } : null);
            }
            if (listeners != null)
            {
                foreach (Delegate d in listeners.ToArray())
                {
                    run(d);
                }
            }
        }

        /// <summary>The method with one parameter taking argType (any parameter for a static argument), else the one with none.</summary>
        static MethodInfo Find(Type type, string name, Type argType, bool staticArgument)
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
                    if (ps.Length == 1 && (staticArgument || argType != null && ps[0].ParameterType.IsAssignableFrom(argType)))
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
