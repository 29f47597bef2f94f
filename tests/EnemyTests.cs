using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using D = CrazyFlyingBird.DirectionType;

public class EnemyTests : GameTest
{
  static void Load(System.Action build)
  {
    Host.Scene("S", build);
    SceneManager.LoadScene("S");
  }

  static GameObject Go(float x, float y, int layer = 0)
  {
    var go = new GameObject { layer = layer };
    go.transform.position = new Vector3(x, y);
    return go;
  }

  /// <summary>
  /// The bomb starts at (x, 0) above ground at y = -3 that carries the given tag. The OnGround and
  /// Boom bools live on the Animator of a child object.
  /// </summary>
  static Animator Bomb(float delay, float x, string ground = "Untagged")
  {
    Go(x, -3).AddComponent<BoxCollider2D>().tag = ground;
    var b = Go(x, 0);
    b.AddComponent<AudioSource>();
    b.AddComponent<Rigidbody2D>();
    b.AddComponent<BoxCollider2D>();
    Set(Set(b.AddComponent<BasicBomb>(), "_delayTime", delay), "m_AudioClips", new AudioClip[2]);
    var c = new GameObject();
    c.transform.SetParent(b.transform);
    return c.AddComponent<Animator>();
  }

  [Fact]
  public void BombLandsExplodesAndGoes()
  {
    Animator a = null;
    // With a 0.5 delay the bomb has not landed by frame 30 but has by frame 45. It booms between
    // frames 45 and 75 and is destroyed between frames 135 and 155.
    Load(() => a = Bomb(0.5f, 0));
    var bomb = a.transform.parent.gameObject;
    Host.Frames(30);
    Assert.True(bomb.GetComponent<AudioSource>().isPlaying);
    Assert.False(a.GetBool("OnGround"));
    Host.Frames(15);
    Assert.True(a.GetBool("OnGround"));
    Assert.False(a.GetBool("Boom"));
    Host.Frames(30);
    Assert.True(a.GetBool("Boom"));
    Host.Frames(60);
    Assert.True(bomb != null);
    Host.Frames(20);
    Assert.True(bomb == null);
  }

  [Fact]
  public void BombIgnoresBirdsAndSkipsNoDelay()
  {
    Animator a = null, b = null;
    // A bomb falling onto Bird-tagged ground never counts as landed. A bomb with zero delay booms
    // without ever setting OnGround.
    Load(() => { a = Bomb(0.5f, 0, "Bird"); b = Bomb(0, 5); });
    Host.Frames(60);
    Assert.False(a.GetBool("OnGround") || a.GetBool("Boom"));
    Assert.False(b.GetBool("OnGround"));
    Assert.True(b.GetBool("Boom"));
  }

  [Fact]
  public void BatBobsAndBossSettingResetsIt()
  {
    Transform t = null;
    Load(() => t = Go(0, 0).AddComponent<Bat>().transform);
    Host.Frames(60);
    // The bat never rotates. It rises to y ≈ 1 by frame 60 and is back near 0 by frame 84.
    Assert.Equal(1f, t.localRotation.w);
    Assert.Equal(1f, t.position.y, 0.05f);
    Host.Frames(24);
    Assert.Equal(0f, t.position.y, 0.1f);
    // After BossSetting(RIGHT, 2, 0.5f), y stays within -0.6..0.7 and x reaches about 0.6 within
    // 60 frames.
    t.GetComponent<Bat>().BossSetting(Bat.MovingDirection.RIGHT, 2, 0.5f);
    for (int i = 0; i < 60; i++, Host.Frames(1)) Assert.InRange(t.position.y, -0.6f, 0.7f);
    Assert.Equal(0.6f, t.position.x, 0.05f);
  }

  [Fact]
  public void BirdsFlyLevelAndToTarget()
  {
    Rigidbody2D rb = null;
    TargetBird tb = null;
    Load(() =>
    {
      var go = Go(0, 2);
      // The bird starts with x scale -1. After flying it moves at -5 on x with scale flipped to 1,
      // and y stays exactly 2.
      go.transform.localScale = new Vector3(-1, 1, 1);
      rb = go.AddComponent<Rigidbody2D>();
      Set(go.AddComponent<Bird>(), "m_Acceleration", 1f);
      go = Go(0, 9);
      go.AddComponent<Animator>();
      go.AddComponent<Rigidbody2D>().gravityScale = 0;
      // Bird is disabled while TargetBird steers. On reaching the target at y = 13, TargetBird
      // disables itself and enables Bird again.
      go.AddComponent<Bird>().enabled = false;
      tb = Set(go.AddComponent<TargetBird>(), "m_VelocityMagnitude", 7f);
      tb.Target = Go(-3, 13).transform;
    });
    Host.Frames(120);
    Assert.Equal(-5f, rb.velocity.x, 0.05f);
    Assert.Equal(2f, rb.position.y);
    Assert.Equal(1f, rb.transform.localScale.x);
    Assert.True(!tb.enabled && tb.GetComponent<Bird>().enabled);
    Assert.Equal(13f, tb.transform.position.y, 0.01f);
  }

  [Fact]
  public void CrazyBirdFacesTheWayItFlies()
  {
    Transform Crazy(float y, D d, bool ping)
    {
      var go = Go(0, y);
      go.AddComponent<Animator>();
      go.AddComponent<Rigidbody2D>();
      // Both birds travel 3 units on x. The one-way bird going right faces with negative x scale
      // and stops at x = 3. The ping-pong bird going left is at -1.5 after 90 frames and flips its
      // scale each time it turns.
      Set(Set(Set(go.AddComponent<CrazyFlyingBird>(), "m_MovingDistance", new Vector2(3, 0)), "m_Direction", d), "m_PingPong", ping);
      return go.transform;
    }
    Transform once = null, pp = null;
    Load(() => { once = Crazy(0, D.RIGHT, false); pp = Crazy(3, D.LEFT, true); });
    Host.Frames(30);
    Assert.True(once.localScale.x < 0 && pp.localScale.x > 0);
    Host.Frames(60);
    Assert.Equal(3f, once.position.x, 0.01f);
    Assert.Equal(-1.5f, pp.position.x, 0.01f);
    Assert.True(pp.localScale.x < 0);
    Host.Frames(60);
    Assert.True(pp.localScale.x > 0);
  }

  SmartBombing Bomber(bool wall)
  {
    SmartBombing s = null;
    Load(() =>
    {
      // Layer 2 is Unity's built-in Ignore Raycast layer; the clown and the bomber both use it.
      var clown = Go(0, 0, 2);
      clown.AddComponent<BoxCollider2D>();
      clown.AddComponent<Clown>();
      // This 20-unit-tall wall at x = 3 stands between the bomber and the clown; with it the
      // bomber keeps flying and drops nothing.
      if (wall) Go(3, 0).AddComponent<BoxCollider2D>().size = new Vector2(1, 20);
      var bomb = Host.Prefab("Bomb");
      bomb.tag = "Bomb";
      bomb.AddComponent<Rigidbody2D>();
      var go = Go(15, 8, 2);
      go.AddComponent<Rigidbody2D>().gravityScale = 0;
      go.AddComponent<BoxCollider2D>();
      go.AddComponent<Bird>();
      s = Set(go.AddComponent<SmartBombing>(), "m_BombPrefab", bomb);
    });
    return s;
  }

  [Fact]
  public void SmartBomberGlidesAndBombsClown()
  {
    var s = Bomber(false);
    Host.Frames(30);
    Assert.True(s.GetComponent<Bird>().enabled);
    GameObject bomb = null;
    // The search for the bomb runs in the loop's increment, after each frame, with a limit of 120
    // frames.
    for (int i = 0; i < 120 && bomb == null; i++, bomb = GameObject.FindGameObjectWithTag("Bomb")) Host.Frames(1);
    Assert.False(s.GetComponent<Bird>().enabled);
    // The bomb is released at about y = 5 with Bird disabled. It lands within 0.3 of the clown at
    // the origin, and the bomber is destroyed later.
    Assert.Equal(5f, bomb.transform.position.y, 0.2f);
    Host.Frames(60);
    Assert.InRange(((Vector2)bomb.transform.position).magnitude, 0, 0.3f);
    Host.Frames(180);
    Assert.True(s == null);
  }

  [Fact]
  public void SmartBomberBlockedKeepsFlying()
  {
    var s = Bomber(true);
    Host.Frames(120);
    Assert.True(s.GetComponent<Bird>().enabled);
    Assert.Null(GameObject.FindGameObjectWithTag("Bomb"));
  }
}
