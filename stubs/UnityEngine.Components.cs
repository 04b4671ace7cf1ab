// Stand-in for the Unity engine's components (UnityEngine): transforms, renderers, colliders, animators, audio,
// particles, cameras and UI text. They keep what the scripts set so it can be read back; nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 s = parentT.lossyScale, d = value - parentT.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive)
                foreach (Transform t in Hierarchy())
                {
                    if (isActive) t.gameObject.Activated(); else t.gameObject.Deactivated();
                }
        }

        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Translate(Vector3 translation) { localPosition += translation; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0);
        }

        /// <summary>This transform and every one below it, depth first.</summary>
        internal IEnumerable<Transform> Hierarchy()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform t in c.Hierarchy()) yield return t;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Bounds bounds;
        /// <summary>Whether the main camera sees it.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (cam == null || !enabled || !gameObject.activeInHierarchy) return false;
                Vector3 v = cam.WorldToViewportPoint(transform.position);
                return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public SpriteMaskInteraction maskInteraction;
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float startWidth, endWidth, widthMultiplier = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public Gradient colorGradient = new Gradient();
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class PolygonCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f, angularVelocity, mass = 1f, drag;
        public bool isKinematic, simulated = true;
        public RigidbodyType2D bodyType;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        public void MovePosition(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
        public void AddForce(Vector2 force) { velocity += force / mass; }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>The state that Play asked for last (host side).</summary>
        public string LastPlayed;
        public int RebindCount;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetBool(int id, bool value) { parameters[NameOf(id)] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetInteger(int id, int value) { parameters[NameOf(id)] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetTrigger(int id) { triggers.Add(NameOf(id)); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        /// <summary>Whether a trigger was set and not reset (host side).</summary>
        public bool IsTriggered(string name) { return triggers.Contains(name); }
        static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        public static int StringToHash(string name)
        {
            int id = name.GetHashCode();
            hashes[id] = name;
            return id;
        }
        static string NameOf(int id) { return hashes.TryGetValue(id, out string n) ? n : id.ToString(); }

        /// <summary>How long a state lasts, in seconds at speed 1 (the stand-in has no clips).</summary>
        public float StateLength = 1f;
        float playedFrom;
        double playedAt;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            LastPlayed = stateName;
            playedFrom = normalizedTime;
            playedAt = Now;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { Play(NameOf(stateNameHash), layer, normalizedTime); }

        double Now { get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Host.unscaledTime : Host.time; } }

        public void Rebind()
        {
            parameters.Clear();
            triggers.Clear();
            RebindCount++;
        }

        /// <summary>The state last played, and how far it has run since (in whole plays of StateLength).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo(LastPlayed, playedFrom + (float)((Now - playedAt) * speed / StateLength));
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        readonly float time;
        internal AnimatorStateInfo(string state, float time) { this.state = state; this.time = time; }
        public bool IsName(string name) { return state == name; }
        public float normalizedTime { get { return time; } }
    }

    public class RuntimeAnimatorController : Object { }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake;
        public bool isPlaying { get; private set; }
        /// <summary>How many times it was played (host side).</summary>
        public int playCount;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { oneShots.Add(c); playCount++; }
    }

    public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000f; }
    public class AudioReverbFilter : Behaviour { public AudioReverbPreset reverbPreset; }
    public enum AudioReverbPreset { Off, Generic, Underwater }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public bool isPlaying { get; private set; }
        /// <summary>Every Emit call's count, in order (host side).</summary>
        public readonly List<int> emitted = new List<int>();

        public void Emit(int count) { particleCount += count; emitted.Add(count); }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        public void Clear(bool withChildren) { particleCount = 0; }

        EmissionModule emissionModule = new EmissionModule();
        ShapeModule shapeModule = new ShapeModule();
        MainModule mainModule = new MainModule();
        public EmissionModule emission { get { return emissionModule; } }
        public ShapeModule shape { get { return shapeModule; } }
        public MainModule main { get { return mainModule; } }

        public class EmissionModule
        {
            public bool enabled = true;
            public MinMaxCurve rateOverTime;
        }

        public class ShapeModule
        {
            public bool enabled = true;
            public float radius = 1f, angle, arc = 360f;
            public ParticleSystemShapeMultiModeValue arcMode;
            public Vector3 position, rotation, scale = Vector3.one;
        }

        public class MainModule
        {
            public MinMaxCurve startSize, startSpeed, startLifetime;
            public MinMaxGradient startColor;
            public float simulationSpeed = 1f;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public enum ParticleSystemShapeMultiModeValue { Random, Loop, PingPong, BurstSpread }

    public class ParticleSystemRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f, fieldOfView = 60f;
        public bool orthographic = true;
        public Color backgroundColor;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect = 16f / 9f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3((p.x - c.x + w) / (2 * w), (p.y - c.y + h) / (2 * h), p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3(c.x + v.x * 2 * w - w, c.y + v.y * 2 * h - h, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>Pixels read from the screen (host side: the area last read).</summary>
        public Rect readArea;
        public bool applied;
        public void ReadPixels(Rect source, int destX, int destY) { readArea = source; }
        public void Apply() { applied = true; }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public enum TextureFormat { ARGB32, RGB24, RGBA32 }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class TextAsset : Object
    {
        public string text;
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        public Color Evaluate(float t) { return colorKeys.Length > 0 ? colorKeys[0].color : Color.white; }
    }

    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize;
    }

    public class Image : Graphic { public Sprite sprite; }

    public class InputField : Behaviour
    {
        string value = "";
        public int characterLimit;
        public bool interactable = true;
        public readonly OnChangeEvent onValueChanged = new OnChangeEvent();
        public readonly SubmitEvent onEndEdit = new SubmitEvent();

        /// <summary>The field's text; setting it raises onValueChanged as typing does.</summary>
        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value) return;
                this.value = value ?? "";
                onValueChanged.Invoke(this.value);
            }
        }

        public class OnChangeEvent : UnityEngine.Events.UnityEvent<string> { }
        public class SubmitEvent : UnityEngine.Events.UnityEvent<string> { }
    }

    public class Button : Behaviour
    {
        public readonly UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToList()) a(arg); }
    }
}
