// Stand-in for the Unity engine (UnityEngine), the game's host, which is not rebuilt here: objects, components,
// the Unity messages, coroutines, Invoke and the frame loop, plus the host's part (the static class Host) that
// builds scenes, runs frames and delivers taps, keys and triggers the way the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o == null); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// The delay t is ignored: the object ends when the current frame finishes, unlike Unity,
        /// which waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            if (obj is GameObject go) Host.destroyQueue.Add(go);
            else if (obj is Component c) Host.destroyQueue.Add(c);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Host.objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.objects.Add(this);
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            foreach (Type type in types) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = transform.Hierarchy().Where(t => t.gameObject.activeInHierarchy).ToList();
            active = value;
            if (value)
            {
                foreach (Transform t in transform.Hierarchy())
                    if (t.gameObject.activeInHierarchy && !before.Contains(t)) t.gameObject.Activated();
            }
            else
            {
                foreach (Transform t in before) t.gameObject.Deactivated();
            }
        }

        internal void Activated()
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb) mb.Wake();
        }

        internal void Deactivated()
        {
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabled && mb.awoken) Host.Message(mb, "OnDisable");
                    Host.StopCoroutines(mb, null);
                }
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serialized(c);
            components.Add(c);
            c.Added();
            if (c is MonoBehaviour mb && !Host.loading && activeInHierarchy) mb.Wake();
            return c;
        }

        // As the editor's serialisation leaves them: public arrays, lists and strings are empty, never null.
        static void Serialized(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                // Only public fields are filled here, unlike Unity, whose serialisation also fills
                // non-public fields marked with SerializeField.
                if (f.IsInitOnly || f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        public T GetComponent<T>() { return transform.GetComponent<T>(); }
        public T[] GetComponents<T>() { return transform.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        /// <summary>Calls the method on every script of the object, as an animation event does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb) received |= Host.Message(mb, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Only an exact name is matched here, unlike Unity, whose GameObject.Find also accepts
            // a path with '/' through the hierarchy.
            return Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal virtual void Added() { }

        public T GetComponent<T>()
        {
            foreach (Component c in gameObject.components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.Hierarchy()
                .Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInParent skips
            // inactive objects by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public virtual bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged(value);
            }
        }
        internal virtual void EnabledChanged(bool value) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Message(this, "Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled)
            {
                Host.Message(this, "OnEnable");
                if (!started) Host.pendingStarts.Add(this);
            }
        }

        internal override void EnabledChanged(bool value)
        {
            if (!awoken || !gameObject.activeInHierarchy) return;
            if (value) Wake();
            else Host.Message(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation(this, methodName, time, -1f)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation(this, methodName, time, repeatRate));
        }

        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        Func<bool> ready = () => true;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready() { return ready(); }

        // Runs the routine up to its next yield and works out when it may go on.
        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0) { done = true; return; }
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                // Any yield not handled below, WaitForEndOfFrame and null included, resumes on a
                // later frame, unlike Unity, where WaitForEndOfFrame resumes at the end of the
                // same frame.
                int frame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    double until = Host.time + w.seconds - 1e-6;
                    ready = () => Host.time >= until;
                }
                else if (y is WaitForSecondsRealtime r)
                {
                    double until = Host.unscaledTime + r.seconds - 1e-6;
                    ready = () => Host.unscaledTime >= until;
                }
                else if (y is WaitUntil u) ready = () => Time.frameCount > frame && u.predicate();
                else if (y is WaitWhile wh) ready = () => Time.frameCount > frame && !wh.predicate();
                else if (y is Coroutine other) ready = () => other.done;
                else ready = () => Time.frameCount > frame;
                return;
            }
        }
    }

    /// <summary>The host's part: what the engine and the player do around the game's scripts.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        internal static double time, unscaledTime;
        internal static KeyCode? keyUp;
        internal static int mainThread;
        static readonly System.Collections.Concurrent.ConcurrentQueue<Action> mainThreadWork = new System.Collections.Concurrent.ConcurrentQueue<Action>();

        /// <summary>Engine calls from another thread throw, as Unity's main-thread-only APIs do.</summary>
        internal static void CheckMainThread(string api)
        {
            if (mainThread != 0 && System.Threading.Thread.CurrentThread.ManagedThreadId != mainThread)
                throw new InvalidOperationException(api + " can only be called from the main thread.");
        }

        /// <summary>Runs the action on the main thread at the start of the next frame (for the SDK stand-ins).</summary>
        internal static void RunOnMainThread(Action action) { mainThreadWork.Enqueue(action); }

        /// <summary>Real time one frame lasts.</summary>
        public static float FrameTime = 0.02f;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> Logs = new List<string>();
        public static bool Quitted;
        /// <summary>Builds the scene that SceneManager.LoadScene asks for (its build index).</summary>
        public static Action<int> SceneLoader;
        /// <summary>Raised by Reset, so the stand-ins of the SDKs can clear what they keep.</summary>
        public static event Action OnReset;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal double due;
            internal readonly float rate;
            internal Invocation(MonoBehaviour owner, string method, float delay, float rate)
            {
                this.owner = owner;
                this.method = method;
                due = time + delay - 1e-6;
                this.rate = rate;
            }
        }

        /// <summary>Ends every object and clears what the engine keeps, as a fresh start of the app.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loading = false;
            time = unscaledTime = 0;
            keyUp = null;
            mainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            mainThreadWork.Clear();
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.systemLanguage = SystemLanguage.English;
            Application.targetFrameRate = -1;
            OpenedUrls.Clear();
            Logs.Clear();
            Quitted = false;
            SceneLoader = null;
            PlayerPrefs.Clear();
            OnReset?.Invoke();
        }

        /// <summary>Builds a scene: Awake and OnEnable wait until build returns, then Start runs, as when a scene loads.</summary>
        public static void Load(Action build)
        {
            int first = objects.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
                if (go.activeInHierarchy) go.Activated();
            RunStarts();
        }

        /// <summary>Runs n frames.</summary>
        public static void Frame(int n = 1)
        {
            for (int i = 0; i < n; i++) OneFrame();
        }

        /// <summary>Runs frames until the given real seconds have passed.</summary>
        public static void Advance(float seconds)
        {
            double until = unscaledTime + seconds - 1e-6;
            while (unscaledTime < until) OneFrame();
        }

        /// <summary>A press and release on the object, when it can receive mouse events (active, enabled Collider2D).</summary>
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || !go.GetComponents<Collider2D>().Any(c => c.enabled)) return false;
            Broadcast(go, "OnMouseDown");
            if (go.activeInHierarchy) Broadcast(go, "OnMouseUp");
            return true;
        }

        /// <summary>Releases a key: Input.GetKeyUp is true for it during the next frame, which this runs.</summary>
        public static void KeyUp(KeyCode key)
        {
            keyUp = key;
            try { OneFrame(); }
            finally { keyUp = null; }
        }

        /// <summary>Delivers OnTriggerEnter2D to the object's scripts.</summary>
        public static void Trigger(GameObject go, Collider2D other)
        {
            if (go.activeInHierarchy) Broadcast(go, "OnTriggerEnter2D", other);
        }

        /// <summary>Tells every script that the app was paused or resumed.</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToList()) Broadcast(go, "OnApplicationPause", paused);
        }

        /// <summary>Tells every script that the app quits.</summary>
        public static void Quit()
        {
            foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToList()) Broadcast(go, "OnApplicationQuit");
        }

        static void Broadcast(GameObject go, string message, object arg = null)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Message(mb, message, arg);
        }

        /// <summary>
        /// A frame here runs queued work, Start, due Invokes, coroutines and pending destruction,
        /// but sends no Update, LateUpdate or FixedUpdate, unlike Unity, which calls these on
        /// enabled scripts.
        /// </summary>
        static void OneFrame()
        {
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt;
            time += dt;
            unscaledTime += FrameTime;
            Time.frameCount++;
            while (mainThreadWork.TryDequeue(out Action work)) work();
            RunStarts();
            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || time < inv.due) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.due += Math.Max(inv.rate, 1e-4);
                Invoke(inv.owner, inv.method);
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.Ready()) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in destroyQueue.ToList()) End(o);
            destroyQueue.Clear();
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour mb = pendingStarts[0];
                pendingStarts.RemoveAt(0);
                if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Message(mb, "Start");
            }
        }

        static void End(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform.Hierarchy().ToList())
                {
                    if (t.gameObject.activeInHierarchy) t.gameObject.Deactivated();
                    foreach (Component c in t.gameObject.components.ToList())
                        if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.SetParent(null);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnDisable");
                    Message(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            coroutines.RemoveAll(co => co.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static void LoadScene(int index)
        {
            // The old scene ends at once and the new one is built during this call, unlike Unity,
            // where SceneManager.LoadScene finishes on the next frame.
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) End(go);
            SceneLoader?.Invoke(index);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && (which == null || which(c)))) c.done = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            methods[(type, name, args)] = found;
            return found;
        }

        /// <summary>Calls a Unity message (or an animation event) on a script, if it defines it; true when it did.</summary>
        internal static bool Message(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1) ;
            object[] args = new[] { arg };
            if (m == null || (arg == null && m.GetParameters()[0].ParameterType.IsValueType))
            {
                m = FindMethod(mb.GetType(), name, 0);
                args = null;
            }
            if (m == null) return false;
            object result;
            // An exception from a script passes out to the caller and stops the rest of the frame
            // or load, unlike Unity, which logs it and goes on with other scripts.
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
            return true;
        }

        static void Invoke(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) { Debug.Log("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
