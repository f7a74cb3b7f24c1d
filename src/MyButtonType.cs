/// <summary>
/// The kinds of button that the use limit tells apart.
/// </summary>
public enum MyButtonType
{
    UI,
    Game
}
