// Plain stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): hierarchy, components, activation and messages, run by World.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  [AttributeUsage(AttributeTargets.Field)]
  public class SerializeField : Attribute { }

  public class Object
  {
    [NonSerialized] internal bool m_Destroyed;
    [NonSerialized] string m_Name;

    public virtual string name { get { return m_Name; } set { m_Name = value; } }

    static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
    public static bool operator ==(Object a, Object b)
    {
      if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
      return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return !IsNull(o); }
    /// <summary>
    /// Equals compares references here; Unity's Equals also counts a destroyed object as equal to
    /// null.
    /// </summary>
    public override bool Equals(object o) { return ReferenceEquals(this, o); }
    public override int GetHashCode() { return base.GetHashCode(); }

    public static T Instantiate<T>(T original) where T : Object
    {
      if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
      // Only a GameObject clones here; a component passed in throws InvalidCastException, where
      // Unity clones its object and returns the copy's matching component.
      return (T)(Object)World.Clone((GameObject)(Object)original, null);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
      return (T)(Object)World.Clone((GameObject)(Object)original, go => { go.transform.position = position; go.transform.rotation = rotation; });
    }

    public static void Destroy(Object obj) { if (obj != null) World.s_Destroys.Add(obj); }

    public static void DontDestroyOnLoad(Object target)
    {
      // Here a child marks its whole root; Unity applies this only to root objects and warns for
      // others.
      var go = target as GameObject ?? ((Component)target).gameObject;
      while (go.transform.parent != null) go = go.transform.parent.gameObject;
      go.m_Scene = World.DONT_DESTROY;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
      var all = FindObjectsOfType<T>();
      return all.Length > 0 ? all[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
      var found = new List<T>();
      foreach (var go in World.Live())
        if (go.activeInHierarchy)
          foreach (var c in go.m_Components) if (c is T t) found.Add(t);
      return found.ToArray();
    }
  }

  public class Component : Object
  {
    [NonSerialized] internal GameObject m_GameObject;

    public GameObject gameObject { get { return m_GameObject; } }
    public Transform transform { get { return m_GameObject.transform; } }
    public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
    public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
    public bool CompareTag(string tag) { return m_GameObject.tag == tag; }
    public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
    public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
    public T GetComponentInChildren<T>() { var all = GetComponentsInChildren<T>(false); return all.Length > 0 ? all[0] : default(T); }
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
      var found = new List<T>();
      World.Collect(m_GameObject, includeInactive, found);
      return found.ToArray();
    }
    public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }
  }

  public class Behaviour : Component
  {
    bool m_Enabled = true;
    [NonSerialized] internal bool m_Awoken, m_Started, m_Live;

    public bool enabled { get { return m_Enabled; } set { m_Enabled = value; World.Refresh(this); } }
  }

  public class MonoBehaviour : Behaviour
  {
    public Coroutine StartCoroutine(IEnumerator routine) { return World.StartRoutine(this, routine); }
    public void Invoke(string methodName, float time) { World.s_Invokes.Add(new World.Pending { owner = this, method = methodName, time = Time.time + time }); }
  }

  public sealed class GameObject : Object
  {
    [NonSerialized] internal List<Component> m_Components = new List<Component>();
    [NonSerialized] internal bool m_Active = true, m_Asset;
    [NonSerialized] internal string m_Scene;
    [NonSerialized] Transform m_Transform;

    public string tag = "Untagged";
    public int layer;

    public GameObject(string name = "New Game Object")
    {
      this.name = name;
      m_Scene = World.s_LoadingScene ?? World.s_ActiveScene;
      m_Transform = new Transform();
      Attach(m_Transform);
      World.s_Objects.Add(this);
      if (World.s_Pending != null) World.s_Pending.Add(this);
    }

    internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

    public Transform transform { get { return m_Transform; } }
    public bool activeSelf { get { return m_Active; } }
    public bool activeInHierarchy { get { return m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }
    public bool CompareTag(string tag) { return this.tag == tag; }

    public T AddComponent<T>() where T : Component
    {
      var c = Activator.CreateInstance<T>();
      Attach(c);
      if (World.s_Pending == null || !World.s_Pending.Contains(this)) World.Wake(this);
      return c;
    }

    public T GetComponent<T>()
    {
      foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) return t;
      return default(T);
    }

    public T[] GetComponents<T>()
    {
      var found = new List<T>();
      foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) found.Add(t);
      return found.ToArray();
    }

    public void SetActive(bool value)
    {
      if (m_Active == value) return;
      m_Active = value;
      if (value) World.Wake(this); else World.RefreshTree(this);
    }

    public void SendMessage(string methodName, object value = null)
    {
      foreach (var c in m_Components.ToArray())
        if (c is MonoBehaviour b && !b.m_Destroyed) World.Call(b, methodName, value);
    }

    /// <summary>
    /// A tag no live active object carries gives null here even when it is not defined; Unity
    /// throws for an undefined tag.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag)
    {
      foreach (var go in World.Live()) if (go.activeInHierarchy && go.tag == tag) return go;
      return null;
    }
  }

  public class Transform : Component
  {
    Vector3 m_LocalPosition;
    Quaternion m_LocalRotation = Quaternion.identity;
    Vector3 m_LocalScale = Vector3.one;
    [NonSerialized] internal Transform m_Parent;
    [NonSerialized] internal List<Transform> m_Children = new List<Transform>();

    public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
    public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
    public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
    public Vector3 localEulerAngles { set { m_LocalRotation = Quaternion.Euler(value); } }

    internal Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

    static Vector3 Divide(Vector3 v, Vector3 s)
    {
      return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
    }

    public Vector3 position
    {
      get { return m_Parent == null ? m_LocalPosition : m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, m_LocalPosition) + m_Parent.position; }
      set { m_LocalPosition = m_Parent == null ? value : Divide(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale); }
    }

    public Quaternion rotation
    {
      get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
      set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
    }

    public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

    public void SetParent(Transform parent) { SetParent(parent, true); }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
      Vector3 pos = position, scale = lossyScale;
      Quaternion rot = rotation;
      if (m_Parent != null) m_Parent.m_Children.Remove(this);
      m_Parent = parent;
      if (parent != null) parent.m_Children.Add(this);
      if (worldPositionStays)
      {
        position = pos;
        rotation = rot;
        m_LocalScale = parent == null ? scale : Divide(scale, parent.lossyScale);
      }
    }

    public void Rotate(float xAngle, float yAngle, float zAngle)
    {
      m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }
  }

  public class YieldInstruction { }
  public class Coroutine : YieldInstruction { }
  public class WaitForFixedUpdate : YieldInstruction { }
  public class WaitForSeconds : YieldInstruction
  {
    internal float m_Seconds;
    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
  }
}
