// Small working replacement for DOTween (DG.Tweening), the members the game calls: DOPath along
// straight segments, DORotate, DOFade, with speed-based duration, Linear/InOutBounce ease, yoyo
// loops and waypoint callbacks. Tweens advance by Time.deltaTime each frame and end with their target.
using System;
using UnityEngine;

namespace DG.Tweening
{
  public enum PathType { Linear, CatmullRom }
  public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
  public enum Ease { OutQuad, Linear, InOutBounce }
  public enum LoopType { Restart, Yoyo }
  public delegate void TweenCallback<T>(T value);

  public class Tweener
  {
    readonly UnityEngine.Object m_Target;
    readonly Action<float> m_Apply;
    float m_Duration, m_Elapsed;
    bool m_SpeedBased, m_Started;
    Ease m_Ease = Ease.OutQuad;
    int m_Loops = 1;
    LoopType m_LoopType;
    TweenCallback<int> m_OnWaypointChange;
    internal float[] m_Lengths;
    int m_Waypoint = -1, m_Loop;

    internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
    {
      m_Target = target;
      m_Duration = duration;
      m_Apply = apply;
      World.s_Tweens.Add(Tick);
    }

    public Tweener SetEase(Ease ease) { m_Ease = ease; return this; }
    public Tweener SetSpeedBased() { m_SpeedBased = true; return this; }
    public Tweener SetLoops(int loops, LoopType loopType) { m_Loops = loops; m_LoopType = loopType; return this; }
    public Tweener OnWaypointChange(TweenCallback<int> action) { m_OnWaypointChange = action; return this; }

    static float OutBounce(float t)
    {
      if (t < 1 / 2.75f) return 7.5625f * t * t;
      if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
      if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
      t -= 2.625f / 2.75f;
      return 7.5625f * t * t + 0.984375f;
    }

    float Eased(float t)
    {
      switch (m_Ease)
      {
        case Ease.Linear: return t;
        case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
        default: return 1 - (1 - t) * (1 - t);
      }
    }

    bool Tick()
    {
      if (m_Target == null) return false;
      if (!m_Started)
      {
        m_Started = true;
        if (m_SpeedBased) m_Duration = m_Lengths[m_Lengths.Length - 1] / m_Duration;
      }
      m_Elapsed += Time.deltaTime;
      float raw = m_Duration > 0 ? m_Elapsed / m_Duration : float.MaxValue;
      bool finished = m_Loops >= 0 && raw >= m_Loops;
      int loop = finished ? m_Loops - 1 : (int)raw;
      float t = finished ? 1 : raw - loop;
      float p = Eased(t);
      m_Apply(Backward(loop) ? 1 - p : p);
      if (loop != m_Loop) { Waypoints(m_Loop, 1); m_Loop = loop; }
      Waypoints(loop, p);
      return !finished;
    }

    bool Backward(int loop) { return m_LoopType == LoopType.Yoyo && loop % 2 == 1; }

    // Calls back each waypoint reached up to progress p of a loop; indexes count down on a yoyo's way back.
    void Waypoints(int loop, float p)
    {
      if (m_Lengths == null || m_OnWaypointChange == null) return;
      float s = (Backward(loop) ? 1 - p : p) * m_Lengths[m_Lengths.Length - 1];
      int reached = Backward(loop) ? m_Lengths.Length - 1 : 0;
      for (int i = 0; i < m_Lengths.Length; i++)
        if (Backward(loop) ? m_Lengths[i] >= s - 1e-5f : m_Lengths[i] <= s + 1e-5f) { reached = i; if (Backward(loop)) break; }
      while (m_Waypoint != reached)
      {
        m_Waypoint += m_Waypoint < reached ? 1 : -1;
        m_OnWaypointChange(m_Waypoint);
      }
    }
  }

  public static class ShortcutExtensions
  {
    /// <summary>
    /// This stub ignores pathType, pathMode, resolution and gizmoColor, so a CatmullRom path is
    /// walked as straight lines. DOTween would curve it through the waypoints.
    /// </summary>
    public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
      PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
    {
      int first = Vector3.Distance(path[0], target.position) < 0.001f ? 0 : 1;
      var points = new Vector3[path.Length + first];
      points[0] = target.position;
      path.CopyTo(points, first);
      var lengths = new float[points.Length];
      for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
      float total = lengths[lengths.Length - 1];
      return new Tweener(target, duration, p =>
      {
        float s = p * total;
        int k = 1;
        while (k < points.Length - 1 && lengths[k] < s) k++;
        float segment = lengths[k] - lengths[k - 1];
        target.position = Vector3.Lerp(points[k - 1], points[k], segment > 0 ? (s - lengths[k - 1]) / segment : 1);
      }) { m_Lengths = lengths };
    }

    public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
    {
      Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
      return new Tweener(target, duration, p => target.rotation = Quaternion.Slerp(from, to, p));
    }

    public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
    {
      float from = target.color.a;
      return new Tweener(target, duration, p =>
      {
        var c = target.color;
        c.a = from + (endValue - from) * p;
        target.color = c;
      });
    }
  }
}
