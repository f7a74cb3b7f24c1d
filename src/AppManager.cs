using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The app's manager on the object tagged "AppManager": settings shared by every scene, and scene changes.
/// </summary>
public class AppManager : SingletonMonoBehaviour<AppManager>
{
    [SerializeField]
    private float bgmVolume = 0.5f;

    /// <summary>
    /// The music volume.
    /// </summary>
    public float BGMVolume
    {
        get { return bgmVolume; }
    }

    /// <summary>
    /// Loads the named scene.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
