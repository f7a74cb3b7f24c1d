// Stand-in for the Zucks ad network's banner: not its code. An ad service is not rebuilt: showing and
// hiding the banner are only logged, and no network is used.
using UnityEngine;

/// <summary>
/// The banner ad of the scene.
/// </summary>
public class ZucksAdNetworkBanner : MonoBehaviour
{
    public void Show()
    {
        Debug.Log("[Zucks] banner shown");
    }

    public void Hide()
    {
        Debug.Log("[Zucks] banner hidden");
    }
}
