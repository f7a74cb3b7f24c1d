using System;

/// <summary>
/// The user's saved data.
/// </summary>
[Serializable]
public class UserData
{
    /// <summary>
    /// 所持金
    /// </summary>
    public ulong HaveMoney;

    /// <summary>
    /// 借金
    /// </summary>
    public ulong Debt;

    /// <summary>
    /// How many times the ending has been played.
    /// </summary>
    public int LoopCount;

    /// <summary>
    /// Whether the next scene is the ending.
    /// </summary>
    public bool IsEnding;
}
