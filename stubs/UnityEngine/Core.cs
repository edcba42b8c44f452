// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform, messages, coroutines and Invoke. The frame loop that drives them is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Mimics Unity's object layer on plain C# objects. Each Object takes an id from a static
    /// counter, and it compares equal to null once it is flagged destroyed. Each GameObject keeps
    /// its transform at index 0 of a component list and registers as a root with Player, and
    /// Component members forward to their owner. Messages and Invoke find methods by name through a
    /// reflection cache. Coroutines advance a stack of nested enumerators when Player steps them in
    /// a frame phase. Destruction, delayed calls and activation changes are handed to Player's
    /// queues and timers.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    /// <summary>
    /// Only two of Unity's flags exist here. Unity also defines separate flags such as
    /// HideInHierarchy, HideInInspector and DontSave, which combine into HideAndDontSave.
    /// </summary>
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId = 1;
        internal int id = nextId++;
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => id;
        /// <summary>
        /// Uses the short type name, so a GameObject prints as "Cube (GameObject)", where Unity
        /// prints the namespace-qualified name, "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        internal virtual Object CloneObject() { var o = (Object)MemberwiseClone(); o.id = nextId++; return o; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, position, rotation);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t <= 0) Player.destroyQueue.Add(obj);
            else Player.timers.Add(new Player.Timer { at = Time.time + t, action = () => { if (obj != null) Player.destroyQueue.Add(obj); } });
        }
        public static void DestroyImmediate(Object obj) => Player.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.sceneName = Player.DontDestroyScene;
        }
        public static T FindObjectOfType<T>() where T : class => Player.AllComponents(false).OfType<T>().FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : class => Player.AllComponents(includeInactive).OfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => Player.AllComponents(false).FirstOrDefault(c => type.IsInstanceOfType(c));
        public static T[] FindObjectsOfType<T>() where T : class => Player.AllComponents(false).OfType<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : class => Player.AllComponents(includeInactive).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal string sceneName;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Player.buildingAsset;
            sceneName = Player.ActiveSceneName;
            tr = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            tr.owner = this;
            components.Add(tr);
            if (!isAsset) Player.roots.Add(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in its
        /// tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity only accepts layers 0 to 31 and reports an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(sceneName);
        /// <summary>
        /// A tag that is not defined just gives false here, while Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        internal void ReplaceTransform(RectTransform rt)
        {
            rt.owner = this;
            rt.CopyFrom(tr);
            components[0] = rt;
            tr = rt;
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (was != now) Player.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return tr;
            }
            foreach (var req in type.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>())
                foreach (Type r in req.types)
                    if (r != null && GetComponent(r) == null && !r.IsAbstract && !r.IsInterface) AddComponent(r);
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Player.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T c) { c = GetComponent<T>(); return c != null; }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Descend(tr, includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public Component GetComponentInChildren(Type t, bool includeInactive = false) => Descend(tr, includeInactive).Select(g => g.GetComponent(t)).FirstOrDefault(c => c != null);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => Descend(tr, includeInactive).SelectMany(g => g.components.Where(c => !c.destroyed && t.IsInstanceOfType(c))).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = tr; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || isAsset) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parent) { var c = t.gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }

        static IEnumerable<GameObject> Descend(Transform t, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) yield break;
            if (!includeInactive && !t.gameObject.activeSelf) yield break;
            yield return t.gameObject;
            foreach (Transform c in t.children.ToArray())
                foreach (var g in Descend(c, includeInactive)) yield return g;
        }

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed && Messages.Call(mb, method, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and no error is ever logged. Unity, under
            // RequireReceiver, logs a missing-receiver error when no object up the parent chain
            // handles the message.
            for (Transform t = tr; t != null; t = t.parent) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
        public void SendMessageUpwards(string method, SendMessageOptions options) => SendMessageUpwards(method, null, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and no error is ever logged. Unity, under
            // RequireReceiver, logs a missing-receiver error when nothing in the hierarchy handles
            // the message.
            foreach (var g in Descend(tr, false)) g.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var r in Player.SceneRoots().Where(r => r.name == parts[0] && r.activeInHierarchy))
                {
                    var t = r.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Player.AllObjects(false).FirstOrDefault(g => g.name == name);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Player.AllObjects(false).FirstOrDefault(g => g.tag == tag);
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Player.AllObjects(false).Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public Component GetComponent(string type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public bool TryGetComponent<T>(out T c) => owner.TryGetComponent(out c);
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t, bool includeInactive = false) => owner.GetComponentInChildren(t, includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => owner.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => owner.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);
        public Component GetComponentInParent(Type t) => owner.GetComponentInParent(t);
        public void SendMessage(string method) => owner.SendMessage(method);
        public void SendMessage(string method, object value) => owner.SendMessage(method, value);
        public void SendMessage(string method, SendMessageOptions o) => owner.SendMessage(method, o);
        public void SendMessage(string method, object value, SendMessageOptions o) => owner.SendMessage(method, value, o);
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => owner.SendMessageUpwards(method, value, o);
        public void SendMessageUpwards(string method, SendMessageOptions o) => owner.SendMessageUpwards(method, null, o);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => owner.BroadcastMessage(method, value, o);
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool awoken, started, enableCalled;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Player.EnabledChanged(this);
            }
        }
        internal void SetEnabledSilently(bool v) { enabledFlag = v; }
        public bool isActiveAndEnabled => enabledFlag && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<Player.Timer> invokes = new List<Player.Timer>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step(Coroutine.Phase.Start);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var co = StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
            if (co != null) co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.root == routine).ToArray()) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.methodName == methodName).ToArray()) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var timer = new Player.Timer { at = Time.time + time, repeat = repeatRate, method = methodName, owner = this };
            timer.action = () =>
            {
                if (this == null) return;
                Messages.Call(this, methodName, null);
            };
            invokes.Add(timer);
            Player.timers.Add(timer);
        }
        public void CancelInvoke() { foreach (var t in invokes) t.cancelled = true; invokes.Clear(); }
        public void CancelInvoke(string methodName)
        {
            foreach (var t in invokes.Where(t => t.method == methodName)) t.cancelled = true;
            invokes.RemoveAll(t => t.method == methodName);
        }
        public bool IsInvoking(string methodName) => invokes.Any(t => t.method == methodName && !t.cancelled);
        public bool IsInvoking() => invokes.Any(t => !t.cancelled);
        public static void print(object message) => Debug.Log(message);
    }

    // Finds and calls Unity messages by name, at any access level, as Unity does.
    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        public static MethodInfo Find(Type type, string name, int args)
        {
            if (cache.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return cache[(type, name, args)] = m;
        }
        // Calls the method with the value (or with no argument when it takes none); false if there is none.
        public static bool Call(MonoBehaviour mb, string name, object value)
        {
            var m = Find(mb.GetType(), name, 1);
            object[] args = new[] { value };
            if (m == null || (value == null && m.GetParameters()[0].ParameterType.IsValueType)) { m = Find(mb.GetType(), name, 0); args = null; }
            if (m == null) return false;
            Invoke(mb, m, args);
            return true;
        }
        public static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }
        public static void Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour mb)) return;
            var m = Find(mb.GetType(), name, args.Length);
            if (m != null) Invoke(mb, m, args.Length == 0 ? null : args);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Start, Update, Fixed, EndOfFrame }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float until;
        int stepFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        bool Ready(Phase phase)
        {
            switch (waiting)
            {
                case null: return phase == Phase.Update || phase == Phase.Start;
                case WaitForSeconds w: return phase == Phase.Update && Time.time >= until;
                case WaitForEndOfFrame w: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate w: return phase == Phase.Fixed;
                case Coroutine c: return phase == Phase.Update && c.done;
                case AsyncOperation a: return phase == Phase.Update && a.isDone;
                default: return phase == Phase.Update;
            }
        }

        internal void Step(Phase phase)
        {
            if (done || !Ready(phase)) return;
            // As in Unity, a coroutine that ran this frame resumes from `yield return null` in the next one.
            if (phase == Phase.Update && stepFrame == Time.frameCount) return;
            if (phase != Phase.Start && owner == null) { Stop(); return; }
            stepFrame = Time.frameCount;
            waiting = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = y;
                if (y is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        float end = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (end < 0) end = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < end) return true;
                end = -1;
                return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> p) { this.p = p; } public override bool keepWaiting => !p(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> p) { this.p = p; } public override bool keepWaiting => p(); }

    public class AsyncOperation : YieldInstruction
    {
        internal bool doneFlag;
        public virtual bool isDone => doneFlag;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { doneFlag = true; progress = 1; completed?.Invoke(this); }
    }
}
