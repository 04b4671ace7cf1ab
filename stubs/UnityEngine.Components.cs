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
            // The world position adds the parent's position and scale but ignores the parent's
            // rotation, unlike Unity, where a rotated parent also turns the child's offset.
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

        /// <summary>
        /// This adds straight to localPosition, ignoring the object's own rotation, unlike Unity,
        /// whose Translate moves along the object's local axes by default.
        /// </summary>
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
        /// <summary>
        /// Here material and sharedMaterial are separate fields with no link between them, unlike
        /// Unity, where reading material makes the renderer's own copy of sharedMaterial.
        /// </summary>
        public Material material = new Material();
        public Material sharedMaterial;
        public int sortingOrder;
        /// <summary>Whether the main camera sees it.</summary>
        public bool isVisible
        {
            get
            {
                // Only the main camera and the transform's position are checked here, unlike
                // Unity, where a renderer counts as visible when any camera sees its bounds.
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
    }

    public class LineRenderer : Renderer
    {
        public Gradient colorGradient = new Gradient();
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// The position changes at once here, unlike Unity, which moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        /// <summary>The state that Play asked for last (host side).</summary>
        public string LastPlayed;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetBool(int id, bool value) { parameters[NameOf(id)] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetInteger(int id, int value) { parameters[NameOf(id)] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// A trigger stays set until Rebind here, unlike Unity, where a transition that uses the
        /// trigger clears it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetTrigger(int id) { triggers.Add(NameOf(id)); }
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
        }

        /// <summary>A disabled Animator does not advance: it keeps the time reached and runs on from it when enabled.</summary>
        internal override void EnabledChanged(bool value)
        {
            if (!value) playedFrom += (float)((Now - playedAt) * speed / StateLength);
            playedAt = Now;
        }

        /// <summary>The state last played, and how far it has run since while enabled (in whole plays of StateLength).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo(LastPlayed, playedFrom + (enabled ? (float)((Now - playedAt) * speed / StateLength) : 0f));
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

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>The clips played once over the current one (host side).</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { oneShots.Add(c); }
    }

    public class AudioLowPassFilter : Behaviour { }
    public class AudioReverbFilter : Behaviour { }

    public class ParticleSystem : Component
    {
        readonly List<double> emittedAt = new List<double>();
        /// <summary>The particles emitted in the last 5 seconds (Unity's default start lifetime).</summary>
        public int particleCount { get { return emittedAt.Count(t => Host.time < t + 5); } }
        /// <summary>Every Emit call's count, in order (host side).</summary>
        public readonly List<int> emitted = new List<int>();

        public void Emit(int count) { emittedAt.AddRange(Enumerable.Repeat(Host.time, count)); emitted.Add(count); }
        public void Clear() { emittedAt.Clear(); }

        readonly EmissionModule emissionModule = new EmissionModule();
        readonly ShapeModule shapeModule = new ShapeModule();
        public EmissionModule emission { get { return emissionModule; } }
        public ShapeModule shape { get { return shapeModule; } }

        public class EmissionModule { public MinMaxCurve rateOverTime; }
        public class ShapeModule { public ParticleSystemShapeMultiModeValue arcMode; }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }

    public enum ParticleSystemShapeMultiModeValue { Random, BurstSpread }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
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
            // Every camera is treated as orthographic and unrotated here, unlike Unity, which also
            // handles perspective cameras and the camera's rotation.
            return new Vector3((p.x - c.x + w) / (2 * w), (p.y - c.y + h) / (2 * h), p.z - c.z);
        }
    }

    public class Material : Object { }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>Whether pixels were read into it and applied (host side).</summary>
        public bool applied;
        /// <summary>
        /// Nothing is copied in this stub, unlike Unity, which reads the screen's pixels into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { applied = true; }
    }

    public enum TextureFormat { RGB24 }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class Gradient { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class InputField : Behaviour
    {
        string value = "";
        public bool interactable = true;
        public readonly OnChangeEvent onValueChanged = new OnChangeEvent();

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

        public class OnChangeEvent
        {
            readonly List<Action<string>> listeners = new List<Action<string>>();
            public void AddListener(Action<string> call) { listeners.Add(call); }
            public void Invoke(string arg) { foreach (Action<string> a in listeners.ToList()) a(arg); }
        }
    }
}
