// Plain stand-in for Unity's engine services: Time, Input, Screen, Resources, PlayerPrefs, Debug,
// Application, Gizmos, LayerMask, UnityEngine.SceneManagement and UnityEngine.Serialization.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
  public static class Time
  {
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float fixedDeltaTime { get; internal set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;
  }

  public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

  public struct Touch
  {
    public Vector2 position { get; set; }
    public int fingerId { get; set; }
    public TouchPhase phase { get; set; }
  }

  public enum KeyCode { Escape = 27 }

  public static class Input
  {
    internal static Touch[] s_Touches = new Touch[0], s_NextTouches;
    internal static bool s_Mouse, s_PreviousMouse, s_NextMouse;
    internal static Vector2 s_NextPosition;
    internal static HashSet<string> s_Keys = new HashSet<string>(), s_NextKeys = new HashSet<string>();

    public static int touchCount { get { return s_Touches.Length; } }
    public static Touch GetTouch(int index) { return s_Touches[index]; }
    public static Vector3 mousePosition { get; private set; }
    /// <summary>
    /// Only button 0 is reported here; other buttons always read false, while Unity reports them
    /// too.
    /// </summary>
    public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
    public static bool GetMouseButtonDown(int button) { return button == 0 && s_Mouse && !s_PreviousMouse; }
    public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Mouse && s_PreviousMouse; }
    public static bool GetKeyDown(string name) { return s_Keys.Contains(name); }
    public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key.ToString().ToLowerInvariant()); }

    internal static void NextFrame()
    {
      s_Touches = s_NextTouches ?? new Touch[0];
      s_NextTouches = null;
      s_PreviousMouse = s_Mouse;
      s_Mouse = s_NextMouse;
      mousePosition = s_NextPosition;
      s_Keys = s_NextKeys;
      s_NextKeys = new HashSet<string>();
    }

    internal static void Clear()
    {
      s_NextTouches = null;
      s_NextMouse = false;
      s_NextKeys.Clear();
      NextFrame();
      NextFrame();
    }
  }

  public static class Screen
  {
    /// <summary>
    /// A fixed 800 by 600 here; Unity reports the real screen size.
    /// </summary>
    public static int width { get { return 800; } }
    public static int height { get { return 600; } }
  }

  public class Camera : Behaviour
  {
    public float orthographicSize = 5f;
    public int cullingMask = -1;

    // Orthographic: the screen's height spans twice orthographicSize around the camera.
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
      // The stub assumes an orthographic, unrotated camera; Unity also handles perspective cameras
      // and rotation.
      float unit = 2f * orthographicSize / Screen.height;
      var c = transform.position;
      return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
    }
  }

  public class TextAsset : Object
  {
    public TextAsset(string text) { this.text = text; }
    public string text { get; private set; }
  }

  public class AsyncOperation : YieldInstruction { }

  public static class Resources
  {
    internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

    public static Object Load(string path) { return Load<Object>(path); }

    // A registered asset, else the text file Resources/<path>.txt beside the program.
    public static T Load<T>(string path) where T : Object
    {
      Object asset;
      if (s_Assets.TryGetValue(path, out asset)) return asset as T;
      var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
      return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
    }

    public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
  }

  public static class PlayerPrefs
  {
    /// <summary>
    /// Kept in memory only here, so values vanish when the process ends; Unity keeps them between
    /// runs.
    /// </summary>
    static Dictionary<string, int> s_Ints = new Dictionary<string, int>();
    public static int GetInt(string key, int defaultValue = 0) { int v; return s_Ints.TryGetValue(key, out v) ? v : defaultValue; }
    public static void SetInt(string key, int value) { s_Ints[key] = value; }
    public static void DeleteAll() { s_Ints.Clear(); }
  }

  public static class Debug
  {
    /// <summary>
    /// Always false here; Unity gives true in the editor and in development builds.
    /// </summary>
    public static bool isDebugBuild { get { return false; } }
    public static void Log(object message) { Console.WriteLine(message); }
  }

  public static class Application
  {
    public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "persistent"); } }
    /// <summary>
    /// Prints the URL here instead of opening it as Unity does.
    /// </summary>
    public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
  }

  // Editor-only drawing: nothing is drawn here.
  public static class Gizmos
  {
    public static Color color { get; set; }
    public static void DrawLine(Vector3 from, Vector3 to) { }
    public static void DrawWireSphere(Vector3 center, float radius) { }
  }

  public struct LayerMask
  {
    static readonly Dictionary<string, int> s_BuiltIn = new Dictionary<string, int>
    {
      { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
    };
    internal static Dictionary<string, int> s_Names = new Dictionary<string, int>();

    public static int NameToLayer(string layerName)
    {
      int layer;
      return s_BuiltIn.TryGetValue(layerName, out layer) || s_Names.TryGetValue(layerName, out layer) ? layer : -1;
    }
  }
}

namespace UnityEngine.Events
{
  public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.Serialization
{
  [AttributeUsage(AttributeTargets.Field)]
  public class FormerlySerializedAs : Attribute
  {
    public FormerlySerializedAs(string oldName) { }
  }
}

namespace UnityEngine.SceneManagement
{
  public enum LoadSceneMode { Single, Additive }

  public struct Scene
  {
    public string name { get; internal set; }
  }

  public static class SceneManager
  {
    public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

    internal static void Loaded(string name, LoadSceneMode mode)
    {
      sceneLoaded?.Invoke(new Scene { name = name }, mode);
    }

    public static Scene GetActiveScene() { return new Scene { name = World.s_ActiveScene }; }
    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { World.Load(sceneName, mode); }

    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
      World.Load(sceneName, mode);
      return new AsyncOperation();
    }

    public static AsyncOperation UnloadSceneAsync(string sceneName)
    {
      World.Unload(sceneName);
      return new AsyncOperation();
    }
  }
}
