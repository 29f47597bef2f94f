/// <summary>
/// Marks the component whose methods a TouchEvent binds by name.
/// </summary>
public interface ITouchBehaviour
{
}
