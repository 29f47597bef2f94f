public class BossKilled
{
  // Three stars on the boss stage also unlock the next map's first stage.
  public static void Execute()
  {
    Const.SetStars(Target.Map, Target.Level, 3);
    SS.SceneManager.Scene("Ending", true);
  }
}
