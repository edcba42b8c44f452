// The start: plays the Unity player's part. It registers a builder for each scene the game loads, loads the first,
// runs frames, and turns the user's typed actions into the clicks, keys and drags Unity would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int seed = 0;
            string scene = "Main Menu";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
                else scene = args[i];
            }
            var session = new Session(seed, scene);
            string line;
            while (!Player.quitRequested && (line = Console.ReadLine()) != null)
            {
                string output = session.Execute(line);
                if (output.Length > 0) Console.Write(output);
                if (line.Trim() == "quit") break;
            }
            return 0;
        }
    }

    /// <summary>One run of the game: the scenes registered, the first loaded, and the user's actions.</summary>
    public class Session
    {
        public Session(int seed = 0, string scene = "Main Menu")
        {
            UnityEngine.Random.InitState(seed);
            Player.quitRequested = false;
            Scenes.Register();
            Player.LoadNow(scene);
            // The opening: two seconds of frames, in which the first window opens, before the user acts.
            Player.Run(2f);
        }

        /// <summary>Runs one action line and returns what it prints.</summary>
        public string Execute(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            string rest = parts.Length > 1 ? parts[1] : "";
            try
            {
                switch (parts[0])
                {
                    case "wait": Player.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
                    case "click": Click(Resolve(rest)); return "";
                    case "drag":
                        {
                            // An optional last word picks the button: right (camera orbit) or middle; left by default.
                            var a = rest.Split(' ').ToList();
                            int button = a[^1] == "right" ? 1 : a[^1] == "middle" ? 2 : 0;
                            if (button > 0) a.RemoveAt(a.Count - 1);
                            Drag(Resolve(string.Join(" ", a.Take(a.Count - 2))), float.Parse(a[^2], CultureInfo.InvariantCulture), float.Parse(a[^1], CultureInfo.InvariantCulture), button);
                            return "";
                        }
                    case "key":
                        {
                            var k = Enum.Parse<KeyCode>(rest, true);
                            Player.SetKey(k, true); Player.Frame(); Player.SetKey(k, false); Player.Frame();
                            return "";
                        }
                    case "type":
                        {
                            // The path is the longest run of leading words that names an input field; the rest is the text.
                            var a = rest.Split(' ');
                            for (int k = a.Length; k > 0; k--)
                            {
                                GameObject field;
                                try { field = Resolve(string.Join(" ", a.Take(k))); }
                                catch (ArgumentException) { continue; }
                                if (field.GetComponentInChildren<TMP_InputField>() == null) continue;
                                Type(field, string.Join(" ", a.Skip(k)));
                                return "";
                            }
                            throw new ArgumentException("no input field in: " + rest);
                        }
                    case "scroll":
                        {
                            var a = rest.Split(' ');
                            Scroll(Resolve(string.Join(" ", a.Take(a.Length - 1))), float.Parse(a[^1], CultureInfo.InvariantCulture));
                            return "";
                        }
                    case "show": return Show(Resolve(rest));
                    case "list": return List(rest.Length > 0 ? Resolve(rest) : null);
                    case "quit": return "";
                    default: return "unknown action: " + parts[0] + "\n";
                }
            }
            catch (ArgumentException e) { return e.Message + "\n"; }
        }

        static IEnumerable<GameObject> ActiveObjects() => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

        public static string PathOf(GameObject go)
        {
            // A name that siblings share gets its place among them: "Lifepak Monitor[2]".
            var names = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var same = t.parent == null ? null : t.parent.Cast<Transform>().Where(c => c.name == t.name).ToList();
                names.Insert(0, same != null && same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name);
            }
            return string.Join("/", names);
        }

        /// <summary>A hierarchy path ("Canvas/Top Bar", or its tail) or a unique object name, among the active objects.</summary>
        public static GameObject Resolve(string path)
        {
            path = path.Trim();
            var all = ActiveObjects().ToList();
            var found = all.Where(g => PathOf(g) == path).ToList();
            if (found.Count == 0) found = all.Where(g => PathOf(g).EndsWith("/" + path)).ToList();
            if (found.Count == 0) found = all.Where(g => g.name == path).ToList();
            if (found.Count > 1) found = found.Where(Visible).ToList();
            if (found.Count == 0) throw new ArgumentException("no active object " + path);
            if (found.Count > 1) throw new ArgumentException("ambiguous: " + string.Join(", ", found.Select(PathOf)));
            return found[0];
        }

        /// <summary>Shown to a user: no zero scale on the way up, and no fully transparent canvas group.</summary>
        static bool Visible(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var s = t.localScale;
                if (s.x == 0 || s.y == 0) return false;
                var cg = t.GetComponent<CanvasGroup>();
                if (cg != null && cg.enabled && (cg.alpha <= 0 || !cg.blocksRaycasts)) return false;
            }
            return true;
        }

        /// <summary>What a user cannot see cannot be pointed at: the action is refused.</summary>
        static void Shown(GameObject go)
        {
            if (!Visible(go)) throw new ArgumentException("not visible: " + PathOf(go));
        }

        static bool IsUi(GameObject go) => go.transform is RectTransform;

        static bool Clickable(GameObject go)
        {
            if (!Visible(go)) return false;
            if (go.GetComponent<TMP_InputField>() is TMP_InputField f) return f.interactable;
            if (go.GetComponent<Selectable>() is Selectable s) return s.interactable;
            return go.GetComponents<MonoBehaviour>().Any(m => m.enabled && (m is IPointerClickHandler || m is IPointerDownHandler));
        }

        void Click(GameObject go)
        {
            Shown(go);
            if (IsUi(go))
            {
                PointerInput.Click(go);
                Player.Frame();
                return;
            }
            // A 3D click: the pointer over the object through the main camera, the left button down and up.
            PointerInput.Exit();
            var cam = Camera.main;
            Player.SetMouse(cam.WorldToScreenPoint(go.transform.position));
            Player.Frame();
            Player.SetMouseButton(0, true);
            Send3D(go, "OnMouseDown");
            Player.Frame();
            Player.SetMouseButton(0, false);
            Send3D(go, "OnMouseUp");
            Player.Frame();
        }

        // As Unity's mouse events: to the collider's object, or to its rigidbody's object when it is part of one.
        static void Send3D(GameObject go, string message)
        {
            var c = go.GetComponent<Collider>();
            if (c != null) (c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : go).SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        void Drag(GameObject go, float dx, float dy, int button = 0)
        {
            const int steps = 10;
            Shown(go);
            if (IsUi(go))
            {
                PointerInput.Down(go, button);
                for (int i = 0; i < steps; i++) { PointerInput.Drag(go, new Vector2(dx / steps, dy / steps)); Player.Frame(); }
                PointerInput.Up();
                Player.Frame();
                return;
            }
            PointerInput.Exit();
            var cam = Camera.main;
            Vector3 start = cam.WorldToScreenPoint(go.transform.position);
            Player.SetMouse(start);
            Player.Frame();
            Player.SetMouseButton(button, true);
            if (button == 0) Send3D(go, "OnMouseDown");
            for (int i = 1; i <= steps; i++)
            {
                Player.SetMouse(start + new Vector3(dx * i / steps, dy * i / steps, 0));
                if (button == 0) Send3D(go, "OnMouseDrag");
                Player.Frame();
            }
            Player.SetMouseButton(button, false);
            if (button == 0) Send3D(go, "OnMouseUp");
            Player.Frame();
        }

        void Type(GameObject go, string text)
        {
            var field = go.GetComponentInChildren<TMP_InputField>() ?? throw new ArgumentException("no input field at " + PathOf(go));
            PointerInput.Click(field.gameObject);
            field.Select();
            Player.Frame();
            field.text = text;
            Player.Frame();
            field.DeactivateInputField();
            Player.Frame();
        }

        void Scroll(GameObject go, float dy)
        {
            if (IsUi(go)) PointerInput.Scroll(go, dy);
            Player.SetScroll(dy);
            Player.Frame();
        }

        static string Show(GameObject go)
        {
            var sb = new StringBuilder();
            foreach (var t in go.GetComponentsInChildren<TMP_Text>())
                if (t.enabled && Visible(t.gameObject) && !string.IsNullOrEmpty(t.text)) sb.Append(t.text).Append('\n');
            return sb.ToString();
        }

        static string List(GameObject under)
        {
            var sb = new StringBuilder();
            foreach (var g in ActiveObjects())
                if ((under == null || g.transform.IsChildOf(under.transform)) && Clickable(g)) sb.Append(PathOf(g)).Append('\n');
            return sb.ToString();
        }
    }
}
