using UnityEngine;

public class Const
{
  // Levels per map; map m reads index m - 1, and its last level is the boss.
  public static readonly int[] MAX_LEVEL_MAPS = { 10, 10 };

  public static int life;

  public struct Stage
  {
    public bool valid;
    public int map;
    public int level;
  }

  public static string GetStageName(int map, int level)
  {
    return "Stage" + map + "-" + level;
  }

  public static bool IsBoss(int map, int level)
  {
    return level == MAX_LEVEL_MAPS[map - 1];
  }

  public static int GetStars(int map, int level)
  {
    return PlayerPrefs.GetInt("STARS_" + GetStageName(map, level), 0);
  }

  public static void SetStars(int map, int level, int stars)
  {
    PlayerPrefs.SetInt("STARS_" + GetStageName(map, level), stars);
  }

  // Before a map's first level comes the previous map's last; none before map 1 level 1.
  public static Stage PreviousStage(int map, int level)
  {
    Stage _Stage = new Stage();
    if (level > 1)
    {
      _Stage.valid = true;
      _Stage.map = map;
      _Stage.level = level - 1;
    }
    else if (map > 1)
    {
      _Stage.valid = true;
      _Stage.map = map - 1;
      _Stage.level = MAX_LEVEL_MAPS[map - 2];
    }
    return _Stage;
  }

  // 0 when no save point was reached.
  public static int GetSavePoint(int map, int level)
  {
    return PlayerPrefs.GetInt("SAVE_POINT_" + GetStageName(map, level), 0);
  }

  public static void SetSavePoint(int map, int level, int savePoint)
  {
    PlayerPrefs.SetInt("SAVE_POINT_" + GetStageName(map, level), savePoint);
  }

  public static int SpriteIndexByCurrentStage()
  {
    return Target.Map - 1;
  }

  public static string SharePath(string file)
  {
    return Application.persistentDataPath + "/" + file;
  }
}
