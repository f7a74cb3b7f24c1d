using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The use limit of the buttons, one flag for each button type; every type may be used at first.
/// </summary>
public class MyButtonManager : SingletonMonoBehaviour<MyButtonManager>
{
    private HashSet<MyButtonType> lockedTypes = new HashSet<MyButtonType>();

    /// <summary>
    /// Whether buttons of that type may be used.
    /// </summary>
    public bool ChkUseState(MyButtonType buttonType)
    {
        return !lockedTypes.Contains(buttonType);
    }

    /// <summary>
    /// Lets buttons of that type be used, or not.
    /// </summary>
    public void SetUseState(bool isUse, MyButtonType buttonType)
    {
        if (isUse)
        {
            lockedTypes.Remove(buttonType);
        }
        else
        {
            lockedTypes.Add(buttonType);
        }
    }

    /// <summary>
    /// Lets buttons of every type be used, or not.
    /// </summary>
    public void SetUseState(bool isUse)
    {
        foreach (MyButtonType buttonType in Enum.GetValues(typeof(MyButtonType)))
        {
            SetUseState(isUse, buttonType);
        }
    }

    /// <summary>
    /// Writes the flags to the log.
    /// </summary>
    public void LogFlag()
    {
        var flags = new List<string>();
        foreach (MyButtonType buttonType in Enum.GetValues(typeof(MyButtonType)))
        {
            flags.Add(buttonType + ": " + ChkUseState(buttonType));
        }
        Debug.Log("[MyButtonManager] " + string.Join(", ", flags));
    }
}
