/// <summary>
/// When a button acts: on press, on release or on click.
/// </summary>
public enum MyButtonTimingType
{
    OnPress,
    OnRelease,
    OnClick
}
