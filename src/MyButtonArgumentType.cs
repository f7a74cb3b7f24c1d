/// <summary>
/// The argument a button sends with its message.
/// </summary>
public enum MyButtonArgumentType
{
    None,
    Int,
    String
}
