// Stand-in for the Unity engine core: UnityEngine (objects, components, call order, coroutines, player loop, math,
// prefs, devices), UnityEngine.Events, UnityEngine.SceneManagement and Physics2D. EngineLoop is the host's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using static UnityEngine.EngineLoop;

namespace UnityEngine.Events
{
public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);
[Serializable] public abstract class UnityEventBase
{
    internal List<Delegate> calls = new();
    public void RemoveAllListeners() => calls.Clear();
}
[Serializable] public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => calls.Add(call);
    public void RemoveListener(UnityAction call) => calls.RemoveAll(call.Equals);
    public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
}
[Serializable] public class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => calls.Add(call);
    public void RemoveListener(UnityAction<T0> call) => calls.RemoveAll(call.Equals);
    public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
}
}

namespace UnityEngine.SceneManagement
{
public struct Scene { public int buildIndex { get; internal set; } }
public static class SceneManager
{
    public static Action<int> SceneBuilder;
    static int active;
    public static Scene GetActiveScene() => new() { buildIndex = active };
    public static void LoadScene(int sceneBuildIndex) => pendingScene = sceneBuildIndex;
    public static void LoadSceneNow(int sceneBuildIndex)
    {
        Flush();
        foreach (var g in all.ToArray()) if (g.tr.p is null && !g.keep && !g.asset) Kill(g);
        active = sceneBuildIndex;
        suspend++; // building: no Awake/OnEnable yet
        try { SceneBuilder?.Invoke(sceneBuildIndex); } finally { suspend--; }
        foreach (var c in Live<Component>().Where(c => !c.awoken).OrderBy(c => Order(c.GetType())).ToList()) Sync(c);
        Flush();
    }
}
}

namespace UnityEngine
{
public class Object
{
    static int next;
    internal readonly int id = ++next;
    internal bool destroyed;
    public virtual string name { get; set; } = "";
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x && y ? ReferenceEquals(a, b) : x == y; }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => this == o as Object;
    public override int GetHashCode() => id;
    public static void Destroy(Object obj) { if (obj && !doomed.Contains(obj)) doomed.Add(obj); }
    /// <summary>
    /// Marks the root of whatever tree the object is in, so calling this on a child keeps its whole
    /// tree across loads. Unity applies DontDestroyOnLoad only to root objects and warns for
    /// others.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { var g = target as GameObject ?? (target as Component)?.gameObject; if (g) g.tr.root.gameObject.keep = true; }
    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
        all.Where(g => !g.IsAsset && (includeInactive || g.activeInHierarchy)).SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();
    public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, default);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, rotation);

    // Deep clone of the GameObject tree; references inside it are remapped to the clones.
    static T Clone<T>(T o, Transform parent, Vector3? pos, Quaternion rot) where T : Object
    {
        var m = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var g = o as GameObject ?? (o as Component)?.gameObject;
        if (g is null) { var s = (Object)New(o.GetType()); Copy(o, s, m, 0); s.name = o.name + "(Clone)"; return (T)s; }
        GameObject c;
        suspend++;
        try
        {
            c = Dup(g, parent, m);
            c.name += "(Clone)";
            foreach (var kv in m.Where(kv => kv.Key is Component && !(kv.Key is Transform)))
            {
                Copy(kv.Key, kv.Value, m, 0);
                if (kv.Key is Behaviour b) ((Behaviour)kv.Value).en = b.en;
            }
            if (pos != null) { c.tr.position = pos.Value; c.tr.rotation = rot; }
            else if (parent is null) c.tr.position = g.tr.position;
        }
        finally { suspend--; }
        Refresh(c);
        return (T)m[o];
    }
    static GameObject Dup(GameObject s, Transform parent, Dictionary<Object, Object> m)
    {
        var g = new GameObject(s.name) { layer = s.layer, self = s.self };
        RectTransform a = s.tr, b = g.tr;
        m[s] = g; m[a] = b;
        b.localPosition = a.localPosition; b.localRotation = a.localRotation; b.localScale = a.localScale; b.sizeDelta = a.sizeDelta;
        b.SetParent(parent, false);
        foreach (var k in s.comps.Where(k => !(k is Transform)))
        {
            var n = (Component)Activator.CreateInstance(k.GetType(), true);
            n.gameObject = g; g.comps.Add(n); m[k] = n;
        }
        foreach (var k in a.kids) Dup(k.gameObject, b, m);
        return g;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal readonly RectTransform tr;
    internal bool self = true, asset, keep;
    public int layer;
    /// <summary>
    /// Every object gets a RectTransform here, so casting transform to RectTransform always
    /// succeeds. In Unity a new GameObject gets a plain Transform.
    /// </summary>
    public GameObject(string name = "New Game Object") { this.name = name; tr = new RectTransform { gameObject = this, awoken = true }; comps.Add(tr); all.Add(this); }
    // Stub-only: a prefab asset root; its tree is never awakened, updated, found or hit.
    public static GameObject Asset(string name) => new(name) { asset = true };
    public Transform transform => tr;
    public bool activeSelf => self;
    public bool activeInHierarchy => self && !destroyed && (tr.p is null || tr.p.gameObject.activeInHierarchy);
    internal bool IsAsset => tr.root.gameObject.asset;
    public void SetActive(bool value) { if (self != value) { self = value; Refresh(this); } }
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type)) return tr;
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var q in r.types) if (!comps.Any(q.IsInstanceOfType)) AddComponent(q);
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        comps.Add(c);
        Fill(c, 0);
        Sync(c);
        return c;
    }
    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
    public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
}

public class Component : Object
{
    internal bool awoken;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.tr;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
    internal bool en = true, live;
    public bool enabled { get => en; set { if (en != value) { en = value; Sync(this); } } }
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!"); return null; }
        var c = new Coroutine { owner = this };
        c.stack.Push(routine);
        routines.Add(c);
        c.Step(); // runs to the first yield
        return c;
    }
    public void StopAllCoroutines() { foreach (var c in routines) if (ReferenceEquals(c.owner, this)) c.done = true; }
}

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) => s = seconds; }
public class WaitForSecondsRealtime : YieldInstruction { internal float s; public WaitForSecondsRealtime(float time) => s = time; }
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new(); // a yielded IEnumerator runs on top
    internal bool done;
    int frame;
    Func<bool> ready;
    internal void Resume()
    {
        if (!owner || !owner.gameObject.activeInHierarchy) done = true;
        else if (!done && Time.frameCount > frame && (ready == null || ready())) Step();
    }
    internal void Step()
    {
        while (!done)
        {
            var e = stack.Peek();
            bool more;
            try { more = e.MoveNext(); } catch (Exception x) { done = true; Debug.LogException(x); return; }
            if (done) return;
            if (!more) { stack.Pop(); done = stack.Count == 0; continue; }
            if (e.Current is IEnumerator n) { stack.Push(n); continue; }
            frame = Time.frameCount;
            ready = e.Current switch
            {
                WaitForSeconds w => At(() => Time.T, w.s),
                WaitForSecondsRealtime r => At(() => Time.U, r.s),
                Coroutine c => () => c.done,
                _ => null
            };
            return;
        }
    }
    static Func<bool> At(Func<double> clock, float s) { double end = clock() + s - 1e-6; return () => clock() >= end; }
}

public class Transform : Component
{
    internal Transform p;
    internal readonly List<Transform> kids = new();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    // World = parent's world + local; rotation/scale are not composed into positions.
    public Vector3 position { get => p is null ? localPosition : p.position + localPosition; set => localPosition = p is null ? value : value - p.position; }
    public Quaternion rotation { get => p is null ? localRotation : p.rotation * localRotation; set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Transform parent { get => p; set => SetParent(value); }
    public Transform root => p is null ? this : p.root;
    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        if (ReferenceEquals(parent, p)) return;
        Vector3 wp = position; Quaternion wr = rotation;
        p?.kids.Remove(this);
        (p = parent)?.kids.Add(this);
        // Only world position and rotation are kept and local scale is left as it was, unlike
        // Unity, which also keeps the world scale when worldPositionStays is true.
        if (worldPositionStays) { position = wp; rotation = wr; }
        Refresh(gameObject);
    }
    public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
}
public sealed class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    /// <summary>
    /// This is just the x and y of localPosition, with no anchors or pivot, unlike Unity, where
    /// anchoredPosition is measured from the anchor reference point.
    /// </summary>
    public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
}

public static class Time
{
    internal static double T, U;
    public static float timeScale { get; set; } = 1;
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float time => (float)T;
    public static int frameCount { get; internal set; }
}

// Stub-only: the player loop the host drives.
public static class EngineLoop
{
    public static float Step = 0.02f;
    public static event Action<float, float> Tick;
    internal static readonly List<GameObject> all = new();
    internal static readonly List<Object> doomed = new();
    internal static readonly List<MonoBehaviour> starts = new();
    internal static readonly List<Coroutine> routines = new();
    internal static int suspend, pendingScene = -1;
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    static readonly Dictionary<Type, int> orders = new();

    public static void Frame(float dt)
    {
        Time.frameCount++;
        Time.unscaledDeltaTime = dt;
        Time.T += Time.deltaTime = dt * Time.timeScale;
        Time.U += dt;
        var st = starts.ToArray();
        starts.Clear();
        foreach (var m in st) if (m.live && !m.started) { m.started = true; if (Call(m, "Start") is IEnumerator e) m.StartCoroutine(e); }
        Each("Update");
        foreach (var r in routines.ToArray()) r.Resume();
        routines.RemoveAll(r => r.done);
        Each("LateUpdate");
        Tick?.Invoke(Time.deltaTime, dt);
        // Physics steps once per frame after LateUpdate and no FixedUpdate message is sent, unlike
        // Unity, which runs physics and FixedUpdate at a fixed rate before Update.
        Physics2D.Step();
        Flush();
        if (pendingScene >= 0) { int i = pendingScene; pendingScene = -1; SceneManager.LoadSceneNow(i); }
    }
    public static void Run(float seconds) { double end = Time.U + seconds - 1e-6; while (Time.U < end) Frame(Step); }
    public static void Reset()
    {
        foreach (var g in all.ToArray()) if (g.tr.p is null) Kill(g);
        all.Clear(); doomed.Clear(); starts.Clear(); routines.Clear(); Physics2D.pairs.Clear();
        suspend = 0; pendingScene = -1; Time.timeScale = 1;
    }

    static void Each(string n)
    {
        foreach (var m in Live<MonoBehaviour>().Where(m => Find(m.GetType(), n, 0) != null).OrderBy(m => Order(m.GetType())).ToList())
            if (m.live && m.started) Call(m, n);
    }
    internal static IEnumerable<T> Live<T>() => all.ToArray().Where(g => g.activeInHierarchy && !g.IsAsset).SelectMany(g => g.comps.ToArray()).OfType<T>();
    internal static List<GameObject> Tree(GameObject g) => g.tr.kids.SelectMany(k => Tree(k.gameObject)).Prepend(g).ToList();
    internal static void Flush() { while (doomed.Count > 0) { var a = doomed.ToArray(); doomed.Clear(); foreach (var o in a) Kill(o); } }
    internal static void Refresh(GameObject g) { if (suspend == 0) foreach (var x in Tree(g)) foreach (var c in x.comps.ToArray()) Sync(c); }
    // Brings a component in line with its object's state: Awake, OnEnable (queues Start), OnDisable.
    internal static void Sync(Component c)
    {
        if (suspend > 0 || c.destroyed) return;
        var g = c.gameObject;
        bool on = g.activeInHierarchy && !g.IsAsset;
        if (on && !c.awoken) { c.awoken = true; Call(c, "Awake"); on = g.activeInHierarchy; }
        if (!(c is Behaviour b)) return;
        if (on && b.en && !b.live)
        {
            b.live = true;
            Call(b, "OnEnable");
            if (b is MonoBehaviour m && !m.started && !starts.Contains(m)) starts.Add(m);
        }
        else if ((!on || !b.en) && b.live) Off(b);
        if (!g.activeInHierarchy) (b as MonoBehaviour)?.StopAllCoroutines();
    }
    static void Off(Behaviour b)
    {
        b.live = false;
        Call(b, "OnDisable");
        if (b is Collider2D c) Physics2D.Stop(c);
    }
    internal static void Kill(Object o)
    {
        if (!o || o is Transform) return;
        var g = o as GameObject;
        var gs = g is null ? new List<GameObject>() : Tree(g);
        var cs = g is null ? (o is Component k ? new List<Component> { k } : new List<Component>()) : gs.SelectMany(x => x.comps).ToList();
        foreach (var c in cs) if (c is Behaviour b && b.live) Off(b);
        foreach (var c in cs) { (c as MonoBehaviour)?.StopAllCoroutines(); if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; }
        foreach (var x in gs) x.destroyed = true;
        all.RemoveAll(x => x.destroyed);
        if (g is not null) g.tr.p?.kids.RemoveAll(x => ReferenceEquals(x, g.tr));
        else if (o is Component q) q.gameObject.comps.RemoveAll(x => ReferenceEquals(x, q));
        o.destroyed = true;
    }
    // Message methods: the object's own type first, then base types, private included.
    internal static MethodInfo Find(Type t, string n, int argc)
    {
        if (methods.TryGetValue((t, n), out var r)) return r;
        for (var b = t; b != null && r == null; b = b.BaseType)
            r = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == n && x.GetParameters().Length == argc);
        return methods[(t, n)] = r;
    }
    internal static object Call(object o, string n, params object[] a)
    {
        try { return Find(o.GetType(), n, a.Length)?.Invoke(o, a); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
    }
    internal static int Order(Type t) => orders.TryGetValue(t, out var o) ? o : orders[t] = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;

    // Serialization: fields below the engine base classes; "plain" = [Serializable] class, List<> or UnityEvent.
    static IEnumerable<FieldInfo> Fields(Type t)
    {
        for (; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
    }
    static bool Plain(Type t) => t.IsClass && !t.IsArray && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
        && (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || typeof(UnityEventBase).IsAssignableFrom(t)
            || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
    internal static object New(Type t) { try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); } }
    // Serialized fields never null: strings "", arrays empty, plain classes new (recursively).
    internal static void Fill(object o, int d)
    {
        foreach (var f in Fields(o.GetType()))
        {
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsNotSerialized || f.IsInitOnly) continue;
            var t = f.FieldType;
            var v = f.GetValue(o);
            if (v == null) f.SetValue(o, v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Plain(t) ? New(t) : null);
            if (v != null && d < 8 && Plain(v.GetType())) Fill(v, d + 1);
        }
    }
    // Clone: values, remapped Object refs, copied arrays/lists/plain classes; other references at
    // the top level keep the clone's own initial value (Unity does not serialize them).
    internal static void Copy(object s, object d, Dictionary<Object, Object> m, int depth)
    {
        foreach (var f in Fields(s.GetType()))
        {
            var v = f.GetValue(s);
            if (depth > 0 || v is null or Object or Delegate or Array or string || v.GetType().IsValueType || Plain(v.GetType())) f.SetValue(d, Dup(v, m, depth));
        }
    }
    static object Dup(object v, Dictionary<Object, Object> m, int d)
    {
        if (v is Object o) return m.TryGetValue(o, out var c) ? c : o;
        if (v is Delegate e) return e.Target is Object t && m.TryGetValue(t, out var n) ? Delegate.CreateDelegate(e.GetType(), n, e.Method) : e;
        if (v is Array a)
        {
            var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) r.SetValue(Dup(a.GetValue(i), m, d), i);
            return r;
        }
        if (v == null || d > 9 || !Plain(v.GetType())) return v;
        var z = New(v.GetType());
        if (z is IList l) foreach (var x in (IList)v) l.Add(Dup(x, m, d));
        else Copy(v, z, m, d + 1);
        return z;
    }
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject { var s = (T)New(typeof(T)); Fill(s, 0); Call(s, "Awake"); Call(s, "OnEnable"); return s; }
    // Stub-only: an asset as the editor imports it (OnValidate runs after setup).
    public static T Import<T>(string name, Action<T> setup) where T : ScriptableObject { var s = CreateInstance<T>(); s.name = name; setup?.Invoke(s); Call(s, "OnValidate"); return s; }
}

public sealed class SerializeField : Attribute { }
public sealed class HideInInspector : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute { internal Type[] types; public RequireComponent(params Type[] types) => this.types = types; }
public sealed class DefaultExecutionOrder : Attribute { public int order { get; } public DefaultExecutionOrder(int order) => this.order = order; }

public static class Debug
{
    public static void Log(object message, Object context = null) => Console.WriteLine(message ?? "Null");
    public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message, Object context = null) => Console.WriteLine("Error: " + message);
    public static void LogException(Exception exception, Object context = null) => Console.WriteLine("Error: " + exception);
}

public static class Application
{
    /// <summary>
    /// Settable here and taken from the GAME_DATA_PATH environment variable when it is present. In
    /// Unity this property is read-only.
    /// </summary>
    public static string persistentDataPath { get; set; } = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
    public static event Action quitting;
    /// <summary>
    /// Only raises quitting and nothing exits, unlike Unity, which also shuts the player down.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
    /// <summary>
    /// Only prints the URL, unlike Unity, which opens it.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
}

// Kept in <persistentDataPath>/prefs.txt as escaped "key<TAB>type+value" lines; reloaded when the path changes.
public static class PlayerPrefs
{
    static Dictionary<string, string> d;
    static string file;
    static CultureInfo C => CultureInfo.InvariantCulture;
    static Dictionary<string, string> D
    {
        get
        {
            var f = Path.Combine(Application.persistentDataPath, "prefs.txt");
            if (f == file) return d;
            file = f;
            d = new();
            if (File.Exists(f))
                foreach (var p in File.ReadAllLines(f).Select(l => l.Split('\t')).Where(p => p.Length == 2)) d[Uri.UnescapeDataString(p[0])] = Uri.UnescapeDataString(p[1]);
            return d;
        }
    }
    /// <summary>
    /// Each SetInt or SetFloat rewrites the whole file at once, unlike Unity, which writes prefs to
    /// disk on Save or on quit.
    /// </summary>
    static void Set(string k, string v) { D[k] = v; Save(); }
    static string Get(string k, char t) => D.TryGetValue(k, out var v) && v[0] == t ? v.Substring(1) : null;
    public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(C));
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, C) : defaultValue;
    public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", C));
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, C) : defaultValue;
    public static bool HasKey(string key) => D.ContainsKey(key);
    public static void Save()
    {
        var lines = D.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)).ToList();
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, lines);
    }
}

public class TextAsset : Object { public string text { get; } public TextAsset(string text) => this.text = text; }
public static class Resources
{
    public static T Load<T>(string path) where T : Object
    {
        foreach (var root in new[] { Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources"), Path.Combine(AppContext.BaseDirectory, "Resources") })
        {
            var dir = Path.GetDirectoryName(Path.Combine(root, path));
            // Only text files load: any T other than TextAsset or a base of it gets null from the
            // as-cast, unlike Unity, which loads assets of every type. Among same-named files, the
            // one whose path sorts first is used.
            var f = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(x => !x.EndsWith(".meta") && !x.EndsWith(".cs")).Min() : null;
            if (f != null) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } as T;
        }
        return null;
    }
}

// Rendering and device stand-ins: they hold what is set.
public class Material : Object { }
public class Sprite : Object { }
public class AudioClip : Object { }
public class Canvas : Behaviour { }
public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true; }
public class Animator : Behaviour
{
    readonly HashSet<string> set = new();
    /// <summary>
    /// Only records trigger names and no state machine runs, unlike Unity's Animator, whose
    /// triggers fire transitions and are reset once used.
    /// </summary>
    public void SetTrigger(string name) => set.Add(name);
}
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    /// <summary>
    /// Stays true after Play until Stop, since no clip plays out, unlike Unity, where it turns
    /// false when the clip ends.
    /// </summary>
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    /// <summary>
    /// Empty body: nothing plays and isPlaying is unchanged, unlike Unity, which plays the clip
    /// once.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
}
public class ParticleSystem : Component
{
    float size = 1;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    public MainModule main => new() { ps = this };
    /// <summary>
    /// Only the constant of a MinMaxCurve is kept, and reading startSize gives that constant back,
    /// with none of Unity's curve or random-between modes.
    /// </summary>
    public struct MainModule { internal ParticleSystem ps; public MinMaxCurve startSize { get => ps.size; set => ps.size = value.constant; } }
    public struct MinMaxCurve { public float constant; public static implicit operator MinMaxCurve(float constant) => new() { constant = constant }; }
}

public struct Keyframe
{
    public float time, value, inTangent, outTangent;
    public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
}
[Serializable] public class AnimationCurve
{
    public Keyframe[] keys;
    public AnimationCurve() => keys = new Keyframe[0];
    public AnimationCurve(params Keyframe[] keys) => this.keys = keys;
    // Hermite segments over keys sorted by time, clamped outside them.
    public float Evaluate(float time)
    {
        var k = keys;
        int n = k.Length, i = 1;
        if (n == 0) return 0;
        if (time <= k[0].time) return k[0].value;
        if (time >= k[n - 1].time) return k[n - 1].value;
        while (k[i].time < time) i++;
        Keyframe a = k[i - 1], b = k[i];
        float d = b.time - a.time, s = (time - a.time) / d, s2 = s * s, s3 = s2 * s;
        return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * d * b.inTangent;
    }
    public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
    {
        float k = (v1 - v0) / (t1 - t0);
        return new AnimationCurve(new Keyframe(t0, v0, 0, k), new Keyframe(t1, v1, k));
    }
    public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new(new Keyframe(t0, v0), new Keyframe(t1, v1));
}

// Orthographic: pixels per unit = Screen.height / (2 * orthographicSize), screen centre = camera position.
public class Camera : Behaviour
{
    /// <summary>
    /// There is no orthographic flag, so every camera maps as orthographic, whereas a Unity camera
    /// is perspective unless set otherwise.
    /// </summary>
    public float orthographicSize = 5;
    Vector3 Map(Vector3 p, float k, float dir)
    {
        var c = transform.position;
        return dir > 0 ? new((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z)
            : new((p.x - Screen.width / 2f) / k + c.x, (p.y - Screen.height / 2f) / k + c.y, p.z + c.z);
    }
    public Vector3 WorldToScreenPoint(Vector3 position) => Map(position, Screen.height / (2 * orthographicSize), 1);
    public Vector3 ScreenToWorldPoint(Vector3 position) => Map(position, Screen.height / (2 * orthographicSize), -1);
}
public static class RectTransformUtility
{
    public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam ? cam.WorldToScreenPoint(worldPoint) : worldPoint;
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        Vector3 w = cam ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
        // Always reports success, and the local point is the world point minus the rect's
        // position, with no rotation, scale or pivot applied. Unity returns false when the screen
        // point can't be projected onto the rect's plane.
        localPoint = rect ? w - rect.position : w;
        return true;
    }
}

public struct Resolution { public int width, height; }
public static class Screen
{
    public static int width { get; private set; } = 1920;
    public static int height { get; private set; } = 1080;
    public static bool fullScreen = true;
    /// <summary>
    /// A fixed list of four sizes whatever the display, unlike Unity, which lists the monitor's
    /// supported modes.
    /// </summary>
    public static Resolution[] resolutions => new[] { R(1280, 720), R(1600, 900), R(1920, 1080), R(2560, 1440) };
    /// <summary>
    /// Takes effect at once, unlike Unity, which applies the new resolution at the end of the
    /// frame.
    /// </summary>
    public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    static Resolution R(int w, int h) => new() { width = w, height = h };
}
public static class QualitySettings { public static int vSyncCount; }
public enum CursorLockMode { None, Locked, Confined }
public static class Cursor { public static CursorLockMode lockState; public static bool visible = true; }

public class Collider2D : Behaviour { public bool isTrigger; public Vector2 offset; }
/// <summary>
/// The radius ignores the transform's scale, unlike Unity, which multiplies it by the larger of the
/// x and y world scales.
/// </summary>
public class CircleCollider2D : Collider2D { public float radius = 0.5f; internal Vector2 C => (Vector2)transform.position + offset; }
public struct LayerMask
{
    public int value { get; set; }
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}
public static class Physics2D
{
    internal static Dictionary<long, (CircleCollider2D, CircleCollider2D)> pairs = new();
    static readonly HashSet<int> ignored = new();
    static int Key(int a, int b) => Math.Min(a, b) * 32 + Math.Max(a, b);
    public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { if (ignore) ignored.Add(Key(layer1, layer2)); else ignored.Remove(Key(layer1, layer2)); }
    /// <summary>
    /// Only CircleCollider2D components take part in queries and triggers, so other collider shapes
    /// are never found or hit here.
    /// </summary>
    static List<CircleCollider2D> Cols() => Live<CircleCollider2D>().Where(c => c.enabled).ToList();
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -5) =>
        Cols().Where(c => (layerMask >> c.gameObject.layer & 1) != 0 && Vector2.Distance(c.C, point) <= radius + c.radius).ToArray<Collider2D>();

    // Trigger enter/exit for circle pairs (one a trigger) that start/stop overlapping.
    internal static void Step()
    {
        var cs = Cols();
        Dictionary<long, (CircleCollider2D, CircleCollider2D)> now = new();
        for (int i = 0; i < cs.Count; i++)
            for (int j = i + 1; j < cs.Count; j++)
            {
                CircleCollider2D a = cs[i], b = cs[j];
                // No Rigidbody2D is needed here, unlike Unity, which sends trigger messages only
                // when one of the pair has a Rigidbody2D.
                if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer))
                    || Vector2.Distance(a.C, b.C) >= a.radius + b.radius) continue;
                long k = (long)Math.Min(a.id, b.id) << 32 | (uint)Math.Max(a.id, b.id);
                now[k] = (a, b);
                if (!pairs.ContainsKey(k)) Pair(a, b, "OnTriggerEnter2D");
            }
        var gone = pairs.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList();
        pairs = now;
        foreach (var (a, b) in gone) Pair(a, b, "OnTriggerExit2D");
    }
    // A collider that is disabled, deactivated or destroyed ends its touching pairs: both sides get the exit (callbacksOnDisable).
    internal static void Stop(Collider2D c)
    {
        foreach (var (k, (a, b)) in pairs.Where(p => ReferenceEquals(p.Value.Item1, c) || ReferenceEquals(p.Value.Item2, c)).ToList())
        {
            pairs.Remove(k);
            Pair(a, b, "OnTriggerExit2D");
        }
    }
    static void Pair(Collider2D a, Collider2D b, string n) { Send(a, b, n); Send(b, a, n); }
    static void Send(Collider2D to, Collider2D other, string n) { if (to.gameObject && (to.gameObject.activeInHierarchy || n == "OnTriggerExit2D")) foreach (var m in to.GetComponents<MonoBehaviour>()) Call(m, n, other); }
}

public static class Random
{
    static System.Random r = new();
    /// <summary>
    /// Seeds System.Random, so a given seed yields other numbers than Unity's Random.InitState,
    /// which drives an Xorshift generator.
    /// </summary>
    public static void InitState(int seed) => r = new System.Random(seed);
    /// <summary>
    /// Ranges from 0 inclusive to 1 exclusive, and the float Range below likewise never reaches
    /// max, unlike Unity, whose Random.value and float Range include 1 and max.
    /// </summary>
    public static float value => (float)r.NextDouble();
    public static float Range(float min, float max) => min + (max - min) * value;
    public static int Range(int min, int max) => min >= max ? min : r.Next(min, max); // max exclusive
}

public static class Mathf
{
    public const float PI = MathF.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0;
    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static int RoundToInt(float f) => (int)MathF.Round(f);

    static readonly int[] perm = Perm();
    static int[] Perm() { var r = new System.Random(7); var p = Enumerable.Range(0, 256).OrderBy(_ => r.Next()).ToArray(); return p.Concat(p).ToArray(); }
    static float G(int h, float x, float y) => ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y);
    static float L(float a, float b, float t) => a + (b - a) * t;
    // Gradient (Perlin) noise in 0..1, smooth in x and y.
    public static float PerlinNoise(float x, float y)
    {
        float fx = MathF.Floor(x), fy = MathF.Floor(y);
        int X = (int)fx & 255, Y = (int)fy & 255;
        x -= fx; y -= fy;
        float u = x * x * x * (x * (x * 6 - 15) + 10), v = y * y * y * (y * (y * 6 - 15) + 10);
        int a = perm[X] + Y, b = perm[X + 1] + Y;
        // The permutation table is a fixed seeded shuffle, so values at a given point differ from
        // Unity's. The result is clamped to 0..1, whereas Unity's PerlinNoise can land slightly
        // outside that range.
        return Clamp01(L(L(G(perm[a], x, y), G(perm[b], x - 1, y), u), L(G(perm[a + 1], x, y - 1), G(perm[b + 1], x - 1, y - 1), u), v) * 0.5f + 0.5f);
    }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => default;
    public static Vector2 one => new(1, 1);
    public static Vector2 up => new(0, 1);
    public static Vector2 right => new(1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => a * d;
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public override bool Equals(object o) => o is Vector2 v && x == v.x && y == v.y;
    public override int GetHashCode() => HashCode.Combine(x, y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDelta) => Vector3.MoveTowards(current, target, maxDelta);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1);
    public static Vector3 right => new(1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
    public override int GetHashCode() => HashCode.Combine(x, y, z);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta) =>
        (target - current).magnitude <= maxDelta ? target : current + (target - current).normalized * maxDelta;
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new(0, 0, 0, 1);
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        float h = angle * Mathf.Deg2Rad / 2, s = MathF.Sin(h);
        axis = axis.normalized * s;
        return new Quaternion(axis.x, axis.y, axis.z, MathF.Cos(h));
    }
    // Unity's order: z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    static float D(float r) => (r * Mathf.Rad2Deg % 360 + 360) % 360;
    public Vector3 eulerAngles => new(D(MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
        D(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))), D(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color black => new(0, 0, 0);
    public static Color white => new(1, 1, 1);
    public static Color clear => new(0, 0, 0, 0);
    public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
}
}
