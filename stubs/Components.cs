// Plain stand-in for Unity's animation, audio and rendering components and assets: they keep what
// is set on them; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Animator : Behaviour
  {
    [NonSerialized] Dictionary<int, bool> m_Parameters;
    Dictionary<int, bool> parameters { get { return m_Parameters ?? (m_Parameters = new Dictionary<int, bool>()); } }

    // FNV-1a: stable from run to run.
    public static int StringToHash(string name)
    {
      uint hash = 2166136261;
      foreach (char c in name) hash = (hash ^ c) * 16777619;
      return (int)hash;
    }

    /// <summary>
    /// A trigger stays set until overwritten here; Unity resets one when a transition consumes it.
    /// </summary>
    public void SetTrigger(int id) { parameters[id] = true; }
    public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
    public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }

    /// <summary>A bool's value, or whether a trigger has been set.</summary>
    public bool GetBool(string name) { bool v; return parameters.TryGetValue(StringToHash(name), out v) && v; }
  }

  public class Animation : Behaviour
  {
    [NonSerialized] string m_Playing;
    /// <summary>
    /// Play here always returns true and never ends; Unity stops a clip at its end.
    /// </summary>
    public bool Play(string animation) { m_Playing = animation; return true; }
    public bool IsPlaying(string name) { return m_Playing == name; }
  }

  public class AudioClip : Object { }

  public class AudioSource : Behaviour
  {
    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    [NonSerialized] bool m_Playing;
    public bool isPlaying { get { return m_Playing; } }
    /// <summary>
    /// isPlaying stays true until Stop here; Unity clears it when a non-looping clip ends.
    /// </summary>
    public void Play() { m_Playing = true; }
    public void PlayOneShot(AudioClip clip) { m_Playing = true; }
    public void Stop() { m_Playing = false; }
  }

  public class ParticleSystem : Component { }

  public class Sprite : Object { }

  public class Texture : Object
  {
    public int width { get; protected set; }
    public int height { get; protected set; }
  }

  public class Texture2D : Texture
  {
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
  }

  public class Material : Object
  {
    public Material() { }
    public Material(Material source) { mainTexture = source.mainTexture; }
    public Texture mainTexture { get; set; }
  }

  public class Mesh : Object
  {
    public Mesh() { }
    internal Mesh(Mesh source) { uv = source.uv; }
    public Vector2[] uv { get; set; }
  }

  public class SpriteRenderer : Behaviour
  {
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
  }

  public class MeshRenderer : Behaviour
  {
    public Material sharedMaterial { get; set; }
    [NonSerialized] Material m_Instance;

    // The renderer's own copy of the shared material, made on first read.
    public Material material
    {
      get
      {
        if (m_Instance == null) sharedMaterial = m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
        return m_Instance;
      }
    }
  }

  public class MeshFilter : Component
  {
    public Mesh sharedMesh { get; set; }
    [NonSerialized] Mesh m_Instance;

    public Mesh mesh
    {
      get
      {
        if (m_Instance == null) sharedMesh = m_Instance = sharedMesh != null ? new Mesh(sharedMesh) : new Mesh();
        return m_Instance;
      }
    }
  }
}
