/// <summary>
/// Where a button sends its message; ObjectSelect is a chosen object.
/// </summary>
public enum MyButtonTargetType
{
    ObjectSelect,
    AppManager,
    SceneManager,
    Self,
    Parrent
}
