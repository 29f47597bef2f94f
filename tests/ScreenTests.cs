using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SM = UnityEngine.SceneManagement.SceneManager;

public class ScreenTests : GameTest
{
  Transform[] maps;
  HorizontalScrollSnap snap;
  TextMeshProUGUI troll, pt;
  Image revive, count;
  int confirms;
  Sprite lk = new Sprite(), on = new Sprite(), off = new Sprite(), rs = new Sprite(), ps = new Sprite();
  Sprite[] backs = { new Sprite(), new Sprite() }, lives = { new Sprite(), new Sprite(), new Sprite() };

  static T C<T>(GameObject p) where T : Component
  {
    var g = new GameObject("c");
    g.transform.SetParent(p.transform);
    return g.AddComponent<T>();
  }

  static T F<T>() where T : Object { return Object.FindObjectOfType<T>(); }
  static string L(string k) { return Localization.Get(k); }
  static string Active() { return SM.GetActiveScene().name; }
  static string[] Trolls() { return Enumerable.Range(1, 15).Select(i => L("TROLL_TEXT_" + i)).ToArray(); }
  /// <summary>
  /// Index m here is 0-based into MapSelectBack.list, while Btn takes 1-based map and level
  /// numbers.
  /// </summary>
  static float A(int m) { return MapSelectBack.list[m].GetComponentsInChildren<SpriteRenderer>(true)[0].color.a; }
  /// <summary>
  /// The Image children come in the order they are created in BuildMapSelect: background, three
  /// stars, lock icon, boss mark. Index 4 is the lock and 5 the boss mark.
  /// </summary>
  Image[] Btn(int m, int l) { return maps[m - 1].GetComponentsInChildren<StageButton>(true)[l - 1].GetComponentsInChildren<Image>(true); }

  void MapSelect(int seed)
  {
    // The random state is seeded so that every MapSelect load is repeatable.
    UnityEngine.Random.InitState(seed);
    SS.SceneManager.Scene("MapSelect");
  }

  void BuildMapSelect()
  {
    Host.Scene("Top", () => { });
    var p = Host.Prefab("B");
    p.AddComponent<Button>();
    var b = p.AddComponent<StageButton>();
    Set(b, "m_Background", C<Image>(p));
    Set(b, "m_Stars", new[] { C<Image>(p), C<Image>(p), C<Image>(p) });
    Set(b, "m_LevelText", C<TextMeshProUGUI>(p));
    Set(b, "m_LockIcon", C<Image>(p).gameObject);
    Set(b, "m_Boss", C<Image>(p).gameObject);
    Set(Set(Set(Set(b, "m_LockBack", lk), "m_UnlockBack", backs), "m_LockStar", off), "m_UnlockStar", on);
    Host.Scene("MapSelect", () =>
    {
      var g = new GameObject("M");
      snap = g.AddComponent<HorizontalScrollSnap>();
      maps = new[] { new GameObject("1").transform, new GameObject("2").transform };
      Set(Set(Set(g.AddComponent<MapSelectController>(), "m_Maps", maps), "m_StageButtonPrefab", p), "m_HorizontalScrollSnap", snap);
    });
    // The loop index is copied into k so that each scene callback captures its own map index
    // rather than the final value of i.
    for (int i = 0; i < 2; i++)
    {
      int k = i;
      Host.Scene("MapSelectBackMap" + (k + 1), () => C<SpriteRenderer>(Set(new GameObject("B").AddComponent<MapSelectBack>(), "m_MapIndex", k).gameObject));
    }
  }

  void BuildFailed()
  {
    // The Confirm scene only counts how often it is loaded.
    Host.Scene("Confirm", () => confirms++);
    Host.Scene("Popup", () => Set(new GameObject("P").AddComponent<PopupController>(), "m_Text", pt = new GameObject("T").AddComponent<TextMeshProUGUI>()));
    Host.Scene("Failed", () =>
    {
      var g = new GameObject("F");
      g.AddComponent<AudioSource>();
      var f = g.AddComponent<FailedController>();
      Set(Set(Set(f, "m_TrollText", troll = C<TextMeshProUGUI>(g)), "m_ReviveButton", revive = C<Image>(g)), "m_Count", count = C<Image>(g));
      Set(Set(Set(f, "m_ReviveButtonSprite", rs), "m_RevivePlusButtonSprite", ps), "m_LifeCountSprite", lives);
    });
  }

  [Fact]
  public void MapSelectButtonsBacksKeysBanner()
  {
    BuildMapSelect();
    // Two stars on 1-1 show as on, on, off. Stage 1-2 is unlocked and 1-3 locked, and level 10
    // carries the boss mark.
    PlayerPrefs.SetInt("STARS_Stage1-1", 2);
    SimpleAdmob.SetPosition(SimpleAdmob.Position.TOP);
    MapSelect(1);
    Assert.Equal(10, maps[1].GetComponentsInChildren<StageButton>(true).Length);
    var b = Btn(1, 1);
    Assert.Equal(new[] { backs[0], on, on, off }, b.Take(4).Select(i => i.sprite));
    Assert.False(b[4].gameObject.activeSelf || b[5].gameObject.activeSelf);
    Assert.False(Btn(1, 2)[4].gameObject.activeSelf);
    Assert.True(Btn(1, 3)[4].gameObject.activeSelf);
    Assert.True(Btn(2, 10)[5].gameObject.activeSelf);
    Assert.Equal(1, SimpleAdmob.position);
    Assert.True(SimpleAdmob.visible);

    // The backgrounds cross-fade: the new one is at alpha 0.5 after 15 frames. After 31 frames the
    // fade is complete and the old background is deactivated. Going to the screen already shown
    // keeps alpha at 1.
    snap.GoToScreen(1);
    Host.Frames(15);
    Assert.Equal(0.5f, A(1), 2);
    Host.Frames(16);
    Assert.False(MapSelectBack.list[0].gameObject.activeSelf);
    Assert.Equal(0f, A(0));
    Assert.Equal(1f, A(1));
    snap.GoToScreen(0);
    Host.Frames(31);
    Assert.False(MapSelectBack.list[1].gameObject.activeSelf);
    Assert.Equal(1f, A(0));
    snap.GoToScreen(0);
    Assert.Equal(1f, A(0));

    // Key u returns to Top and leaves 3 stars on 2-10; key r returns to Top and resets 1-1 to 0
    // stars; escape returns to Top with the banner hidden.
    Host.Key("u");
    Host.Frames(1);
    Assert.Equal("Top", Active());
    Assert.Equal(3, PlayerPrefs.GetInt("STARS_Stage2-10"));
    MapSelect(0);
    Assert.False(SimpleAdmob.visible);
    Host.Key("r");
    Host.Frames(1);
    Assert.Equal("Top", Active());
    Assert.Equal(0, PlayerPrefs.GetInt("STARS_Stage1-1"));
    MapSelect(1);
    Host.Key("escape");
    Host.Frames(1);
    Assert.Equal("Top", Active());
    Assert.False(SimpleAdmob.visible);
  }

  [Fact]
  public void StageButtonLoadsItsStage()
  {
    BuildMapSelect();
    Host.Scene("Stage2-3", () => { });
    PlayerPrefs.SetInt("STARS_Stage2-2", 1);
    // Opening stage 2-3 from its button sets Target to map 2, level 3, and takes Const.life from 2
    // to 0.
    Const.life = 2;
    Target.Map = Target.Level = 1;
    MapSelect(0);
    maps[1].GetComponentsInChildren<StageButton>(true)[2].LoadStage();
    Assert.Equal("Stage2-3", Active());
    Assert.Equal((2, 3, 0), (Target.Map, Target.Level, Const.life));
  }

  [Fact]
  public void MapFirstStageLockedUntilLastOfPreviousHasStar()
  {
    BuildMapSelect();
    MapSelect(0);
    // The first stage of map 2 stays locked, with a locked background, unlit stars and a
    // non-interactable button, until 1-10 has at least one star.
    var b = Btn(2, 1);
    Assert.True(b[4].gameObject.activeSelf);
    Assert.False(b[0].transform.parent.GetComponent<Button>().interactable);
    Assert.Equal(new[] { lk, off, off, off }, b.Take(4).Select(i => i.sprite));
    PlayerPrefs.SetInt("STARS_Stage1-10", 1);
    MapSelect(0);
    b = Btn(2, 1);
    Assert.False(b[4].gameObject.activeSelf);
    Assert.True(b[0].transform.parent.GetComponent<Button>().interactable);
    Assert.Equal(backs[1], b[0].sprite);
  }

  [Fact]
  public void ClownDeathOpensFailedAndReviveUsesSavePoint()
  {
    BuildFailed();
    Transform clown = null, save = null;
    Host.Scene("Stage1-3", () =>
    {
      save = new GameObject("S").transform;
      save.position = new Vector3(5, 0, 0);
      // The only save point is at x = 5. Reach moves the clown past it for one frame and then back
      // to the origin, where the Bird-tagged collider stands.
      Set(new GameObject("SC").AddComponent<StageController>(), "m_SavePoints", new[] { save });
      var c = new GameObject("Clown") { tag = "Player", layer = 8 };
      c.AddComponent<Animator>();
      c.AddComponent<BoxCollider2D>();
      clown = c.AddComponent<Clown>().transform;
      new GameObject("Bird") { tag = "Bird" }.AddComponent<BoxCollider2D>();
    });
    Target.Map = 1;
    Target.Level = 3;
    // With no lives, revive shows the plus sprite and no life count.
    Const.life = 0;
    void Reach() { clown.position = new Vector3(6, 0, 0); Host.Frames(1); clown.position = Vector3.zero; }
    SS.SceneManager.Scene("Stage1-3");
    Reach();
    Host.Frames(2);
    var f = F<FailedController>();
    Assert.True(f.GetComponent<AudioSource>().isPlaying);
    Assert.Contains(troll.text, Trolls());
    Assert.True(revive.gameObject.activeSelf);
    Assert.Equal(ps, revive.sprite);
    Assert.False(count.gameObject.activeSelf);
    // Escape and the return button each load Confirm once, giving 2 loads.
    Host.Key("escape");
    Host.Frames(1);
    f.ReturnButtonTap();
    Assert.Equal(2, confirms);

    f.RestartButtonTap();
    Assert.Null(F<FailedController>());
    Assert.Equal(0, Const.GetSavePoint(1, 3));
    Reach();
    Host.Frames(2);
    f = F<FailedController>();
    // Reviving without lives first asks through the one-star popup. No closes only the popup; Yes
    // closes Failed and puts the clown at the save point.
    f.ReviveButtonTap();
    Assert.Equal(L("ONLY_ONE_STAR_POPUP"), pt.text);
    F<PopupController>().OnNoButtonTap();
    Assert.Null(F<PopupController>());
    f.ReviveButtonTap();
    F<PopupController>().OnYesButtonTap();
    Assert.Null(F<FailedController>());
    Assert.Equal(save.position, clown.position);
  }

  [Fact]
  public void BossFailuresShowTutorialsThenTrolls()
  {
    BuildFailed();
    Target.Level = 10;
    var seen = new System.Collections.Generic.List<string>();
    // Each failure on map 2's boss level shows the next tutorial text, 1 to 3, then a troll text.
    // Map 1 starts at its own tutorial 1. Revive stays hidden throughout.
    foreach (var m in new[] { 2, 2, 2, 2, 1 })
    {
      Target.Map = m;
      SM.LoadScene("Failed");
      Host.Frames(1);
      seen.Add(troll.text);
      Assert.False(revive.gameObject.activeSelf);
    }
    Assert.Equal(new[] { L("BOSS2_TUTORIAL_1"), L("BOSS2_TUTORIAL_2"), L("BOSS2_TUTORIAL_3") }, seen.Take(3));
    Assert.Contains(seen[3], Trolls());
    Assert.Equal(L("BOSS1_TUTORIAL_1"), seen[4]);
  }

  [Fact]
  public void ReviveWithLivesNoSavePoint()
  {
    BuildFailed();
    Target.Map = 1;
    Target.Level = 3;
    Const.life = 2;
    // With two lives the count shows lives[1]. Since no save point was reached, revive only shows
    // a popup and Failed stays open.
    PlayerPrefs.SetInt("BLUEBIRD_REVIVE_POPUP", 1);
    SM.LoadScene("Failed");
    Host.Frames(1);
    Assert.Equal(rs, revive.sprite);
    Assert.True(count.gameObject.activeSelf);
    Assert.Equal(lives[1], count.sprite);
    var f = F<FailedController>();
    f.ReviveButtonTap();
    Assert.Equal(L("NOT_REACH_SAVE_POINT"), pt.text);
    Assert.True(f != null);
  }

  [Fact]
  public void EndingTextCloseBackShare()
  {
    TextMeshProUGUI t = null;
    Host.Scene("Top", () => { });
    Host.Scene("MapSelect", () => { });
    Host.Scene("Ending", () => Set(new GameObject("E").AddComponent<EndingController>(), "m_Text", t = new GameObject("T").AddComponent<TextMeshProUGUI>()));
    // Console output is captured to check the rate and share calls. It is restored in finally so a
    // failed assert does not leave it redirected.
    var o = System.Console.Out;
    var w = new StringWriter();
    System.Console.SetOut(w);
    try
    {
      Target.Map = 1;
      SS.SceneManager.Scene("Ending");
      Assert.StartsWith("Chúc mừng", t.text);
      var e = F<EndingController>();
      e.OnRateButton();
      e.OnFbButtonTap();
      e.OnTwButtonTap();
      e.OnCloseButtonTap();
      // Closing the ending of map 1 opens MapSelect, closing map 2's opens Top, and escape on map
      // 1's ending also opens Top.
      Assert.Equal("MapSelect", Active());
      Target.Map = 2;
      SS.SceneManager.Scene("Ending");
      Assert.Equal(L("ENDING_TEXT_2"), t.text);
      F<EndingController>().OnCloseButtonTap();
      Assert.Equal("Top", Active());
      Target.Map = 1;
      SS.SceneManager.Scene("Ending");
      Host.Key("escape");
      Host.Frames(1);
      Assert.Equal("Top", Active());
    }
    finally { System.Console.SetOut(o); }
    var s = w.ToString();
    Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.bucha", s);
    Assert.Contains("SimpleSocial.shareFb(Defeated the first boss! #bucha #examplestudio, http://studio.example/games/bucha/, " + Application.persistentDataPath + "/map1.png)", s);
    Assert.Contains("SimpleSocial.shareTw(Defeated the first boss!", s);
  }
}
