// Stand-in for the Unity player's loop (stand-in only, no Unity counterpart): scenes built by the host,
// message order (Awake, OnEnable, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys),
// the Instantiate copier, and the input the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host registers scene builders, starts one with LoadNow, sets input through SetKey and
    /// the other setters, and then drives everything with Frame or Run. All state sits in static
    /// lists that Cloner, Physics and Camera also change. Each Frame first latches the input set
    /// since the last frame, so key-down and button-down states last exactly one frame, and it
    /// applies a requested scene load only at its very end.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// Each Frame passes this fixed 0.02 s to Time.Advance, whatever wall-clock time the frame
        /// took, unlike Unity, where a frame's deltaTime follows real elapsed time.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Timer> timers = new List<Timer>();
        internal static bool buildingAsset;
        static bool building;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static string ActiveSceneName = "";
        static AsyncOperation pendingLoad;
        static string pendingScene;
        public static bool quitRequested;
        /// <summary>Script execution order, as Unity's project settings hold it (lower runs first).</summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
        /// <summary>Called once per frame, after LateUpdate (the host's frame-rate and reporting hooks).</summary>
        public static event Action FrameEnded;

        internal class Timer
        {
            public float at, repeat = -1;
            public string method;
            public MonoBehaviour owner;
            public Action action;
            public bool cancelled;
        }

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;
        internal static int SceneCount => scenes.Count;

        /// <summary>Builds prefabs: objects made inside stay out of the scene until instantiated.</summary>
        public static GameObject Prefab(string name, Action<GameObject> fill = null)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { var go = new GameObject(name); fill?.Invoke(go); return go; }
            finally { buildingAsset = was; }
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            if (SceneIndex(name) < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = name;
            pendingLoad = op;
        }

        /// <summary>Loads a scene at once (the host's start).</summary>
        public static void LoadNow(string name) { RequestLoad(name, null); ProcessLoad(); }

        static void ProcessLoad()
        {
            if (pendingScene == null) return;
            if (pendingLoad != null && !pendingLoad.allowSceneActivation) { pendingLoad.progress = 0.9f; return; }
            string name = pendingScene; var op = pendingLoad;
            pendingScene = null; pendingLoad = null;
            foreach (var r in roots.Where(r => r.sceneName != DontDestroyScene).ToArray()) DestroyNow(r);
            timers.RemoveAll(t => t.owner == null || t.owner.destroyed);
            // The last scene's prefabs leave the frame loop, as Unity unloads the assets no scene uses.
            behaviours.RemoveAll(b => b.gameObject.isAsset);
            Physics.bodies.RemoveAll(r => r.gameObject.isAsset);
            Camera.all.RemoveAll(c => c.gameObject.isAsset);
            ActiveSceneName = name;
            building = true;
            try { scenes[SceneIndex(name)].build(); }
            finally { building = false; }
            foreach (var b in Ordered(behaviours.Where(b => b.gameObject.activeInHierarchy && !b.awoken).ToList()))
                if (!b.destroyed && !b.awoken) Awake(b);
            foreach (var b in Ordered(behaviours.Where(b => b.isActiveAndEnabled && !b.enableCalled).ToList()))
                if (!b.destroyed && b.isActiveAndEnabled && !b.enableCalled) Enable(b);
            SceneManager.RaiseLoaded(new Scene(name));
            op?.Complete();
        }

        static IEnumerable<Behaviour> Ordered(List<Behaviour> list) =>
            list.OrderBy(b => ExecutionOrder.TryGetValue(b.GetType(), out int o) ? o : 0).ThenBy(b => b.id).ToList();

        static void Awake(Behaviour b) { b.awoken = true; Messages.Send(b, "Awake"); }
        static void Enable(Behaviour b) { b.enableCalled = true; Messages.Send(b, "OnEnable"); }
        static void Disable(Behaviour b) { b.enableCalled = false; Messages.Send(b, "OnDisable"); }

        internal static void Register(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Rigidbody r) Physics.bodies.Add(r);
            if (c is Camera cam) Camera.all.Add(cam);
        }

        internal static void ComponentAdded(Component c)
        {
            Register(c);
            if (!(c is Behaviour b)) return;
            if (building || !c.gameObject.activeInHierarchy) return;
            Awake(b);
            if (b.isActiveAndEnabled && !b.enableCalled) Enable(b);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || b.owner == null || !b.owner.activeInHierarchy) return;
            if (b.enabled) { if (!b.awoken) Awake(b); if (!b.enableCalled) Enable(b); }
            else if (b.enableCalled) Disable(b);
        }

        static IEnumerable<GameObject> Subtree(GameObject go, bool onlyActiveSelf)
        {
            yield return go;
            foreach (var c in go.transform.children.ToArray())
                if (!onlyActiveSelf || c.gameObject.activeSelf)
                    foreach (var g in Subtree(c.gameObject, onlyActiveSelf)) yield return g;
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (building) return;
            var list = Subtree(go, true).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            if (active)
            {
                foreach (var b in list) if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) Awake(b);
                foreach (var b in list) if (!b.destroyed && b.isActiveAndEnabled && !b.enableCalled) Enable(b);
            }
            else
                foreach (var b in list)
                {
                    if (b.enableCalled) Disable(b);
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go, false).ToList();
                foreach (var b in all.SelectMany(g => g.components.OfType<Behaviour>()).ToList()) EndBehaviour(b);
                foreach (var g in all) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; }
                Transform t = go.transform;
                if (t.parentT != null) t.parentT.children.Remove(t);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b) EndBehaviour(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void EndBehaviour(Behaviour b)
        {
            if (b.destroyed) return;
            if (b.enableCalled) Disable(b);
            if (b.awoken) Messages.Send(b, "OnDestroy");
            if (b is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            b.destroyed = true;
            behaviours.Remove(b);
        }

        internal static IEnumerable<GameObject> SceneRoots() => roots.Where(r => !r.destroyed).ToList();
        internal static IEnumerable<GameObject> AllObjects(bool includeInactive) =>
            SceneRoots().SelectMany(r => Subtree(r, !includeInactive)).Where(g => includeInactive || g.activeInHierarchy);
        internal static IEnumerable<Component> AllComponents(bool includeInactive) =>
            AllObjects(includeInactive).SelectMany(g => g.components.Where(c => !c.destroyed)).ToList();

        // ---- input the host sets ----
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysReleased = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3], buttonsPressed = new bool[3], buttonsReleased = new bool[3];
        internal static Vector3 mouse, mouseDelta, lastMouse;
        internal static float scroll, scrollNext;
        public static void SetMouse(Vector3 position) { mouse = position; }
        public static void SetScroll(float dy) { scrollNext += dy; }
        public static void SetMouseButton(int button, bool down)
        {
            if (down && !buttons[button]) buttonsPressed[button] = true;
            if (!down && buttons[button]) buttonsReleased[button] = true;
            buttons[button] = down;
        }
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && keysHeld.Add(key)) keysPressed.Add(key);
            if (!down && keysHeld.Remove(key)) keysReleased.Add(key);
        }
        internal static bool Key(KeyCode k) => keysHeld.Contains(k) || keysDown.Contains(k);
        internal static bool KeyDown(KeyCode k) => keysDown.Contains(k);
        internal static bool KeyUp(KeyCode k) => keysUp.Contains(k);
        internal static bool Button(int b) => buttons[b] || buttonsDown[b];
        internal static bool ButtonDown(int b) => buttonsDown[b];
        internal static bool ButtonUp(int b) => buttonsUp[b];
        internal static bool AnyKeyDown => keysDown.Count > 0 || buttonsDown.Any(x => x);

        static void LatchInput()
        {
            keysDown.Clear(); keysDown.UnionWith(keysPressed); keysPressed.Clear();
            keysUp.Clear(); keysUp.UnionWith(keysReleased); keysReleased.Clear();
            for (int i = 0; i < 3; i++)
            {
                buttonsDown[i] = buttonsPressed[i]; buttonsPressed[i] = false;
                buttonsUp[i] = buttonsReleased[i]; buttonsReleased[i] = false;
            }
            mouseDelta = mouse - lastMouse; lastMouse = mouse;
            scroll = scrollNext; scrollNext = 0;
        }

        // ---- the frame ----
        /// <summary>Runs one frame of 1/50 s.</summary>
        public static void Frame()
        {
            LatchInput();
            Time.Advance(FrameTime);
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                foreach (var b in Ordered(behaviours.Where(b => b.isActiveAndEnabled && b.started).ToList())) if (b.isActiveAndEnabled) Messages.Send(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                StepCoroutines(Coroutine.Phase.Fixed);
                Time.inFixedTimeStep = false;
            }
            // Start runs after this frame's fixed steps, so a newly enabled behaviour gets no
            // FixedUpdate in the frame its Start runs, unlike Unity, where Start comes before the
            // first FixedUpdate.
            foreach (var b in Ordered(behaviours.Where(b => b.isActiveAndEnabled && !b.started).ToList()))
                if (b.isActiveAndEnabled && !b.started) { b.started = true; Messages.Send(b, "Start"); }
            foreach (var b in Ordered(behaviours.Where(b => b.isActiveAndEnabled && b.started).ToList())) if (b.isActiveAndEnabled) Messages.Send(b, "Update");
            RunTimers();
            StepCoroutines(Coroutine.Phase.Update);
            foreach (var a in behaviours.OfType<Animator>().Where(a => a.isActiveAndEnabled).ToList()) a.Tick();
            foreach (var b in Ordered(behaviours.Where(b => b.isActiveAndEnabled && b.started).ToList())) if (b.isActiveAndEnabled) Messages.Send(b, "LateUpdate");
            StepCoroutines(Coroutine.Phase.EndOfFrame);
            FrameEnded?.Invoke();
            // Queued destroys are carried out only after the end-of-frame coroutines and
            // FrameEnded, unlike Unity, which destroys objects after the Update loop and before
            // rendering, ahead of any WaitForEndOfFrame code.
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            ProcessLoad();
        }

        /// <summary>Runs frames for the given seconds of game time (timeScale applies; at timeScale 0, real seconds).</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds, realEnd = Time.realtimeSinceStartup + seconds;
            while (!quitRequested && (Time.timeScale > 0 ? Time.time < end - 1e-4f : Time.realtimeSinceStartup < realEnd - 1e-4f)) Frame();
        }

        static void RunTimers()
        {
            foreach (var t in timers.Where(t => !t.cancelled && Time.time >= t.at).ToList())
            {
                if (t.owner != null && !t.owner.isActiveAndEnabled && t.method != null) { t.cancelled = true; continue; }
                if (t.repeat > 0) t.at += t.repeat; else t.cancelled = true;
                t.action();
            }
            timers.RemoveAll(t => t.cancelled);
            foreach (var b in behaviours.OfType<MonoBehaviour>()) b.invokes.RemoveAll(t => t.cancelled);
        }

        static void StepCoroutines(Coroutine.Phase phase)
        {
            foreach (var mb in behaviours.OfType<MonoBehaviour>().Where(m => m.coroutines.Count > 0 && m.gameObject.activeInHierarchy).ToList())
                foreach (var co in mb.coroutines.ToList()) co.Step(phase);
        }
    }

    // Instantiate: a deep copy of the hierarchy and its components, with references inside the copy pointing into the copy.
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneObject();
            var map = new Dictionary<Object, Object>();
            bool wasAsset = Player.buildingAsset;
            Player.buildingAsset = true;
            GameObject copy;
            try { copy = CopyTree(src, map); }
            finally { Player.buildingAsset = wasAsset; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            foreach (var g in map.Values.OfType<GameObject>()) { g.isAsset = false; g.sceneName = Player.ActiveSceneName; }
            if (parent != null)
            {
                copy.transform.parentT = parent; parent.children.Add(copy.transform);
                copy.sceneName = parent.gameObject.sceneName;
                if (worldStays) { copy.transform.position = src.transform.position; copy.transform.rotation = src.transform.rotation; }
            }
            else Player.roots.Add(copy);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var c in map.Values.OfType<Component>().ToList()) Player.Register(c);
            if (copy.activeInHierarchy) Player.ActiveChanged(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; map[src.transform] = g.transform;
            CopyTransform(src.transform, g.transform);
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = g;
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            if (s is RectTransform rs && d is RectTransform rd)
            {
                rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot; rd.sizeDelta = rs.sizeDelta;
            }
        }

        static readonly Assembly stubs = typeof(Object).Assembly;

        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            for (Type t = s.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && t.Assembly != stubs) continue;
                    bool serialized = t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(s);
                    if (t.Assembly != stubs && v != null && !Serializable(f.FieldType)) continue;
                    f.SetValue(d, Remap(v, map));
                }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) ||
            (t.IsArray && Serializable(t.GetElementType())) ||
            (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])) ||
            t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;   // .NET's own [Serializable] (Dictionary...) is not Unity's

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is UnityEngine.Events.UnityEventBase e) return e.CopyFor(map);
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) copy.Add(Remap(x, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain [Serializable] class, is shared
            // by the original and the copy here, unlike Unity, which serializes it into a separate
            // instance for the copy.
            return v;
        }
    }
}
