// The start: does the engine's part for the first scene, the logo, and runs it until the game
// moves on to "Top".
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
  /// <summary>
  /// Sets a non-public instance field by reflection; for a name GetField cannot find, such as a
  /// private field of a base class, it gives null and SetValue then throws NullReferenceException.
  /// </summary>
  static void Set(object target, string field, object value)
  {
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
  }

  static int Main()
  {
    Host.Reset();
    Host.Scene("Top", () => { });
    Host.Scene("Logo", () =>
    {
      var quad = Host.Prefab("Quad");
      quad.AddComponent<MeshRenderer>();
      quad.AddComponent<MeshFilter>();
      var shield = new GameObject("Shield").AddComponent<SpriteRenderer>();
      var logo = new GameObject("Logo").AddComponent<ValretorLogo>();
      Set(logo, "m_QuadPrefab", quad);
      Set(logo, "m_Front", new Texture2D(512, 256));
      Set(logo, "m_Back", new Texture2D(512, 256));
      Set(logo, "m_Shield", shield);
      Set(logo, "m_Size", new Vector2(4, 2));
    });

    SceneManager.LoadScene("Logo");
    Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
    int frames = 0;
    // Steps one frame at a time until the active scene is "Top", giving up after 60 * 30 = 1800
    // frames.
    while (SceneManager.GetActiveScene().name != "Top" && frames < 60 * 30)
    {
      Host.Frames(1);
      frames++;
    }
    Console.WriteLine("Active scene after " + frames + " frames (" + Time.time.ToString("F2") + " s): " + SceneManager.GetActiveScene().name);
    // Exit code 0 means "Top" became active within the limit; 1 means it did not.
    return SceneManager.GetActiveScene().name == "Top" ? 0 : 1;
  }
}
