// Stand-in for the Unity engine: objects, components, the frame loop, time and input. It is not
// Unity; it holds only what the game's scripts and the start call, and draws nothing.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;

    /// <summary>
    /// Copies a GameObject with a clone of each of its components; the copy is active.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      var from = original as GameObject;
      var copy = new GameObject(from.name) { tag = from.tag, layer = from.layer };
      copy.components.Clear();
      foreach (var component in from.components)
      {
        var clone = (Component)component.MemberwiseClone();
        clone.gameObject = copy;
        copy.components.Add(clone);
      }
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      return copy as T;
    }

    // As in Unity, the object stays usable until the end of the frame.
    public static void Destroy(Object o) => Engine.doomed.Add(o);

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.LiveComponents.OfType<T>().ToArray();
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    public int layer;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
      this.name = name;
      AddComponent<Transform>();
      Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf { get; private set; } = true;
    internal bool Live => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.Live);

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new()
    {
      var component = new T { gameObject = this };
      components.Add(component);
      return component;
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : class
    {
      var found = GetComponent<T>();
      foreach (var child in Engine.objects.Where(o => o.transform.parent == transform))
      {
        found ??= child.transform.GetComponentInChildren<T>();
      }
      return found;
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool awake, started;

    // As in Unity, the routine runs at once up to its first yield.
    public void StartCoroutine(IEnumerator routine)
    {
      if (routine.MoveNext()) { Engine.routines.Add((this, routine)); }
    }
  }

  public class Transform : Component
  {
    Transform parentTransform;
    Vector3 localPosition;
    public Vector3 localScale = new(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;

    // A child keeps its offset from its parent, so it follows it.
    public Vector3 position
    {
      get => parent is null ? localPosition : parent.position + localPosition;
      set => localPosition = parent is null ? value : value - parent.position;
    }
    public Transform parent
    {
      get => parentTransform;
      set { var at = position; parentTransform = value; position = at; }
    }

    // In world axes: nothing that moves this way is rotated.
    public void Translate(Vector3 translation) => position += translation;
  }

  public class WaitForSeconds
  {
    internal readonly float until;
    public WaitForSeconds(float seconds) => until = Time.time + seconds;
  }

  /// <summary>
  /// The player loop: the host runs one frame per call, with one fixed step in it.
  /// </summary>
  public static class Engine
  {
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Object> doomed = new();
    internal static readonly List<(MonoBehaviour behaviour, IEnumerator routine)> routines = new();
    public static int frames { get; private set; }

    public static void Frame()
    {
      Wake();
      Send("FixedUpdate");
      Physics2D.Step();
      Send("Update");
      foreach (var (behaviour, routine) in routines.ToList())
      {
        bool waiting = routine.Current is WaitForSeconds wait && Time.time < wait.until;
        if (!behaviour.gameObject.Live || !waiting && !routine.MoveNext()) { routines.Remove((behaviour, routine)); }
      }
      frames++;
      if (SceneManagement.SceneManager.pending != null) { doomed.AddRange(objects); }
      foreach (var o in doomed)
      {
        o.destroyed = true;
        (o as GameObject)?.components.ForEach(c => c.destroyed = true);
      }
      doomed.Clear();
      objects.RemoveAll(o => o.destroyed);
      SceneManagement.SceneManager.LoadPending();
    }

    // Awake for the behaviours new in the scene, then Start, before their first update.
    internal static void Wake()
    {
      var behaviours = Behaviours();
      foreach (var b in behaviours.Where(b => !b.awake)) { b.awake = true; Call(b, "Awake"); }
      foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
    }

    // The components of the active objects of the scene.
    internal static IEnumerable<Component> LiveComponents => objects.Where(o => o.Live).SelectMany(o => o.components);

    static List<MonoBehaviour> Behaviours() => LiveComponents.OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

    static void Send(string message)
    {
      foreach (var b in Behaviours().Where(b => b.gameObject.Live)) { Call(b, message); }
    }

    internal static void Send(GameObject to, string message, Collider2D other)
    {
      foreach (var b in to.components.OfType<MonoBehaviour>().ToList()) { Call(b, message, other); }
    }

    // Unity calls these messages by name, private methods too.
    static void Call(MonoBehaviour b, string message, params object[] args) =>
      b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
  }

  public static class Time
  {
    public static float deltaTime => 0.02f;
    public static float time => Engine.frames * deltaTime;
  }

  public enum KeyCode { W, A, S, D, J, K, UpArrow, DownArrow, LeftArrow, RightArrow }

  public static class Input
  {
    static HashSet<KeyCode> held = new(), heldBefore = new();

    // Called by the host before each frame with the keys held in it.
    public static void Hold(params KeyCode[] keys) { heldBefore = held; held = new(keys); }

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    public static bool GetKeyUp(KeyCode key) => heldBefore.Contains(key) && !held.Contains(key);
    public static float GetAxisRaw(string axis) => axis == "Horizontal"
      ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
      : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

    static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
  }

  public class SerializeField : Attribute { }

  public class RangeAttribute : Attribute
  {
    public RangeAttribute(float min, float max) { }
  }
}
