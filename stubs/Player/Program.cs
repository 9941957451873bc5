// Stand-in for the engine's player: builds the scene the engine would load and runs frames on typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        private const float SwipeSeconds = 0.2f;

        public static int Main(string[] args)
        {
            string script = null;
            string data = Environment.GetEnvironmentVariable("SLASH_DATA");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else script = args[i];
            }
            // Unity sets persistentDataPath itself and makes it read-only; here it comes from
            // --data, then the SLASH_DATA variable, then a folder under local application data.
            Application.persistentDataPath = data ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SlashGame");
            Directory.CreateDirectory(Application.persistentDataPath);
            BuildScene();
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            string line;
            // Unlike the engine, which runs frames on its own, no frame runs between commands:
            // time moves only through wait, click, tap and swipe, and show runs none.
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!Run(line) || Engine.HasQuit) return 0;
            }
            Engine.Quit();
            return 0;
        }

        /// <summary>The game's start object, as the start scene holds it.</summary>
        public const string GameEntryPrefab = "Assets/GameMain/Scenes/GameEntry.prefab";

        /// <summary>The scene the engine would load: the main camera and the GameEntry object.</summary>
        public static GameObject BuildScene()
        {
            // The engine would load the start scene; here the scene is built by hand as a main
            // camera at z = -10 plus one GameEntry instance.
            var cameraObject = new GameObject("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, 0, -10);
            cameraObject.AddComponent<Camera>();
            // The game's scripts, whose components the scene names.
            Assembly.Load("Game");
            var entry = UnityEngine.Object.Instantiate((GameObject)AssetLoader.Load(GameEntryPrefab));
            entry.name = "GameEntry";
            return entry;
        }

        /// <summary>Runs one command; false when the player should exit.</summary>
        public static bool Run(string line)
        {
            var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (parts[0])
                {
                    case "wait":
                        Engine.Run(Float(parts[1]));
                        break;
                    case "click":
                        Click(line.Substring(line.IndexOf(' ') + 1).Trim());
                        break;
                    case "tap":
                        Touch(new Vector2(Float(parts[1]), Float(parts[2])), new Vector2(Float(parts[1]), Float(parts[2])));
                        break;
                    case "swipe":
                        Touch(new Vector2(Float(parts[1]), Float(parts[2])), new Vector2(Float(parts[3]), Float(parts[4])));
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        Engine.Quit();
                        return false;
                    default:
                        Console.WriteLine("unknown command: " + parts[0] + " (wait S, click NAME, swipe X1 Y1 X2 Y2, tap X Y, show, quit)");
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("bad command: " + line);
            }
            return true;
        }

        private static float Float(string text)
        {
            return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Presses the active, interactable button whose object name or path is the given one: the last on the
        /// screen, or with "#N" after the name the N-th (from 1), e.g. the third of a list's rows.
        /// </summary>
        public static bool Click(string name)
        {
            int hash = name.LastIndexOf('#');
            int nth = hash > 0 && int.TryParse(name.Substring(hash + 1), out int n) ? n : 0;
            name = nth > 0 ? name.Substring(0, hash) : name;
            var buttons = AllActive().Select(go => go.GetComponent<Button>())
                .Where(b => b != null && b.isActiveAndEnabled && b.IsInteractable() && (b.name == name || PathOf(b.transform).EndsWith("/" + name))).ToList();
            var button = nth > 0 ? buttons.ElementAtOrDefault(nth - 1) : buttons.LastOrDefault();
            if (button == null)
            {
                Console.WriteLine("no active button named " + name);
                return false;
            }
            // The click calls onClick directly and then runs one frame, with none of the pointer
            // events a real press sends through the event system.
            button.onClick.Invoke();
            Engine.Frame();
            return true;
        }

        /// <summary>A finger from one world point to another, fed to Input over several frames.</summary>
        public static void Touch(Vector2 from, Vector2 to)
        {
            var camera = Camera.main;
            // With 0.2 seconds at 60 a second, a swipe holds the finger on 13 frames (i = 0 to 12)
            // and releases it on a 14th; a tap, with steps = 1, holds it on 2 frames at one point
            // before the release.
            int steps = from == to ? 1 : Mathf.RoundToInt(SwipeSeconds * 60);
            for (int i = 0; i <= steps; i++)
            {
                Vector3 world = Vector2.Lerp(from, to, (float)i / steps);
                Input.SetPointer(true, camera != null ? camera.WorldToScreenPoint(world) : world);
                Engine.Frame();
            }
            Input.SetPointer(false, camera != null ? camera.WorldToScreenPoint((Vector3)to) : (Vector3)to);
            Engine.Frame();
        }

        private static IEnumerable<GameObject> AllActive()
        {
            var stack = new Stack<Transform>(Engine.SceneRoots.Where(g => g != null && g.activeSelf).Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--)
                {
                    if (t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
                }
            }
        }

        private static string PathOf(Transform t)
        {
            return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>Prints the screen: every active object with its texts, and the position of those outside the UI.</summary>
        public static void Show()
        {
            foreach (var root in Engine.SceneRoots.Where(g => g != null && g.activeSelf)) Show(root.transform, 0);
        }

        /// <summary>A mesh as the screen shows it: the hull of its points on the screen plane, anticlockwise.</summary>
        private static List<Vector2> Outline(IEnumerable<Vector2> points)
        {
            var sorted = points.Select(p => new Vector2((float)Math.Round(p.x, 3), (float)Math.Round(p.y, 3))).Distinct()
                .OrderBy(p => p.x).ThenBy(p => p.y).ToList();
            var hull = new List<Vector2>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (var p in sorted)
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0) hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            return hull;
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);

        private static void Show(Transform t, int depth)
        {
            var line = new string(' ', depth * 2) + t.name;
            if (!(t is RectTransform)) line += string.Format(" ({0:0.##}, {1:0.##})", t.position.x, t.position.y);
            var meshFilter = t.GetComponent<MeshFilter>();
            if (meshFilter != null && meshFilter.sharedMesh != null && meshFilter.sharedMesh.vertices.Length >= 3)
            {
                line += " outline" + string.Concat(Outline(meshFilter.sharedMesh.vertices.Select(v => (Vector2)t.TransformPoint(v)))
                    .Select(p => string.Format(" ({0:0.##}, {1:0.##})", p.x, p.y)));
            }
            foreach (var c in t.gameObject.GetComponents<Component>())
            {
                var text = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                if (text != null && text.PropertyType == typeof(string) && c is Behaviour b && b.enabled)
                {
                    var value = (string)text.GetValue(c);
                    if (!string.IsNullOrEmpty(value)) line += " \"" + value.Replace("\n", "\\n") + "\"";
                }
                if (c is Button button) line += button.interactable ? " [button]" : " [button, disabled]";
                if (c is Slider slider && slider.enabled) line += string.Format(" [slider {0:0.##}]", slider.value);
            }
            Console.WriteLine(line);
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), depth + 1);
            }
        }
    }
}
