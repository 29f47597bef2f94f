using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds a small stage 1-10 with a boss, plays it by stepping frames, and checks what
/// the boss and stage do in response.
/// </summary>
public class BossTests : GameTest
{
  Boss1 m_Boss;
  Clown m_Clown;
  GameObject m_Trigger;

  static Transform At(float x, float y)
  {
    var t = new GameObject().transform;
    t.position = new Vector3(x, y);
    return t;
  }

  /// <summary>
  /// The box, ball, bird and explosion prefabs are registered before the scene is loaded, because
  /// the boss creates them from prefabs during the fight.
  /// </summary>
  void Stage(int hp)
  {
    Target.Map = 1;
    Target.Level = 10;
    var ball = Host.Prefab("Ball");
    ball.tag = "Ball";
    ball.AddComponent<CircleCollider2D>();
    ball.AddComponent<Animation>();
    ball.AddComponent<Ball>();
    ball.AddComponent<Boss1BallDestroyDetector>();
    var box = Host.Prefab("Box");
    box.AddComponent<Rigidbody2D>();
    box.AddComponent<BoxCollider2D>();
    Set(box.AddComponent<Box>(), "m_BallPrefab", ball);
    var bird = Host.Prefab("Bird");
    bird.AddComponent<Animator>();
    bird.AddComponent<Rigidbody2D>();
    bird.AddComponent<TargetBird>();
    Host.Resource("Effects/Boom", Host.Prefab("Boom").AddComponent<ParticleSystem>().gameObject);
    Host.Scene("Ending", () => { });
    Host.Scene("Stage1-10", () =>
    {
      new GameObject().AddComponent<StageController>();
      new GameObject().AddComponent<AudioSource>().gameObject.AddComponent<MusicStage>();
      new GameObject().AddComponent<Follower>();
      m_Clown = new GameObject().AddComponent<Clown>();
      // This is the floor at y = -2, 40 units wide, so thrown boxes and balls land on it and do
      // not fall away.
      At(0, -2).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
      m_Trigger = At(-10, 5).gameObject;
      m_Trigger.AddComponent<BoxCollider2D>().isTrigger = true;
      m_Trigger.AddComponent<Boss1CallBirdTrigger>();
      var go = At(10, 0).gameObject;
      go.tag = "Boss";
      go.AddComponent<AudioSource>();
      go.AddComponent<Animator>();
      go.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
      m_Boss = go.AddComponent<Boss1>();
      var hand = At(9, 1);
      // One transform serves as the box position and both hands. The bird prefabs, positions and
      // delays pair up index by index, two entries each.
      foreach (var (f, v) in new (string, object)[] { ("m_HealthPoint", hp), ("m_BoxPrefab", box),
        ("m_BoxPosition", hand), ("m_ThrowBoxDelay", new float[] { 2, 3 }), ("m_ThrowTime", 1f), ("m_IdleTime", 5f),
        ("m_BirdPrefab", new[] { bird, bird }), ("m_BirdPosition", new[] { At(20, 5), At(-20, 5) }),
        ("m_BirdDelay", new[] { 0.5f, 1f }), ("m_BirdTarget", At(5, 5)), ("m_RightHand", hand), ("m_LeftHand", hand),
        ("m_BallExplosion", "Boom"), ("m_AudioClips", new AudioClip[5]) })
        Set(m_Boss, f, v);
    });
    SS.SceneManager.Scene("Stage1-10");
    Host.Frames(130);
  }

  /// <summary>
  /// The throw message is sent directly instead of waiting for the boss to throw. The ball is then
  /// found by its tag, so only one object may carry the Ball tag at that moment.
  /// </summary>
  GameObject Throw(int frames = 90)
  {
    m_Boss.SendMessage("OnThrowBox");
    Host.Frames(frames);
    return GameObject.FindGameObjectWithTag("Ball");
  }

  void Hit(GameObject ball)
  {
    // Putting the ball on the boss's collider counts as a hit. The two frames let the physics
    // contact be handled.
    ball.transform.position = m_Boss.transform.position;
    Host.Frames(2);
  }

  bool Anim(string trigger) => m_Boss.GetComponent<Animator>().GetBool(trigger);

  [Fact]
  public void BossFightToEnding()
  {
    Stage(2);
    var box = Object.FindObjectOfType<Box>();
    Assert.True(box != null);
    var ball = Throw();
    Assert.True(box == null);
    Host.Frames(160);
    Assert.True(ball.GetComponent<Animation>().IsPlaying("Disappear"));
    Assert.False(Anim("Roar"));
    // The boss roars only after the ball reaches the bird-call trigger. A ball that merely starts
    // disappearing does not set Roar.
    ball.transform.position = m_Trigger.transform.position;
    Host.Frames(61);
    Assert.True(ball == null);
    Assert.True(Anim("Roar"));
    Host.Frames(160);
    Assert.Equal(-20f, Assert.Single(Object.FindObjectsOfType<TargetBird>()).transform.position.x);
    Host.Frames(120);
    Hit(Throw());
    Assert.True(Anim("Damaged"));
    Assert.NotNull(Object.FindObjectOfType<ParticleSystem>());
    Host.Frames(200);
    // After the first hit there are three TargetBirds on the scene.
    Assert.Equal(3, Object.FindObjectsOfType<TargetBird>().Length);
    Host.Frames(130);
    // The shorter 60-frame wait lets the next throw start while this box is still present, so two
    // boxes exist at once.
    Throw(60);
    Assert.Equal(2, Object.FindObjectsOfType<Box>().Length);
    // With 2 health points this second hit is the lethal one. It brings slow motion at 0.5, takes
    // control away, puts the clown in victory and turns the camera onto the boss.
    Hit(Throw());
    Assert.Equal(0.5f, Time.timeScale);
    Assert.False(StageController.instance.controllable);
    Assert.Equal(Clown.ClownState.VICTORY, m_Clown.State);
    Assert.Same(m_Boss.transform, Object.FindObjectOfType<Follower>().Target);
    var music = MusicStage.instance.GetComponent<AudioSource>();
    Assert.True(music.isPlaying);
    // The stage is still active after 290 frames and has become Ending 20 frames later. By then
    // time scale is back to 1 and the music has stopped.
    Host.Frames(290);
    Assert.Equal("Stage1-10", SceneManager.GetActiveScene().name);
    Host.Frames(20);
    Assert.Equal("Ending", SceneManager.GetActiveScene().name);
    Assert.Equal(1f, Time.timeScale);
    Assert.False(music.isPlaying);
    Assert.Equal(3, Const.GetStars(1, 10));
  }

  [Fact]
  public void DeadClownKeepsBossAlive()
  {
    Stage(1);
    var ball = Throw();
    // The clown is marked as dying before the lethal hit. The boss then neither dies nor ends the
    // stage.
    m_Clown.State = Clown.ClownState.DIEING;
    Hit(ball);
    Host.Frames(200);
    Assert.False(Anim("Die"));
    Assert.Equal(1f, Time.timeScale);
    Assert.Equal("Stage1-10", SceneManager.GetActiveScene().name);
  }
}
