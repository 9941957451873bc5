// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: a phone's Java side with no ad ready, nothing bought, no debug file.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

        /// <summary>What this phone answers where false, 0 or "" would mean something else: the subscription was never bought (2).</summary>
        static readonly Dictionary<string, object> phone = new Dictionary<string, object> { ["isSubProduct"] = 2 };

        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>Stand-in only, for tests: the reply that Java method gives from now on (null forgets it).</summary>
        public static void Answer(string method, object value)
        {
            if (value == null)
            {
                answers.Remove(method);
            }
            else
            {
                answers[method] = value;
            }
        }

        public void Call(string methodName, params object[] args) => Log(methodName, args);

        /// <summary>The test's answer if set, else what the phone says: false, 0, "" or null, or its own answer above.</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            if (answers.TryGetValue(methodName, out object answer) || phone.TryGetValue(methodName, out answer))
            {
                return (ReturnType)answer;
            }
            return typeof(ReturnType) == typeof(string) ? (ReturnType)(object)"" : default;
        }

        void Log(string methodName, object[] args) =>
            Debug.Log($"[Java] {className}.{methodName}({string.Join(", ", args.Select(a => a?.ToString() ?? "null"))})");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>A static Java object field (e.g. UnityPlayer.currentActivity) is an object of that name.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            }
            return default;
        }
    }
}
