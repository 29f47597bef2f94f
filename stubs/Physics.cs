// Plain stand-in for Unity's 2D physics: bodies move by their velocity and gravity, colliders are
// the boxes around their bounds, overlaps send the collision and trigger messages (nothing is pushed
// apart), and Linecast and OverlapPoint test those bounds.
using System.Collections.Generic;

namespace UnityEngine
{
  public class PhysicsMaterial2D : Object { }

  public class Rigidbody2D : Component
  {
    public Vector2 velocity { get; set; }
    public float gravityScale { get; set; } = 1f;
    public Vector2 position { get { return transform.position; } }
  }

  public abstract class Collider2D : Behaviour
  {
    public bool isTrigger { get; set; }
    public PhysicsMaterial2D sharedMaterial { get; set; }
    /// <summary>
    /// Extents come from size or radius as given, with no scaling or rotation. Unity's 2D collider
    /// bounds follow the transform's scale and rotation.
    /// </summary>
    internal abstract Vector2 extents { get; }

    internal bool Contains(Vector2 p)
    {
      Vector2 c = transform.position;
      return Mathf.Abs(p.x - c.x) <= extents.x && Mathf.Abs(p.y - c.y) <= extents.y;
    }
  }

  public class BoxCollider2D : Collider2D
  {
    public Vector2 size { get; set; } = new Vector2(1, 1);
    internal override Vector2 extents { get { return size / 2f; } }
  }

  public class CircleCollider2D : Collider2D
  {
    public float radius { get; set; } = 0.5f;
    internal override Vector2 extents { get { return new Vector2(radius, radius); } }
  }

  public struct ContactPoint2D
  {
    public Vector2 point { get; internal set; }
  }

  public class Collision2D
  {
    public GameObject gameObject { get; internal set; }
    public ContactPoint2D[] contacts { get; internal set; }
  }

  public struct RaycastHit2D
  {
    public Collider2D collider { get; internal set; }
    internal float fraction { get; set; }
    public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
  }

  public static class Physics2D
  {
    public static Vector2 gravity { get; } = new Vector2(0, -9.81f);
    internal static HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

    static List<Collider2D> Colliders(int layerMask)
    {
      var found = new List<Collider2D>();
      foreach (var go in World.Live())
        if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
          foreach (var c in go.GetComponents<Collider2D>()) if (c.enabled) found.Add(c);
      return found;
    }

    public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
    {
      var best = new RaycastHit2D { fraction = float.MaxValue };
      foreach (var c in Colliders(layerMask))
      {
        // Slab test of the segment against the collider's box.
        float enter = 0, exit = 1;
        Vector2 center = c.transform.position, e = c.extents, d = end - start;
        for (int axis = 0; axis < 2; axis++)
        {
          float s = axis == 0 ? start.x : start.y, dir = axis == 0 ? d.x : d.y;
          float lo = (axis == 0 ? center.x - e.x : center.y - e.y), hi = (axis == 0 ? center.x + e.x : center.y + e.y);
          if (dir == 0) { if (s < lo || s > hi) exit = -1; continue; }
          float t0 = (lo - s) / dir, t1 = (hi - s) / dir;
          if (t0 > t1) { var t = t0; t0 = t1; t1 = t; }
          if (t0 > enter) enter = t0;
          if (t1 < exit) exit = t1;
        }
        if (enter <= exit && enter < best.fraction)
          best = new RaycastHit2D { collider = c, fraction = enter };
      }
      return best;
    }

    public static Collider2D OverlapPoint(Vector2 point, int layerMask)
    {
      foreach (var c in Colliders(layerMask)) if (c.Contains(point)) return c;
      return null;
    }

    internal static void Step()
    {
      float dt = Time.fixedDeltaTime;
      foreach (var go in World.Live())
      {
        var body = go.GetComponent<Rigidbody2D>();
        if (body == null || !go.activeInHierarchy) continue;
        body.velocity += gravity * body.gravityScale * dt;
        go.transform.position += (Vector3)(body.velocity * dt);
      }

      var colliders = Colliders(-1);
      var now = new HashSet<(Collider2D, Collider2D)>();
      for (int i = 0; i < colliders.Count; i++)
        for (int j = i + 1; j < colliders.Count; j++)
        {
          Collider2D a = colliders[i], b = colliders[j];
          Vector2 pa = a.transform.position, pb = b.transform.position;
          // In this stub, any two overlapping colliders on different objects make a contact, even
          // when neither object has a Rigidbody2D. Unity reports no contact between two colliders
          // that have no body.
          if (a.gameObject != b.gameObject && Mathf.Abs(pa.x - pb.x) < a.extents.x + b.extents.x && Mathf.Abs(pa.y - pb.y) < a.extents.y + b.extents.y)
            now.Add((a, b));
        }
      foreach (var pair in now) Send(pair, s_Contacts.Contains(pair) ? "Stay2D" : "Enter2D");
      foreach (var pair in s_Contacts) if (!now.Contains(pair)) Send(pair, "Exit2D");
      s_Contacts = now;
    }

    static void Send((Collider2D, Collider2D) pair, string phase)
    {
      Collider2D a = pair.Item1, b = pair.Item2;
      // The contact point given is the midpoint between the two objects' positions, not a point on
      // the touching surfaces as in Unity.
      Vector2 point = ((Vector2)a.transform.position + (Vector2)b.transform.position) / 2f;
      bool trigger = a.isTrigger || b.isTrigger;
      Send(a, b, trigger, phase, point);
      Send(b, a, trigger, phase, point);
    }

    static void Send(Collider2D self, Collider2D other, bool trigger, string phase, Vector2 point)
    {
      if (self.m_Destroyed || self.gameObject.m_Destroyed || other.m_Destroyed) return;
      if (trigger) self.gameObject.SendMessage("OnTrigger" + phase, other);
      else self.gameObject.SendMessage("OnCollision" + phase, new Collision2D
      {
        gameObject = other.gameObject,
        contacts = new[] { new ContactPoint2D { point = point } }
      });
    }
  }
}
