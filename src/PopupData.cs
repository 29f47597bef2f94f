/// <summary>
/// Popup settings: text, kind and an optional callback that Yes runs; the one-argument constructor
/// gives an OK popup without one.
/// </summary>
public class PopupData : SS.Data
{
  public enum Type
  {
    OK,
    YES_NO
  }

  public delegate void Callback(SS.Controller controller);

  public string text;
  public Type type;
  public Callback callback;

  public PopupData(string text) : this(text, Type.OK, null)
  {
  }

  public PopupData(string text, Type type, Callback callback)
  {
    this.text = text;
    this.type = type;
    this.callback = callback;
  }
}
