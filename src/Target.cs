// The stage being played, set by StageButton before it loads the stage.
public class Target
{
  public static int Map = 1;
  public static int Level = 1;
}
