// Stand-in for the Unity engine's core (UnityEngine): objects, components, transforms, scripts, time
// and input, with only what the game's scripts call, plus the host's side that Unity itself does:
// the frame loop, script messages found by name, coroutines, Destroy and Instantiate, contacts,
// keys and axes. All time is frame time, Engine.Step seconds a frame, never the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using XboxCtrlrInput;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    internal virtual bool Gone => destroyed;

    /// <summary>A destroyed object equals null.</summary>
    public static bool operator ==(Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>Copies the object with its children and scripts; references inside the copy point into the copy.</summary>
    public static T Instantiate<T>(T original, Transform parent = null) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, map);
        copy.name += "(Clone)";
        if (parent != null) copy.transform.SetParent(parent, false);
        foreach (Component c in map.Values.OfType<Component>())
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mine)) f.SetValue(c, mine);
        Engine.Wake();
        return (T)map[original];
    }

    private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
    {
        var go = new GameObject(source.name) { tag = source.tag, active = source.active };
        map[source] = go;
        map[source.transform] = go.transform;
        go.transform.localPosition = source.transform.localPosition;
        go.transform.localRotation = source.transform.localRotation;
        go.transform.localScale = source.transform.localScale;
        foreach (Component c in source.components.Skip(1))
        {
            var mine = (Component)c.MemberwiseClone();
            mine.gameObject = go;
            go.components.Add(mine);
            map[c] = mine;
        }
        foreach (Transform child in source.transform.children)
            Copy(child.gameObject, map).transform.SetParent(go.transform, false);
        return go;
    }

    /// <summary>
    /// With no delay, the object is killed at once, in the middle of the frame, while Unity waits
    /// until the end of the current frame. Only GameObjects are accepted here, where Unity takes
    /// any Object, such as a component.
    /// </summary>
    public static void Destroy(GameObject obj, float t = 0)
    {
        if (t > 0) Engine.later.Add((obj, Engine.now + t));
        else Engine.Kill(obj);
    }

    public static void DontDestroyOnLoad(GameObject target) { target.kept = true; }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal bool active = true, kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only flips the flag. Unity also sends OnEnable or OnDisable to the object's scripts, and
    /// Awake to those activated for the first time; none of that happens here.
    /// </summary>
    public void SetActive(bool value) { active = value; }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    internal override bool Gone => gameObject.Gone;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    /// <summary>
    /// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's enabled
    /// property.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

/// <summary>Position and turn, each relative to the parent; scale is kept but not applied to children.</summary>
public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal readonly List<Transform> children = new();

    public Transform parent { get; private set; }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
    }

    public Vector3 up => rotation * Vector3.up;

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        Vector3 at = position;
        Quaternion turn = rotation;
        parent?.children.Remove(this);
        parent = newParent;
        parent?.children.Add(this);
        if (!worldPositionStays) return;
        position = at;
        rotation = turn;
    }

    public void Rotate(Vector3 eulers) { localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
}

public class Coroutine
{
    internal IEnumerator routine;
    internal MonoBehaviour owner;
    internal Coroutine parent;
    internal double until;
    internal bool real, blocked, done;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class WaitForSecondsRealtime : WaitForSeconds
{
    public WaitForSecondsRealtime(float time) : base(time) { }
}

public static class Time
{
    public static float timeScale = 1;
    public static float time => (float)Engine.now;
    public static float deltaTime => Engine.Step * timeScale;
    public static float fixedDeltaTime => Engine.Step;
}

public enum KeyCode { None, Space, UpArrow, W }

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Down(key);
    public static bool GetKeyUp(KeyCode key) => Engine.keys.Up(key);
    /// <summary>
    /// An axis that was never set gives 0 here, while Unity raises an error for an axis name not
    /// set up in its input settings.
    /// </summary>
    public static float GetAxis(string axisName) => Engine.axes.GetValueOrDefault(axisName);
}

/// <summary>Host side: buttons that are held, and those that went down or up for the frame that runs next.</summary>
public class Buttons<T>
{
    private readonly HashSet<T> held = new(), down = new(), up = new();

    public void Set(T button, bool pressed)
    {
        if (pressed ? held.Add(button) : held.Remove(button)) (pressed ? down : up).Add(button);
    }

    internal bool Down(T button) => down.Contains(button);
    internal bool Up(T button) => up.Contains(button);
    internal void EndFrame() { down.Clear(); up.Clear(); }
}

public class SerializeField : Attribute { }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class ContextMenu : Attribute
{
    public ContextMenu(string itemName) { }
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }
}

public static class Application
{
    public static void Quit() { Engine.quit = true; }
}

/// <summary>The host's side: what Unity itself does around the scripts.</summary>
public static class Engine
{
    public const float Step = 0.02f;
    // Frame times are sums of Step, so a wait counts as over within this much of its end.
    private const double Slack = 1e-6;
    public static readonly List<GameObject> objects = new();
    public static readonly Dictionary<string, Action> scenes = new();
    public static readonly Dictionary<string, float> axes = new();
    public static Buttons<KeyCode> keys = new();
    public static string scene;
    public static bool quit;
    internal static double now, real;
    internal static readonly List<(GameObject go, double at)> later = new();
    private static readonly List<Coroutine> coroutines = new();
    private static readonly Dictionary<(Type, string), MethodInfo> messages = new();

    /// <summary>A new run: every object destroyed, time at zero, nothing pressed, Random seeded again.</summary>
    public static void Reset()
    {
        foreach (GameObject go in objects.ToArray()) Kill(go);
        coroutines.Clear();
        later.Clear();
        axes.Clear();
        keys = new();
        DOTween.playing.Clear();
        XCI.plugged = 0;
        XCI.buttons = new();
        XCI.axes.Clear();
        now = real = 0;
        quit = false;
        Time.timeScale = 1;
        Random.generator = new System.Random(5);
    }

    /// <summary>One frame: Start where due, one FixedUpdate and physics step, tweens, Update, coroutines, delayed destroys.</summary>
    public static void Frame()
    {
        MonoBehaviour[] scripts = Scripts();
        foreach (MonoBehaviour s in scripts)
            if (Live(s) && !s.started)
            {
                s.started = true;
                Send(s, "Start");
            }
        // Exactly one FixedUpdate runs per frame, whatever timeScale is. Unity runs as many fixed
        // steps as scaled time calls for, so at timeScale 0 it runs none.
        foreach (MonoBehaviour s in scripts) if (Live(s)) Send(s, "FixedUpdate");
        foreach (Rigidbody2D body in objects.SelectMany(go => go.components).OfType<Rigidbody2D>().ToArray())
            if (body.simulated && !body.isKinematic) body.transform.position += (Vector3)(body.velocity * Step);
        DOTween.Tick(Time.deltaTime);
        foreach (MonoBehaviour s in scripts) if (Live(s)) Send(s, "Update");
        foreach (Coroutine c in coroutines.ToArray())
        {
            if (!c.owner) c.done = true;
            else if (!c.done && !c.blocked && (c.real ? real : now) >= c.until - Slack) Resume(c);
        }
        coroutines.RemoveAll(c => c.done);
        foreach (var due in later.Where(d => d.at <= now + Slack).ToArray())
        {
            later.Remove(due);
            Kill(due.go);
        }
        keys.EndFrame();
        XCI.buttons.EndFrame();
        now += Step * Time.timeScale;
        real += Step;
    }

    /// <summary>The host reports that two objects touched: every script on each gets OnCollisionEnter2D with the other.</summary>
    public static void Touch(GameObject a, GameObject b)
    {
        foreach (GameObject go in new[] { a, b })
            if (go.GetComponent<Rigidbody2D>()?.simulated == false || go.GetComponent<Collider2D>()?.enabled == false) return;
        // Disabled scripts get no message here, whereas Unity sends collision messages to disabled
        // scripts as well.
        foreach (var (self, other) in new[] { (a, b), (b, a) })
            foreach (MonoBehaviour s in self.GetComponents<MonoBehaviour>())
                if (Live(s)) Send(s, "OnCollisionEnter2D", new Collision2D { gameObject = other });
    }

    internal static void Load(string name)
    {
        foreach (GameObject go in objects.ToArray())
            if (!go.kept && go.transform.parent == null) Kill(go);
        scene = name;
        scenes[name]();
        Wake();
    }

    /// <summary>Awake for every script that has not had it, once its objects and fields are all set.</summary>
    internal static void Wake()
    {
        // Awake also goes to scripts on inactive objects here. Unity waits until the object is
        // first active.
        foreach (MonoBehaviour s in Scripts())
            if (s && !s.awoken)
            {
                s.awoken = true;
                Send(s, "Awake");
            }
    }

    internal static void Kill(GameObject go)
    {
        if (go.destroyed) return;
        foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
        foreach (MonoBehaviour s in go.GetComponents<MonoBehaviour>()) if (s.awoken) Send(s, "OnDestroy");
        go.destroyed = true;
        objects.Remove(go);
        go.transform.SetParent(null);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        var c = new Coroutine { owner = owner, routine = routine };
        coroutines.Add(c);
        Resume(c);
        return c;
    }

    private static void Resume(Coroutine c)
    {
        if (!c.routine.MoveNext())
        {
            c.done = true;
            if (c.parent != null) Resume(c.parent);
            return;
        }
        c.until = 0;
        c.blocked = false;
        if (c.routine.Current is WaitForSeconds wait)
        {
            c.real = wait is WaitForSecondsRealtime;
            c.until = (c.real ? real : now) + wait.seconds;
        }
        else if (c.routine.Current is Coroutine inner && !inner.done)
        {
            inner.parent = c;
            c.blocked = true;
        }
    }

    private static MonoBehaviour[] Scripts() => objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();

    private static bool Live(MonoBehaviour s) => s && s.enabled && s.gameObject.activeInHierarchy;

    private static void Send(MonoBehaviour s, string message, params object[] args)
    {
        if (!messages.TryGetValue((s.GetType(), message), out MethodInfo method))
            messages[(s.GetType(), message)] = method = s.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(s, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
