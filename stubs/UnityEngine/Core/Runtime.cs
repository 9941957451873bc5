// Stand-in for Unity's Time, Debug, Application, Screen, SystemInfo, PlayerPrefs, Input, LayerMask and script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>A game clock: every frame lasts what Engine.Frame is given, never wall-clock time.</summary>
    public static class Time
    {
        static double scaled, unscaled;

        public static float deltaTime { get; private set; } = 1f / 60f;

        public static float unscaledDeltaTime { get; private set; } = 1f / 60f;

        public static float time => (float)scaled;

        public static float realtimeSinceStartup => (float)unscaled;

        /// <summary>
        /// Fixed at 0.02 and read-only. Unity's default is also 0.02, but it can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaled += dt;
            scaled += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            scaled = unscaled = 0;
            deltaTime = unscaledDeltaTime = 1f / 60f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>Writes to standard output, one line a message.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogException(Exception exception)
        {
            if (exception is TargetInvocationException { InnerException: not null })
            {
                exception = exception.InnerException;
            }
            string at = exception.StackTrace?.Split('\n')[0].Trim();
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + (at == null ? "" : " (" + at + ")"));
        }
    }

    public static class Application
    {
        /// <summary>Settable (stand-in only): the player and tests point it at their folder.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "GameSlash");

        public static string streamingAssetsPath => Path.Combine(AssetLoader.Root, "Assets", "StreamingAssets");

        public static bool isEditor => false;

        /// <summary>
        /// Only logs the address. Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit() => Engine.Quit();
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always the same string. Unity's value differs from device to device.
        /// </summary>
        public static string deviceUniqueIdentifier => "standin-device-0001";
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath: read at first use, written on Save and quit.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.Int.TryGetValue(key, out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Data.Float.TryGetValue(key, out float v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.String.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.Int[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.Float[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Data.Int.Remove(key);
            Data.Float.Remove(key);
            Data.String.Remove(key);
        }

        public static void Save()
        {
            if (store != null)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
            }
        }

        internal static void Reset() => store = null;
    }

    /// <summary>One pointer (mouse button 0 / a finger), fed by the player through SetPointer.</summary>
    public static class Input
    {
        static bool down, wasDown, nextDown;
        static Vector3 position, nextPosition;

        public static Vector3 mousePosition => position;

        /// <summary>
        /// Only button 0 can ever be down. Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && down;

        public static bool GetMouseButtonDown(int button) => button == 0 && down && !wasDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && !down && wasDown;

        /// <summary>Stand-in only: the pointer's state from the next frame on.</summary>
        public static void SetPointer(bool down, Vector3 screenPosition)
        {
            nextDown = down;
            nextPosition = screenPosition;
        }

        internal static void NextFrame()
        {
            wasDown = down;
            down = nextDown;
            position = nextPosition;
        }

        internal static void Reset()
        {
            down = wasDown = nextDown = false;
            position = nextPosition = Vector3.zero;
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["UI"] = 5, ["Targetable Object"] = 8 };

        /// <summary>
        /// Only these three names are known, and any other name gives -1. Unity looks names up in
        /// the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName != null && layers.TryGetValue(layerName, out int id) ? id : -1;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type requiredComponent;

        public RequireComponent(Type requiredComponent)
        {
            this.requiredComponent = requiredComponent;
        }
    }
}
