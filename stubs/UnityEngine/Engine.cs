// A plain stand-in for Unity (not Unity): the objects, components and player loop that the game's code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    public string name;
  }

  public class GameObject : Object {
    public static List<GameObject> all = new List<GameObject>();
    private List<Component> components = new List<Component>();
    public bool activeSelf = true;
    public Transform transform;

    public GameObject(string name) {
      this.name = name;
      transform = AddComponent<Transform>();
      all.Add(this);
    }

    public bool activeInHierarchy {
      get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }
    public bool active { get { return activeInHierarchy; } }

    public void SetActive(bool value) {
      activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new() {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      if (component is MonoBehaviour behaviour) {
        PlayerLoop.behaviours.Add(behaviour);
      }
      return component;
    }

    public T GetComponent<T>() {
      return components.OfType<T>().FirstOrDefault();
    }

    public T[] GetComponents<T>() {
      return components.OfType<T>().ToArray();
    }

    public static GameObject Find(string name) {
      return all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }
  }

  public class Component : Object {
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>() {
      return gameObject.GetComponent<T>();
    }
  }

  public class Transform : Component {
    public Transform parent;
    private List<Transform> children = new List<Transform>();

    /// <summary>
    /// Unlike Unity's SetParent, this does not take the child out of a former parent's children.
    /// </summary>
    public void SetParent(Transform newParent) {
      parent = newParent;
      newParent.children.Add(this);
    }

    public Transform FindChild(string childName) {
      return children.Find(c => c.gameObject.name == childName);
    }
  }

  public class MonoBehaviour : Component {
    public bool useGUILayout = true;
    internal bool awoken;

    public void Invoke(string methodName, float time) {
      PlayerLoop.invokes.Add((this, methodName, Time.realtimeSinceStartup + time));
    }

    // As in Unity, the coroutine runs at once up to its first yield, then once a frame after Update.
    public void StartCoroutine(IEnumerator routine) {
      if (PlayerLoop.Step(routine)) {
        PlayerLoop.routines.Add(routine);
      }
    }
  }

  // Unity's player loop, one call a frame, with the input that the host gives that frame.
  public static class PlayerLoop {
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
    internal static List<IEnumerator> routines = new List<IEnumerator>();
    private static int frame;

    public static void Reset() {
      GameObject.all.Clear();
      behaviours.Clear();
      invokes.Clear();
      routines.Clear();
      frame = 0;
      Time.realtimeSinceStartup = 0;
      Application.loadedLevelName = null;
    }

    // tap: a touch and a GUI click at this point (GUI coordinates, origin top left)
    public static void Frame(Vector2? tap = null, bool escape = false) {
      Input.escape = escape;
      Input.touches = tap is Vector2 p
        ? new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(p.x, Screen.height - p.y) } }
        : new Touch[0];
      GUI.tap = tap;
      // Time moves a fixed 1/60 s each frame here, whereas Unity's realtimeSinceStartup follows
      // the real clock.
      Time.realtimeSinceStartup = ++frame / 60f;
      // Awake waits for the next Frame here, together with Start; in Unity, Awake runs at once
      // when a component is added to an active object.
      List<MonoBehaviour> fresh = Active().Where(b => !b.awoken).ToList();
      fresh.ForEach(b => b.awoken = true);
      fresh.ForEach(b => Send(b, "Awake"));
      fresh.ForEach(b => Send(b, "Start"));
      SendAll("Update");
      foreach (var due in invokes.Where(i => i.time <= Time.realtimeSinceStartup).ToList()) {
        invokes.Remove(due);
        Send(due.behaviour, due.method);
      }
      routines.RemoveAll(r => !Step(r));
      // OnGUI runs for the tap's event, then for the repaint that is shown
      if (tap != null) {
        SendAll("OnGUI");
      }
      GUI.tap = null;
      GUI.drawn.Clear();
      SendAll("OnGUI");
    }

    public static void SendAll(string method, params object[] args) {
      foreach (MonoBehaviour behaviour in Active()) {
        Send(behaviour, method, args);
      }
    }

    private static List<MonoBehaviour> Active() {
      return behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
    }

    // Unity calls its messages by name, private ones too, and logs what they throw.
    private static void Send(MonoBehaviour behaviour, string method, params object[] args) {
      MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (info != null) {
        Try(() => info.Invoke(behaviour, args));
      }
    }

    internal static bool Step(IEnumerator routine) {
      bool more = false;
      Try(() => more = routine.MoveNext());
      return more;
    }

    private static void Try(Action action) {
      try {
        action();
      } catch (Exception e) {
        Console.WriteLine("exception: " + (e.InnerException ?? e).Message);
      }
    }
  }
}
