using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ControlsTests : GameTest
{
  Ball ball;
  Clown clown;
  TouchEvent left, right;
  /// <summary>
  /// Two ball sprites are supplied; the ball is expected to show the second one right after
  /// loading.
  /// </summary>
  Sprite[] sprites = { new Sprite(), new Sprite() };
  PhysicsMaterial2D bounce = new PhysicsMaterial2D(), still = new PhysicsMaterial2D();

  float V => ball.GetComponent<Rigidbody2D>().velocity.x;
  bool Walking => clown.GetComponent<Animator>().GetBool("Walking");
  float Alpha(TouchEvent e) => e.GetComponent<Image>().color.a;

  TouchEvent Arrow(float x, string press, bool invert)
  {
    // Layer 5 matches the UI camera's culling mask, 1 << 5, so only the arrows take part in touch
    // handling.
    var g = new GameObject { layer = 5 };
    g.transform.position = new Vector3(x, 0);
    g.AddComponent<BoxCollider2D>();
    g.AddComponent<Image>();
    var e = Set(g.AddComponent<TouchEvent>(), "m_Target", ball.gameObject);
    Set(e, "m_OnPressMethod", press);
    Set(e, "m_InvertAlpha", invert);
    return Set(e, "m_OnReleaseMethod", "Stand");
  }

  void Stage(bool invert = false)
  {
    Target.Map = 2;
    Host.Scene("S", () =>
    {
      new GameObject().AddComponent<StageController>();
      var c = new GameObject();
      c.transform.position = new Vector3(0, 50);
      c.AddComponent<Animator>();
      c.AddComponent<BoxCollider2D>();
      clown = c.AddComponent<Clown>();
      var b = new GameObject();
      b.AddComponent<Rigidbody2D>().gravityScale = 0;
      b.AddComponent<CircleCollider2D>();
      b.AddComponent<Animation>();
      ball = Set(b.AddComponent<Ball>(), "m_SpriteRenderer", b.AddComponent<SpriteRenderer>());
      Set(ball, "m_BallSprites", sprites);
      Set(ball, "m_BallMaterial", bounce);
      Set(ball, "m_BallNoBouncinessMaterial", still);
      var cam = new GameObject().AddComponent<Camera>();
      // The UI camera sits at x = 100 with the arrows at 95 and 105. Screen x 100 presses the left
      // arrow (velocity -5) and screen x 700 the right one (+5).
      cam.transform.position = new Vector3(100, 0);
      cam.cullingMask = 1 << 5;
      Set(new GameObject().AddComponent<TouchManager>(), "m_CameraUI", cam);
      left = Arrow(95, "Left", false);
      right = Arrow(105, "Right", invert);
    });
    SceneManager.LoadScene("S");
  }

  static void Finger(float x, TouchPhase phase)
  {
    Host.Touch(new Touch { position = new Vector2(x, 300), phase = phase });
    // Three frames per input give the press or release time to reach the ball and the clown's
    // animator.
    Host.Frames(3);
  }

  static void Mouse(bool held)
  {
    Host.Mouse(held, new Vector2(700, 300));
    Host.Frames(3);
  }

  [Fact]
  public void ArrowsMoveAndStandTheBallTheClownRides()
  {
    Stage();
    Assert.Same(sprites[1], ball.GetComponent<SpriteRenderer>().sprite);
    Finger(100, TouchPhase.Began);
    Assert.Equal(-5f, V);
    Assert.True(Walking);
    Finger(100, TouchPhase.Ended);
    Assert.Equal(0f, V);
    Finger(100, TouchPhase.Began);
    // A cancelled touch stops the ball the same way a lifted finger does.
    Finger(100, TouchPhase.Canceled);
    Assert.Equal(0f, V);
    Assert.False(Walking);
    Mouse(true);
    Assert.Equal(5f, V);
    Assert.True(Walking);
    Mouse(false);
    Assert.Equal(0f, V);
    Assert.False(Walking);

    var col = ball.GetComponent<CircleCollider2D>();
    // While the clown overlaps the ball, the ball uses the no-bounce material. Moving the clown
    // away restores the bouncy one.
    clown.transform.position = ball.transform.position;
    Host.Frames(2);
    Assert.Same(still, col.sharedMaterial);
    clown.transform.position = new Vector3(0, 50);
    Host.Frames(2);
    Assert.Same(bounce, col.sharedMaterial);

    ball.Disappear();
    Assert.True(ball.GetComponent<Animation>().IsPlaying("Disappear"));
    // The test sends OnDisappear itself after checking that the Disappear clip plays. The ball is
    // gone one frame later.
    ball.SendMessage("OnDisappear");
    Host.Frames(1);
    Assert.True(ball == null);
  }

  [Fact]
  public void SlidingSwapsArrowsAndTintsInvertedAlpha()
  {
    Stage(true);
    Finger(100, TouchPhase.Began);
    // Sliding from the left arrow onto the right one switches the motion without a new press. Both
    // arrows then show alpha 0.5.
    Finger(700, TouchPhase.Moved);
    Assert.Equal(5f, V);
    Assert.Equal(0.5f, Alpha(left));
    Assert.Equal(0.5f, Alpha(right));
    // Sliding off both arrows stops the ball, and the inverted right arrow goes back to full
    // alpha.
    Finger(400, TouchPhase.Moved);
    Assert.Equal(0f, V);
    Assert.Equal(1f, Alpha(right));
  }

  [Fact]
  public void ArrowsIgnoredWhenNotControllable()
  {
    Stage();
    // With controllable off, presses leave the ball still.
    StageController.instance.controllable = false;
    Finger(100, TouchPhase.Began);
    Assert.Equal(0f, V);
  }
}
