// Stand-ins for Unity's scene components: Camera (a plain pinhole camera), Physics (box raycasts, rigidbodies that move
// by velocity and forces, trigger/collision messages on box overlap), Animator (states with a one-second normalizedTime
// and events the host registers), AudioSource (marks itself playing for the clip's length), and renderers,
// materials, textures, sprites and particle systems that hold their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public float depth;
        public RenderTexture targetTexture;
        internal static readonly List<Camera> all = new List<Camera>();
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                return all.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }
        /// <summary>
        /// Always the screen size here, even with a targetTexture set; Unity then gives the
        /// texture's size.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float Focal => Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic) return new Vector3(l.x / orthographicSize * Screen.height / 2f + Screen.width / 2f, l.y / orthographicSize * Screen.height / 2f + Screen.height / 2f, l.z);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3(l.x / z * Focal + Screen.width / 2f, l.y / z * Focal + Screen.height / 2f, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 l = orthographic
                ? new Vector3((s.x - Screen.width / 2f) / (Screen.height / 2f) * orthographicSize, (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, s.z)
                : new Vector3((s.x - Screen.width / 2f) / Focal * s.z, (s.y - Screen.height / 2f) / Focal * s.z, s.z);
            return transform.position + transform.rotation * l;
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        /// <summary>
        /// Does nothing here; Unity renders the camera's view.
        /// </summary>
        public void Render() { }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        // The box is the transform's position and scale, as the stand-in's physics has no meshes.
        public Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        public Vector3 ClosestPoint(Vector3 p) { var b = bounds; return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z)); }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Physics.Cast(this, ray, maxDistance, out hit);
    }
    /// <summary>
    /// size and center, like the radius and height below, are stored only: bounds, raycasts and
    /// overlap tests ignore them, where Unity shapes the collider by them.
    /// </summary>
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; }
    public class MeshCollider : Collider { public bool convex; }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// Moves the transform at once; Unity applies MovePosition and MoveRotation in the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += f / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// Only position moves: angularVelocity and the freeze-rotation flags are never applied,
        /// unlike Unity, where the body also turns.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (isKinematic) { velocity = Vector3.zero; return; }
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Math.Max(0, 1 - drag * dt);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            transform.position += v * dt;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();

        internal static bool Cast(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (!c.enabled || !c.gameObject.activeInHierarchy || !c.bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            // The normal is always -ray.direction here, not the normal of the face that was hit,
            // as Unity returns.
            hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Player.AllComponents(false).OfType<Collider>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Cast(c, ray, maxDistance, out var h)) hits.Add(h);
            // Sorted nearest first here; Unity's RaycastAll gives its hits in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray, maxDistance, layerMask).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);

        // Moves the rigidbodies, then sends the trigger and collision messages for boxes that began or stopped overlapping.
        internal static void Step(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            // A prefab's body is not in the scene: with no body in it, nothing moves or touches.
            if (!bodies.Any(b => b.gameObject.activeInHierarchy) && touching.Count == 0) return;
            // Bodies pass through each other here; overlaps only send messages, with none of
            // Unity's contact response.
            foreach (var b in bodies) if (b.gameObject.activeInHierarchy) b.Integrate(dt);
            var colliders = Player.AllComponents(false).OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Notify(p, "Enter");
            foreach (var p in now.Where(p => touching.Contains(p)).ToList()) Notify(p, "Stay");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1 != null && p.Item2 != null) Notify(p, "Exit");
            touching.Clear(); touching.UnionWith(now);
        }

        static void Notify((Collider a, Collider b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Send(p.a, p.b, trigger, phase);
            Send(p.b, p.a, trigger, phase);
        }
        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            var targets = new HashSet<GameObject> { self.gameObject };
            if (self.attachedRigidbody != null) targets.Add(self.attachedRigidbody.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
                    if (trigger) Messages.Send(mb, "OnTrigger" + phase, other);
                    else Messages.Send(mb, "OnCollision" + phase, new Collision { collider = other });
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Always 1 here, so normalizedTime counts seconds (times speed) since Play; in Unity
        /// length is the state's length in seconds and normalizedTime a fraction of it.
        /// </summary>
        public float length => 1f;
        public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name));
    }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, (string state, float time)> layers = new Dictionary<int, (string, float)>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly List<(string state, float time, string method)> events = new List<(string, float, string)>();

        /// <summary>Registers an animation event, as the art's clips would carry it (stand-in only).</summary>
        public void AddEvent(string state, float normalizedTime, string method) => events.Add((state, normalizedTime, method));

        public void Play(string state, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int l = layer < 0 ? 0 : layer;
            // The state switches at once, where Unity switches on its next update; events at the
            // start time fire now, e.g. Play at 0 fires an event registered at 0, as it lies after
            // -1 and at most 0.
            layers[l] = (state, float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime);
            FireEvents(l, state, -1, layers[l].time);
        }
        /// <summary>
        /// duration is ignored in both cross-fades: the state switches with no blend, where Unity
        /// cross-fades over it.
        /// </summary>
        public void CrossFade(string state, float duration, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(state, layer, normalizedTime);
        public void CrossFadeInFixedTime(string state, float duration, int layer = -1) => Play(state, layer);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            layers.TryGetValue(layer, out var s) ? new AnimatorStateInfo { state = s.state, normalizedTime = s.time } : new AnimatorStateInfo();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        /// <summary>
        /// No transitions run here: parameters are only stored, and a trigger stays set until
        /// ResetTrigger, while Unity clears it once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0;
        public void Rebind() { layers.Clear(); parameters.Clear(); }
        public void Update(float deltaTime) => Advance(deltaTime);

        internal void Tick() => Advance((updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed);

        void Advance(float dt)
        {
            foreach (int l in layers.Keys.ToList())
            {
                var (state, t) = layers[l];
                float nt = t + dt;
                layers[l] = (state, nt);
                FireEvents(l, state, t, nt);
            }
        }
        void FireEvents(int layer, string state, float from, float to)
        {
            foreach (var e in events.Where(e => e.state == state && e.time > from && e.time <= to).ToList())
                if (gameObject.activeInHierarchy) gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
        }
    }
    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples => (int)(length * frequency);
        /// <summary>
        /// Fixed at 44100 here, so a 2-second clip has 88200 samples.
        /// </summary>
        public int frequency => 44100;
        public AudioClip() : this("clip", 1f) { }
        /// <summary>A blank clip of the given length (the host's placeholder for sound art).</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause;
        float endsAt = -1;
        /// <summary>What was played, for the host and tests to read (stand-in only).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying => endsAt >= 0 && (loop || Time.unscaledTime < endsAt);
        /// <summary>
        /// Playback lasts clip length over pitch in unscaled time, so a 2-second clip at pitch 2
        /// plays for 1 second; time is never advanced, unlike Unity.
        /// </summary>
        public void Play() { if (clip == null) return; played.Add(clip); endsAt = Time.unscaledTime + clip.length / Math.Max(0.01f, Math.Abs(pitch)); }
        /// <summary>
        /// The delay is ignored: the clip starts at once.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) played.Add(c); }
        public void Stop() { endsAt = -1; }
        public void Pause() { endsAt = -1; }
        /// <summary>
        /// Restarts from the beginning here, since Pause keeps no position; Unity resumes where it
        /// paused.
        /// </summary>
        public void UnPause() => Play();
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader, never null, even for an unknown name; Unity returns null when
        /// no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; shader = source.shader; renderQueue = source.renderQueue; mainTexture = source.mainTexture; foreach (var p in source.props) props[p.Key] = p.Value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInt(string n, int i) => props[n] = i;
        public void SetTexture(string n, Texture t) => props[n] = t;
        /// <summary>
        /// True only for names set on this material; Unity checks the shader's properties.
        /// </summary>
        public bool HasProperty(string n) => props.ContainsKey(n);
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        internal override Object CloneObject() => new Material(this);
    }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        Material[] mats = new Material[] { new Material((Shader)null) };
        bool instanced;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        /// <summary>
        /// Enabled and active here; in Unity it means some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabledFlag && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        // As in Unity, reading .material makes the renderer's own copies.
        public Material material { get { Instance(); return mats[0]; } set { mats = new[] { value }; instanced = true; } }
        public Material[] materials { get { Instance(); return mats; } set { mats = value; instanced = true; } }
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material[] sharedMaterials { get => mats; set => mats = value; }
        void Instance()
        {
            if (instanced) return;
            mats = mats.Select(m => m == null ? null : new Material(m)).ToArray();
            instanced = true;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; public void BakeMesh(Mesh m) { } }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public float startWidth, endWidth, widthMultiplier = 1;
        public Color startColor, endColor;
        public bool useWorldSpace = true;
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        public void SetPositions(Vector3[] p) { points = (Vector3[])p.Clone(); }
        public int GetPositions(Vector3[] p) { Array.Copy(points, p, Math.Min(p.Length, points.Length)); return points.Length; }
    }
    public class TrailRenderer : Renderer { public void Clear() { } }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
    }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth = 24) { this.width = width; this.height = height; }
        public bool Create() => true;
        public void Release() { }
    }
    public class CustomRenderTexture : RenderTexture
    {
        public CustomRenderTexture(int width, int height) : base(width, height) { }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
        public Bounds bounds;
        public float pixelsPerUnit = 100;
        /// <summary>A blank sprite (the host's placeholder for image art).</summary>
        public Sprite(string name, float width = 100, float height = 100)
        {
            this.name = name;
            rect = new Rect(0, 0, width, height);
            bounds = new Bounds(Vector3.zero, new Vector3(width / pixelsPerUnit, height / pixelsPerUnit, 0));
        }
        /// <summary>
        /// pivot is ignored, so the bounds stay centred on the origin; Unity places them by the
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot) => new Sprite("sprite", rect.width, rect.height) { texture = tex };
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public int emitted { get; private set; }
        public bool isPlaying => playing;
        public bool isEmitting => playing;
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; }
        public void Pause(bool withChildren) { playing = false; }
        public void Clear() { }
        public void Emit(int count) { emitted += count; }
        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);
        internal bool emissionEnabled = true;
        internal float rate = 10;
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => new MinMaxCurve(ps.rate); set => ps.rate = value.constant; }
        }
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            /// <summary>
            /// loop lives only in this copy of the module, so setting it changes nothing on the
            /// system; Unity's modules write through to it.
            /// </summary>
            public bool loop { get; set; }
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
    }

    public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
