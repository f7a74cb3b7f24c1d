using System.IO;
using UnityEngine;

/// <summary>
/// Holds the user's data and keeps it in the save file under Application.persistentDataPath.
/// </summary>
public class AppDataManager : SingletonMonoBehaviour<AppDataManager>
{
    private UserData user;

    /// <summary>
    /// The user's data, read from the save file on first use (a new user where there is none).
    /// </summary>
    public UserData User
    {
        get
        {
            if (user == null)
            {
                SetHostData();
            }
            return user;
        }
    }

    /// <summary>
    /// Writes User to the save file.
    /// </summary>
    public void SaveUser(bool flag)
    {
        File.WriteAllText(savePath, JsonUtility.ToJson(User));
    }

    /// <summary>
    /// Reads the save back into User, so that the next scene starts from what was just saved.
    /// </summary>
    public void SetHostData()
    {
        user = File.Exists(savePath) ? JsonUtility.FromJson<UserData>(File.ReadAllText(savePath)) : new UserData();
    }

    private static string savePath
    {
        get { return Path.Combine(Application.persistentDataPath, "UserData.json"); }
    }
}
