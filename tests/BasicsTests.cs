using System;
using System.Collections.Generic;
using System.IO;
using CircusActTwo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BasicsTests : GameTest
{
  /// <summary>
  /// Builds a bare transform at world point (x, y), under parent when one is given.
  /// </summary>
  static Transform At(float x, float y, Transform parent = null)
  {
    var t = new GameObject().transform;
    t.SetParent(parent);
    t.position = new Vector3(x, y);
    return t;
  }

  [Fact]
  public void BackgroundPanelsWrapAroundTarget()
  {
    var first = At(0, 0);
    var target = At(10, 0);
    var g = new GameObject();
    // Kept inactive so the behaviour is woken only once both fields are set.
    g.SetActive(false);
    Set(Set(g.AddComponent<Background>(), "m_Parts", new[] { first, At(10, 0), At(20, 0) }), "m_Target", target);
    g.SetActive(true);
    Host.Frames(1);
    Assert.Equal(0f, first.position.x);
    target.position = new Vector3(15, 0);
    Host.Frames(1);
    // Parts start 10 apart at 0, 10 and 20; with the target at 15 the first part wraps ahead of
    // the last, 20 + 10 = 30.
    Assert.Equal(30f, first.position.x);
    target.position = new Vector3(6, 0);
    Host.Frames(1);
    Assert.Equal(0f, first.position.x);
  }

  [Fact]
  public void PunchPushesPullsAndCarriesTheClown()
  {
    Host.Layer(8, "IgnoreRaycast Not Clown");
    PunchTrigger trigger = null;
    Animator anim = null;
    Transform clown = null;
    Host.Scene("S", () =>
    {
      var c = new GameObject { tag = "Player", layer = 9 };
      clown = c.transform;
      clown.position = new Vector3(0, 50);
      c.AddComponent<Animator>();
      c.AddComponent<BoxCollider2D>();
      Set(c.AddComponent<Clown>(), "m_GroundCheck", At(0, 49, clown));
      var punch = new GameObject();
      anim = punch.AddComponent<Animator>();
      var t = new GameObject { layer = 8 };
      t.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
      trigger = Set(t.AddComponent<PunchTrigger>(), "m_Punch", punch.AddComponent<Punch>());
      Set(trigger, "m_GroundCheck", new[] { At(0, 1.5f, t.transform) });
    });
    SceneManager.LoadScene("S");
    // Three frames of 1/60 s make 0.05 s, enough for two 0.02 s fixed steps, so physics sees the
    // new overlap.
    Host.Frames(3);
    Assert.False(anim.GetBool("Push"));
    // At y 0.9 the clown's unit box overlaps the trigger's 2 by 1 box, since 0.9 < 0.5 + 0.5.
    clown.position = new Vector3(0, 0.9f);
    Host.Frames(3);
    Assert.True(anim.GetBool("Push"));
    Assert.False(anim.GetBool("Pull"));
    Assert.Same(trigger.transform, clown.parent);
    trigger.transform.position = new Vector3(3, 0);
    // The clown is now a child of the trigger, so it follows the trigger's move to x 3.
    Assert.Equal(3f, clown.position.x, 3);
    clown.position = new Vector3(0, 50);
    Host.Frames(3);
    Assert.True(anim.GetBool("Pull"));
    Assert.Null(clown.parent);
  }

  [Fact]
  public void LocalizationReadsItsFile()
  {
    Assert.NotEmpty(Localization.Get("TROLL_TEXT_1"));
    Assert.Equal("", Localization.Get("NO_SUCH_KEY"));
  }

  [Fact]
  public void BannerIsSetUpShownAndRecreatedOnResume()
  {
    var old = Console.Out;
    var o = new StringWriter();
    Console.SetOut(o);
    string Out()
    {
      // Strips the class prefix and the ad unit id, so the asserts compare only calls and
      // arguments.
      var s = o.ToString().Replace("com.evbetro.SimpleAdmob.", "").Replace("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", "id").Trim();
      o.GetStringBuilder().Clear();
      return s;
    }
    try
    {
      SimpleAdmob.Init();
      SimpleAdmob.Init();
      Host.Frames(1);
      // Two Init calls give one initAdmob line.
      Assert.Equal("initAdmob(id, False, 0)", Out());
      Host.Scene("S", () => { });
      SceneManager.LoadScene("S");
      SimpleAdmob.SetPosition(SimpleAdmob.Position.BOTTOM);
      SimpleAdmob.ShowAdmob();
      Host.Pause(true);
      Assert.Equal("setPosition(1)\nshowAdmob()\ndestroyAdmob()", Out());
      Host.Pause(false);
      // Resuming rebuilds the banner with the saved position, BOTTOM as 1, and shows it again.
      Assert.Equal("initAdmob(id, False, 1)\nshowAdmob()", Out());
      SimpleAdmob.HideAdmob();
      Host.Pause(false);
      Assert.EndsWith("hideAdmob()", Out());
    }
    finally { Console.SetOut(old); }
  }

  [Fact]
  public void MathAndSmartList()
  {
    var v = SSMath.CalcVelocity(Vector3.zero, new Vector3(4, 0), 2);
    Assert.Equal(2f, v.x, 3);
    // From (0, 0) to (4, 0) in 2 s: vx = 4 / 2 = 2, and vy = 9.81 × 2 / 2 = 9.81 to come back to
    // the same height.
    Assert.Equal(9.81f, v.y, 3);
    object a = new object(), b = new object();
    var l = new List<object> { a, b };
    Assert.Equal(1, SS.SmartList<object>.IndexOf(l, b));
    Assert.True(SS.SmartList<object>.Remove(l, a));
    Assert.False(SS.SmartList<object>.Contains(l, a));
    Assert.False(SS.SmartList<object>.Remove(l, a));
  }

  [Fact]
  public void SpriteMaskExamplesRotateScaleTranslate()
  {
    Transform cw = At(0, 0), ccw = At(0, 0), s = At(0, 0), m = At(1, 1);
    var g = new GameObject();
    var r = g.AddComponent<SpriteMaskExample06Rotator>();
    r.clockwise = new[] { cw };
    r.counterclockwise = new[] { ccw };
    g.AddComponent<SpriteMaskExample06Scaller>().target = s;
    var t = g.AddComponent<SpriteMaskExample06Translator>();
    t.target = m;
    t.max = new Vector2(2, 1);
    // Sixty frames of 1/60 s make one second.
    Host.Frames(60);
    // A quaternion's z is sin(angle / 2), so ±0.0872 is a 10° turn about z.
    Assert.Equal(-0.0872f, cw.rotation.z, 3);
    Assert.Equal(0.0872f, ccw.rotation.z, 3);
    Assert.Equal(0.832f, s.localScale.x, 3);
    Assert.Equal(2.683f, m.localPosition.x, 3);
  }
}
