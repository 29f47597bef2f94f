/// <summary>
/// Opening data for a stage: the save point to start at, 0 for none.
/// </summary>
public class StageData : SS.Data
{
  public int savePoint;

  public StageData(int savePoint)
  {
    this.savePoint = savePoint;
  }
}
