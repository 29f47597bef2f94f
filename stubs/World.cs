// Plain stand-in for the Unity player loop: the world of live objects, messages found by name,
// coroutines, Invoke, frames of 1/60 s with fixed steps, Instantiate, Destroy and scene loading,
// and Host, the calls with which a host (example/, tests/) sets a scene up and runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
  internal static class World
  {
    internal const string DONT_DESTROY = "DontDestroyOnLoad";

    internal class Pending { public MonoBehaviour owner; public string method; public float time; }
    class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public int frame; }

    internal static List<GameObject> s_Objects = new List<GameObject>();
    internal static List<GameObject> s_Pending;
    internal static List<Object> s_Destroys = new List<Object>();
    internal static List<Pending> s_Invokes = new List<Pending>();
    internal static List<Func<bool>> s_Tweens = new List<Func<bool>>();
    internal static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
    internal static string s_LoadingScene, s_ActiveScene = "";
    static List<Routine> s_Routines = new List<Routine>();
    static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
    static int s_Frame;
    static float s_FixedTime;

    internal static bool IsAsset(GameObject go)
    {
      for (var t = go.transform; t != null; t = t.m_Parent) if (t.gameObject.m_Asset) return true;
      return false;
    }

    internal static List<GameObject> Live()
    {
      return s_Objects.FindAll(go => !go.m_Destroyed && !IsAsset(go));
    }

    internal static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
    {
      if (!includeInactive && !go.activeInHierarchy) return;
      foreach (var c in go.m_Components) if (!c.m_Destroyed && c is T t) found.Add(t);
      foreach (var child in go.transform.m_Children) Collect(child.gameObject, includeInactive, found);
    }

    static MethodInfo Find(Type type, string name)
    {
      MethodInfo found;
      if (s_Methods.TryGetValue((type, name), out found)) return found;
      for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
        foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
          if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
      return s_Methods[(type, name)] = found;
    }

    internal static object Call(MonoBehaviour b, string name, object arg = null)
    {
      var m = Find(b.GetType(), name);
      if (m == null) return null;
      // An exception thrown by the called method passes up unwrapped and ends the rest of that
      // frame's calls. Unity logs such an exception and goes on with the other scripts.
      return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
    }

    // Awake (once) and OnEnable for every behaviour of an active, live hierarchy.
    internal static void Wake(GameObject go)
    {
      if (go.m_Destroyed || !go.activeInHierarchy || IsAsset(go)) return;
      foreach (var c in go.m_Components.ToArray())
      {
        if (!(c is Behaviour b) || b.m_Destroyed || !go.activeInHierarchy) continue;
        if (!b.m_Awoken)
        {
          b.m_Awoken = true;
          if (b is MonoBehaviour mb) Call(mb, "Awake");
        }
        Refresh(b);
      }
      foreach (var child in go.transform.m_Children.ToArray()) Wake(child.gameObject);
    }

    internal static void Refresh(Behaviour b)
    {
      var go = b.gameObject;
      bool live = b.m_Awoken && b.enabled && !b.m_Destroyed && !go.m_Destroyed && go.activeInHierarchy;
      if (live == b.m_Live) return;
      b.m_Live = live;
      if (b is MonoBehaviour mb) Call(mb, live ? "OnEnable" : "OnDisable");
    }

    internal static void RefreshTree(GameObject go)
    {
      foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) Refresh(b);
      foreach (var child in go.transform.m_Children.ToArray()) RefreshTree(child.gameObject);
    }

    // Runs build with new objects held back, then wakes them in the order they were made.
    internal static void Build(Action build)
    {
      var saved = s_Pending;
      var made = s_Pending = new List<GameObject>();
      try { build(); }
      finally { s_Pending = saved; }
      foreach (var go in made) Wake(go);
    }

    internal static GameObject Clone(GameObject original, Action<GameObject> place)
    {
      var map = new Dictionary<Object, Object>();
      GameObject copy = null;
      Build(() =>
      {
        copy = Copy(original, null, map);
        copy.name = original.name + "(Clone)";
        foreach (var pair in map) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
        place?.Invoke(copy);
      });
      return copy;
    }

    static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
    {
      var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
      go.m_Active = source.m_Active;
      if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
      map[source] = go;
      map[source.transform] = go.transform;
      foreach (var c in source.m_Components)
      {
        if (c is Transform || c.m_Destroyed) continue;
        var nc = (Component)Activator.CreateInstance(c.GetType(), true);
        go.Attach(nc);
        map[c] = nc;
      }
      foreach (var child in source.transform.m_Children) Copy(child.gameObject, go.transform, map);
      return go;
    }

    static void CopyFields(object from, object to, Dictionary<Object, Object> map)
    {
      for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
          if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField))))
            f.SetValue(to, Remap(f.GetValue(from), map));
    }

    /// <summary>
    /// Only arrays are duplicated here. A List or an instance of a serializable class held in a
    /// field ends up shared by the original and the copy, whereas Unity's Instantiate gives the
    /// copy its own.
    /// </summary>
    static object Remap(object value, Dictionary<Object, Object> map)
    {
      Object mapped;
      if (value is Object o && map.TryGetValue(o, out mapped)) return mapped;
      if (value is Array a)
      {
        var copy = (Array)a.Clone();
        for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
        return copy;
      }
      return value;
    }

    internal static void DestroyNow(Object obj)
    {
      if (obj.m_Destroyed) return;
      var go = obj as GameObject;
      if (go == null)
      {
        var c = (Component)obj;
        if (c is Transform) { DestroyNow(c.gameObject); return; }
        Gone(c);
        c.m_GameObject.m_Components.Remove(c);
        return;
      }
      foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
      foreach (var c in go.m_Components.ToArray()) Gone(c);
      go.m_Destroyed = true;
      if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
      s_Objects.Remove(go);
    }

    static void Gone(Component c)
    {
      if (c is Behaviour b)
      {
        bool awoken = b.m_Awoken;
        b.m_Awoken = false;
        if (b.m_Live) { b.m_Live = false; if (b is MonoBehaviour mb) Call(mb, "OnDisable"); }
        if (awoken && b is MonoBehaviour m) Call(m, "OnDestroy");
      }
      c.m_Destroyed = true;
    }

    internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
    {
      var r = new Routine { owner = owner };
      r.stack.Push(routine);
      if (Step(r)) s_Routines.Add(r);
      return new Coroutine();
    }

    // Runs a coroutine to its next yield; false once it has ended.
    static bool Step(Routine r)
    {
      r.frame = s_Frame;
      while (r.stack.Count > 0)
      {
        var top = r.stack.Peek();
        if (!top.MoveNext()) { r.stack.Pop(); continue; }
        if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
        r.wait = top.Current;
        if (r.wait is WaitForSeconds w) r.until = Time.time + w.m_Seconds;
        return true;
      }
      return false;
    }

    static void Resume(bool fixedStep)
    {
      foreach (var r in s_Routines.ToArray())
      {
        // A routine becomes due only when it waits on null, WaitForSeconds or WaitForFixedUpdate;
        // a nested IEnumerator is run inline. Yielding anything else, such as the Coroutine
        // returned by StartCoroutine, leaves the routine waiting for good, whereas Unity resumes
        // it once that coroutine ends.
        bool due = fixedStep ? r.wait is WaitForFixedUpdate
          : r.wait is WaitForSeconds ? Time.time >= r.until - 1e-5f : r.wait == null && r.frame < s_Frame;
        if (r.owner.m_Destroyed || !r.owner.gameObject.activeInHierarchy || (due && !Step(r)))
          s_Routines.Remove(r);
      }
    }

    static void Starts()
    {
      foreach (var go in Live())
        foreach (var c in go.m_Components.ToArray())
          if (c is MonoBehaviour b && b.m_Live && !b.m_Started && !b.m_Destroyed)
          {
            b.m_Started = true;
            if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
          }
    }

    static void Broadcast(string message)
    {
      foreach (var go in Live())
        foreach (var c in go.m_Components.ToArray())
          if (c is MonoBehaviour b && b.m_Live && b.m_Started && !b.m_Destroyed) Call(b, message);
    }

    internal static void Frame()
    {
      Input.NextFrame();
      s_Frame++;
      float dt = Time.timeScale / 60f;
      Time.time += dt;
      s_FixedTime += dt;
      while (s_FixedTime >= Time.fixedDeltaTime - 1e-6f)
      {
        s_FixedTime -= Time.fixedDeltaTime;
        Time.deltaTime = Time.fixedDeltaTime;
        Starts();
        Broadcast("FixedUpdate");
        Physics2D.Step();
        Resume(true);
      }
      Time.deltaTime = dt;
      Starts();
      Broadcast("Update");
      Resume(false);
      foreach (var p in s_Invokes.ToArray())
        if (Time.time >= p.time - 1e-5f)
        {
          s_Invokes.Remove(p);
          if (!p.owner.m_Destroyed) Call(p.owner, p.method);
        }
      foreach (var tween in s_Tweens.ToArray()) if (!tween()) s_Tweens.Remove(tween);
      Broadcast("LateUpdate");
      while (s_Destroys.Count > 0)
      {
        var destroys = s_Destroys.ToArray();
        s_Destroys.Clear();
        foreach (var obj in destroys) DestroyNow(obj);
      }
    }

    internal static void Pause(bool paused)
    {
      foreach (var go in Live())
        foreach (var c in go.m_Components.ToArray())
          if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnApplicationPause", paused);
    }

    /// <summary>
    /// The old scene is destroyed and the new one is built and woken before this returns. Unity's
    /// single-mode LoadScene finishes only in the next frame.
    /// </summary>
    internal static void Load(string name, LoadSceneMode mode)
    {
      Action build;
      if (!s_Scenes.TryGetValue(name, out build))
      {
        Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered.");
        return;
      }
      if (mode == LoadSceneMode.Single)
      {
        foreach (var go in s_Objects.ToArray())
          if (go.transform.m_Parent == null && go.m_Scene != DONT_DESTROY && !go.m_Asset) DestroyNow(go);
        s_ActiveScene = name;
      }
      var saved = s_LoadingScene;
      s_LoadingScene = name;
      try { Build(build); }
      finally { s_LoadingScene = saved; }
      SceneManager.Loaded(name, mode);
    }

    internal static void Unload(string name)
    {
      foreach (var go in s_Objects.ToArray())
        if (go.transform.m_Parent == null && go.m_Scene == name && !go.m_Asset) DestroyNow(go);
    }

    internal static void Reset()
    {
      foreach (var go in s_Objects.ToArray())
        try { if (go.transform.m_Parent == null) DestroyNow(go); } catch (Exception) { }
      s_Objects.Clear();
      s_Pending = null;
      s_Destroys.Clear();
      s_Invokes.Clear();
      s_Tweens.Clear();
      s_Routines.Clear();
      s_Scenes.Clear();
      s_LoadingScene = null;
      s_ActiveScene = "";
      s_FixedTime = 0;
      Time.time = 0;
      Time.timeScale = 1;
      Time.fixedDeltaTime = 0.02f;
      Physics2D.s_Contacts.Clear();
      PlayerPrefs.DeleteAll();
      Resources.s_Assets.Clear();
      LayerMask.s_Names.Clear();
      Input.Clear();
    }
  }

  /// <summary>
  /// What a host does in place of the engine: scenes, prefab assets, resources, layers, input,
  /// pause, and frames.
  /// </summary>
  public static class Host
  {
    /// <summary>Starts a fresh world: every object destroyed, every setting back to its start.</summary>
    public static void Reset() { World.Reset(); }

    /// <summary>Registers the code that builds a scene's objects, standing in for the scene file.</summary>
    public static void Scene(string name, Action build) { World.s_Scenes[name] = build; }

    /// <summary>A prefab asset: it and its children get no messages and survive scene loads.</summary>
    public static GameObject Prefab(string name)
    {
      var go = new GameObject(name);
      go.m_Asset = true;
      return go;
    }

    public static void Resource(string path, Object asset)
    {
      if (asset is GameObject go) go.m_Asset = true;
      Resources.s_Assets[path] = asset;
    }

    public static void Layer(int index, string name) { LayerMask.s_Names[name] = index; }

    /// <summary>The touches of the next frame only.</summary>
    public static void Touch(params Touch[] touches) { Input.s_NextTouches = touches; }

    /// <summary>The mouse's left button and position from the next frame on.</summary>
    public static void Mouse(bool held, Vector2 position) { Input.s_NextMouse = held; Input.s_NextPosition = position; }

    /// <summary>A key pressed in the next frame only, by name ("r", "escape").</summary>
    public static void Key(string name) { Input.s_NextKeys.Add(name); }

    public static void Pause(bool paused) { World.Pause(paused); }

    public static void Frames(int count)
    {
      for (int i = 0; i < count; i++) World.Frame();
    }
  }
}
