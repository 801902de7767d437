// Stand-in for Unity's engine core: objects, components, transforms, messages, coroutines and a frame loop of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;
public class Object {
    public string name;
    internal bool destroyed;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
        GameObject copy = Engine.Clone((GameObject)original, copies);
        copy.name += "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in copies) {
            if (pair.Key is Component) Engine.CopyFields(pair.Key, pair.Value, copies);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.Refresh(copy);
        return copy;
    }

    /// <summary>
    /// Only a GameObject can be passed: a component fails the cast, where Unity destroys just that
    /// component; the object is removed at the end of the frame, in Frame.
    /// </summary>
    public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }
    public static void DestroyObject(Object obj) { Destroy(obj); }
    public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).kept = true; }

    public static T[] FindObjectsOfType<T>() {
        return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    // Like Unity, a destroyed object compares equal to null.
    static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
    public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return ReferenceEquals(this, o); }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override string ToString() { return name; }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal bool active = true;
    internal bool kept;
    internal List<Component> components = new List<Component>();

    public GameObject(string name) {
        this.name = name;
        transform = (Transform)Engine.Add(this, typeof(Transform));
        Engine.objects.Add(this);
        if (Engine.building != null) Engine.building.Add(this);
    }

    public bool activeInHierarchy {
        get { return !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value) {
        active = value;
        Engine.Refresh(this);
    }

    public T GetComponent<T>() {
        foreach (Component c in components) if (c is T t) return t;
        return default(T);
    }

    public T AddComponent<T>() where T : Component {
        T c = (T)Engine.Add(this, typeof(T));
        Engine.Refresh(this, false);
        return c;
    }

    /// <summary>
    /// A message that no behaviour answers does nothing here, whereas Unity's SendMessage by
    /// default reports an error when there is no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value = null) {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
            Engine.Send(b, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public static GameObject Find(string name) {
        // The name is matched whole, so a path such as "Panel/Text" finds nothing here, while
        // Unity's Find follows such a path through the hierarchy.
        return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }
}

public class Component : Object {
    internal GameObject go;
    public GameObject gameObject { get { return go; } }
    public Transform transform { get { return go.transform; } }
    public T GetComponent<T>() { return go.GetComponent<T>(); }
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool awake, live, started;

    public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
}

/// World position goes through the parents' position and scale; rotation is kept but not applied.
public class Transform : Component {
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation = Quaternion.identity;
    internal Transform parentTransform;
    internal List<Transform> children = new List<Transform>();

    public Transform parent { get { return parentTransform; } }
    public int childCount { get { return children.Count; } }
    public Transform GetChild(int index) { return children[index]; }

    public Vector3 lossyScale {
        get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
    }

    public Vector3 position {
        get { return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
        set {
            if (parentTransform is null) { localPosition = value; return; }
            Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
            localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }
    }

    public void SetParent(Transform newParent) {
        Vector3 world = position;
        if (!(parentTransform is null)) parentTransform.children.Remove(this);
        parentTransform = newParent;
        if (!(newParent is null)) newParent.children.Add(this);
        position = world;
        Engine.Refresh(go);
    }

    public void SetSiblingIndex(int index) {
        // A parent is required here, while Unity can also reorder root objects.
        parentTransform.children.Remove(this);
        parentTransform.children.Insert(index, this);
    }
}

/// The stand-in's own loop (not a Unity API): the host runs one frame of Time.deltaTime per call.
public static class Engine {
    static float fixedTime;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<GameObject> building;
    internal static List<GameObject> doomed = new List<GameObject>();
    static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
    static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    /// Every live object, active or not, for the host.
    public static IEnumerable<GameObject> Objects { get { return objects; } }

    public static void Frame(params KeyCode[] keys) {
        Input.keys = keys;
        Time.time += Time.deltaTime;
        SceneManagement.SceneManager.LoadPending();
        foreach (MonoBehaviour b in Behaviours()) {
            if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
        }
        // As in Unity, physics steps keep to Time.fixedDeltaTime: a shorter frame may run none.
        for (; fixedTime + Time.fixedDeltaTime <= Time.time + 0.0001f; fixedTime += Time.fixedDeltaTime) {
            Each("FixedUpdate");
            Physics2D.Step();
        }
        Each("Update");
        foreach (var r in routines.ToList()) {
            if (r.at > Time.time) continue;
            routines.Remove(r);
            if (r.owner.live) Resume(r.owner, r.routine);
        }
        Each("LateUpdate");
        foreach (GameObject go in doomed.ToList()) Kill(go);
        doomed.Clear();
        Input.keys = new KeyCode[0];
    }

    /// Empties the world, for tests.
    public static void Reset() {
        foreach (GameObject go in objects.ToList()) Kill(go);
        routines.Clear();
        doomed.Clear();
        Physics2D.pairs.Clear();
        Time.time = fixedTime = 0;
        Time.deltaTime = 0.02f;
    }

    static List<MonoBehaviour> Behaviours() {
        return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.live && b.enabled).ToList();
    }

    static void Each(string message) {
        foreach (MonoBehaviour b in Behaviours()) if (b.started && b.live && b.enabled) Send(b, message);
    }

    internal static void Send(MonoBehaviour b, string message, params object[] args) {
        (Type, string) key = (b.GetType(), message);
        if (!methods.TryGetValue(key, out MethodInfo m)) {
            methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        if (m == null) return;
        try { m.Invoke(b, args); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
        try {
            if (!routine.MoveNext()) return;
        }
        catch (Exception e) {
            Console.WriteLine(e);
            return;
        }
        // Yielding null or anything other than WaitForSeconds waits 0.01 s, not one frame as in
        // Unity, so frames shorter than that can pass before the routine resumes.
        float wait = routine.Current is WaitForSeconds w ? w.seconds : 0.01f;
        routines.Add((owner, routine, Time.time + wait - 0.001f));
    }

    internal static Component Add(GameObject go, Type type) {
        Component c = (Component)Activator.CreateInstance(type);
        c.go = go;
        go.components.Add(c);
        return c;
    }

    /// Awake once the object is first active, OnEnable each time a behaviour comes alive.
    internal static void Refresh(GameObject go, bool children = true) {
        if (building != null) return;
        bool active = go.activeInHierarchy;
        foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
            if (active && !b.awake) { b.awake = true; Send(b, "Awake"); }
            bool live = active && b.enabled;
            if (live && !b.live) { b.live = true; Send(b, "OnEnable"); }
            // Nothing is sent when a behaviour stops being live, unlike Unity, which sends
            // OnDisable.
            b.live = live;
        }
        if (children) foreach (Transform t in go.transform.children.ToList()) Refresh(t.gameObject);
    }

    /// Runs a scene builder, then wakes what it made, in the order it was made.
    internal static void Build(Action builder) {
        List<GameObject> outer = building, made = building = new List<GameObject>();
        builder();
        building = outer;
        foreach (GameObject go in made) Refresh(go, false);
    }

    internal static void Unload() {
        foreach (GameObject go in objects.ToList()) if (go.transform.parent is null && !go.kept) Kill(go);
    }

    /// <summary>
    /// Neither OnDisable nor OnDestroy is sent, though Unity sends both to a destroyed object's
    /// behaviours.
    /// </summary>
    static void Kill(GameObject go) {
        if (go.destroyed) return;
        foreach (Transform t in go.transform.children.ToList()) Kill(t.gameObject);
        go.destroyed = true;
        foreach (Component c in go.components) c.destroyed = true;
        objects.Remove(go);
        if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
    }

    internal static GameObject Clone(GameObject original, Dictionary<Object, Object> copies) {
        GameObject copy = new GameObject(original.name);
        copy.tag = original.tag;
        copy.layer = original.layer;
        copy.active = original.active;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (Component c in original.components) if (!(c is Transform)) copies[c] = Add(copy, c.GetType());
        foreach (Transform child in original.transform.children) {
            Transform childCopy = Clone(child.gameObject, copies).transform;
            childCopy.parentTransform = copy.transform;
            copy.transform.children.Add(childCopy);
        }
        return copy;
    }

    /// Copies the public fields, as Unity copies serialized ones; a reference into the original points into the copy.
    internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies) {
        foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
            object value = f.GetValue(from);
            if (value is Object o && copies.TryGetValue(o, out Object copy)) value = copy;
            f.SetValue(to, value);
        }
    }
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time {
    public static float time;
    public static float deltaTime = 0.02f;
    public static float fixedDeltaTime = 0.02f;
    public static float smoothDeltaTime = 0.02f;
}

public enum KeyCode { LeftControl, RightControl }

public static class Input {
    internal static KeyCode[] keys = new KeyCode[0];
    public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(keys, key) >= 0; }
}

public static class Screen {
    public static int width = 1080;
    public static int height = 1920;
}

public enum SystemLanguage { Chinese = 6, English = 10, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

public static class Application {
    public static SystemLanguage systemLanguage = SystemLanguage.English;
}

/// Kept in memory, and in the file named by PLAYERPREFS when it is set, one key=value a line.
public static class PlayerPrefs {
    static Dictionary<string, int> values;
    static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS"); } }

    static Dictionary<string, int> Values {
        get {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File != null && System.IO.File.Exists(File)) {
                foreach (string line in System.IO.File.ReadAllLines(File)) {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                }
            }
            return values;
        }
    }

    public static int GetInt(string key, int defaultValue = 0) {
        return Values.TryGetValue(key, out int value) ? value : defaultValue;
    }

    /// <summary>
    /// The file is rewritten on every change, where Unity writes at quit or on PlayerPrefs.Save.
    /// </summary>
    public static void SetInt(string key, int value) {
        Values[key] = value;
        Save();
    }

    public static void DeleteAll() {
        Values.Clear();
        Save();
    }

    static void Save() {
        if (File != null) System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogWarning(object message) { Console.WriteLine(message); }
    /// <summary>
    /// Draws nothing, where Unity draws the line in the Scene view.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public static Vector2 down { get { return new Vector2(0, -1); } }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
}

public struct Quaternion {
    /// <summary>
    /// All four parts are zero here, unlike Unity's identity, whose w is 1.
    /// </summary>
    public static Quaternion identity { get { return new Quaternion(); } }
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
    public static Color green { get { return new Color(0, 1, 0); } }
    public static Color red { get { return new Color(1, 0, 0); } }
    public override string ToString() { return r + "," + g + "," + b + "," + a; }
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class HideInInspector : Attribute { }

// No device: clips, sprites and fonts are named blank placeholders; nothing is drawn or heard.
public class AudioClip : Object { }
public class Sprite : Object { }
public class Font : Object { }

public class Animator : Behaviour {
    Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public string state { get; private set; }
    public void SetBool(string name, bool value) { bools[name] = value; }
    public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    /// <summary>
    /// The trigger stays set until cleared by hand, while Unity resets a trigger once a transition
    /// uses it.
    /// </summary>
    public void SetTrigger(string name) { bools[name] = true; }
    public void Play(string stateName) { state = stateName; }
    public string Bools { get { return string.Join(",", bools.Where(p => p.Value).Select(p => p.Key)); } }
}

public class AudioSource : Behaviour {
    public AudioClip clip;
    public float volume = 1;
    public bool isPlaying { get; private set; }
    /// <summary>
    /// isPlaying stays true until Stop, where Unity clears it when the clip ends.
    /// </summary>
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
}
