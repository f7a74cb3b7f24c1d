/// <summary>
/// Small checks shared by the game's scripts.
/// </summary>
public static class MyMethod
{
    /// <summary>
    /// True for null or an empty string.
    /// </summary>
    public static bool IsEmpty(string value)
    {
        return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// True for zero, the ID that means none.
    /// </summary>
    public static bool IsEmpty(int value)
    {
        return value == 0;
    }
}
