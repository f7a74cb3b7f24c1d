using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it only marks the header object in the scene.
/// </summary>
public class CommonHeader : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
