// Stand-in for GameFramework's Log: leveled messages written through a settable helper.
using System;

namespace GameFramework
{
    public static class Log
    {
        /// <summary>Where messages go; the console until UnityGameFramework points it at Debug.Log.</summary>
        public static Action<string> Helper = Console.WriteLine;

        public static void Info(object message) { Write(null, message); }
        public static void Info(string message) { Write(null, message); }
        public static void Info(string format, object arg0) { Write(null, string.Format(format, arg0)); }
        public static void Info(string format, object arg0, object arg1) { Write(null, string.Format(format, arg0, arg1)); }
        public static void Info(string format, object arg0, object arg1, object arg2) { Write(null, string.Format(format, arg0, arg1, arg2)); }
        public static void Info(string format, params object[] args) { Write(null, string.Format(format, args)); }

        public static void Warning(object message) { Write("Warning", message); }
        public static void Warning(string message) { Write("Warning", message); }
        public static void Warning(string format, object arg0) { Write("Warning", string.Format(format, arg0)); }
        public static void Warning(string format, object arg0, object arg1) { Write("Warning", string.Format(format, arg0, arg1)); }
        public static void Warning(string format, object arg0, object arg1, object arg2) { Write("Warning", string.Format(format, arg0, arg1, arg2)); }
        public static void Warning(string format, params object[] args) { Write("Warning", string.Format(format, args)); }

        public static void Error(object message) { Write("Error", message); }
        public static void Error(string message) { Write("Error", message); }
        public static void Error(string format, object arg0) { Write("Error", string.Format(format, arg0)); }
        public static void Error(string format, object arg0, object arg1) { Write("Error", string.Format(format, arg0, arg1)); }
        public static void Error(string format, object arg0, object arg1, object arg2) { Write("Error", string.Format(format, arg0, arg1, arg2)); }
        public static void Error(string format, params object[] args) { Write("Error", string.Format(format, args)); }

        public static void Fatal(object message) { Write("Fatal", message); }
        public static void Fatal(string message) { Write("Fatal", message); }
        public static void Fatal(string format, object arg0) { Write("Fatal", string.Format(format, arg0)); }
        public static void Fatal(string format, object arg0, object arg1) { Write("Fatal", string.Format(format, arg0, arg1)); }
        public static void Fatal(string format, object arg0, object arg1, object arg2) { Write("Fatal", string.Format(format, arg0, arg1, arg2)); }
        public static void Fatal(string format, params object[] args) { Write("Fatal", string.Format(format, args)); }

        /// <summary>
        /// GameFramework hands the level and the message to its log helper separately and skips the
        /// call when no helper is set; this stub folds the level into the text, so Warning("low")
        /// writes "Warning: low" while Info adds no prefix, and a null Helper throws.
        /// </summary>
        private static void Write(string level, object message)
        {
            Helper(level == null ? Convert.ToString(message) : level + ": " + message);
        }
    }
}
