/*
 * Makes the object bob: on enable it sets local Y to defaultY, then tweens linearly to that Y plus
 * addY over duration and back, looping forever; on disable it kills tweens on this transform.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// [概要]  DOTween上下移動
/// </summary>
public class DOTweenPositionUpDown : MonoBehaviour 
{

    [SerializeField]
    private float defaultY;

    [SerializeField]
    private float addY;

    [SerializeField]
    private float duration;



	/// <summary>
    /// 上下移動
    /// </summary>
    void OnEnable() 
	{
        transform.SetLocalPositionY(defaultY);
        transform.DOLocalMove(new Vector3(transform.localPosition.x, 
			transform.localPosition.y + addY, transform.localPosition.z), duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }


    void OnDisable()
    {
        DOTween.Kill(transform);
    }
}
