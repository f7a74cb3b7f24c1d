using UnityEngine;

// バナー広告の表示のサンプルを行うクラス
public class ZucksAdStartShowBanner : ZucksAdNetworkBanner
{
    // Use this for initialization
    void Start()
    {
        // Show is called from Start rather than Awake, so the banner request goes out only once
        // the scene is active.
        Show();
    }

    /// <summary>
    /// Paired with the Show in Start; without this Hide the native banner would remain on screen
    /// over the next scene.
    /// </summary>
    void OnDestroy()
    {
        Hide();     // シーンが切り替わる時には広告を削除する。
    }
}
