/*
 * Button component that tints its UISprite while pressed and, on a click that passes the
 * MyButtonManager use check and has a function name, runs a coroutine. That coroutine resolves the
 * target object, may pulse the scale, stop BGM, play a sound and wait, fade the screen out and
 * wait, then sends functionName to the target with an optional int or string argument. Inspector
 * fields hold the configuration; SetMethod, SetIntArgument and SetColorFlg change it from code.
 */
using System;
using System.Collections;
using System.Reflection;
using DG.Tweening;
using EasyEditor;
using UnityEngine;

/// <summary>
/// <para>[ボタン制御]</para>
/// <para> OnPress時カラー変更</para>
/// <para> OnClick時[Tween表示] + 音制御</para>
/// <para>  SetMethod + 高速タップ対応</para>
/// <para>  FadeOut</para>
/// <para> +Error表示</para>
/// </summary>
[AddComponentMenu("My/MyButton")]
[ExecuteInEditMode]
public class MyButton : MonoBehaviour
{
    /// <summary>
    /// Cached in Start; color changes are skipped while it is null.
    /// </summary>
    private UISprite uiSprite;
    /// <summary>
    /// When true, clicks are gated by and update the use state MyButtonManager keeps for
    /// buttonType.
    /// </summary>
    [SerializeField]
    private bool flagLimit;
    [SerializeField]
    private MyButtonType buttonType;

    [SerializeField]
    [Inspector(group = "Timing Settings")]
    private MyButtonTimingType buttonTimingType;
    /// <summary>
    /// buttonExec replaces this for AppManager, SceneManager, Self and Parrent targets.
    /// </summary>
    [SerializeField]
    [Visibility("targetType", MyButtonTargetType.ObjectSelect)]
    private GameObject targetObj = null;
    [SerializeField]
    private string functionName = null;

    [SerializeField]
    [Inspector(group = "Argument Settings")]
    private MyButtonArgumentType argumentType;
    [SerializeField]
    [Visibility("argumentType", MyButtonArgumentType.Int)]
    private int intArg = 0;
    [SerializeField]
    [Visibility("argumentType", MyButtonArgumentType.String)]
    private string stringArg;
    [SerializeField]
    [Inspector(group = "Audio Settings")]
    private MyButtonTimingType audioTimingType;
    [SerializeField]
    private string audioName;
    [SerializeField]
    private bool isAudioWait = false;
    /// <summary>
    /// Seconds to wait after starting the sound; when isAudioWait is set it is overwritten with the
    /// clip length on each run.
    /// </summary>
    [SerializeField]
    [Visibility("isAudioWait", false)]
    private float audioWaitTime;
    [SerializeField]
    [Inspector(group = "Color Settings")]
    private bool isColor = true;
    [SerializeField]
    [Visibility("isColor", true)]
    private Color normalColor = new Color(1, 1, 1, 1);
    [SerializeField]
    [Visibility("isColor", true)]
    private Color pressedColor = new Color(0.5f, 0.5f, 0.5f, 1);
    [SerializeField]
    [Inspector(group = "Method Settings")]
    private MyButtonTargetType targetType = MyButtonTargetType.SceneManager;
    [SerializeField]
    [Inspector(group = "TweenScale")]
    private bool isTweenScale = false;
    [SerializeField]
    [Inspector(group = "FadeOut")]
    private bool isFadeOutScene = false;
    [SerializeField]
    [Visibility("isFadeOutScene", true)]
    private bool isFadeOutBGMStop = false;
    [SerializeField]
    [Visibility("isFadeOutScene", true)]
    private float fadeWaitTime = 0.8f;
    [SerializeField]
    [Visibility("isFadeOutScene", true)]
    private float fadePlayTime = 1;



    /// <summary>
    /// ExecuteInEditMode makes this also run in the editor, so the normal color shows there too.
    /// </summary>
    private void Start()
    {
        uiSprite = GetComponent<UISprite>();
        setColor(false);
    }



    /// <summary>
    /// 押下時カラーを変更する
    /// </summary>
    void OnPress(bool bIsPress)
    {
        // The tint follows the press state whatever the timing type, before any early return.
        setColor(bIsPress);

        if (buttonTimingType == MyButtonTimingType.OnClick)
        {
            return;
        }

        if (!chkUseLimit())
        {
            return;
        }

        if (MyMethod.IsEmpty(functionName))
        {
            Debug.LogError("[" + GetType().Name + "][" + MethodBase.GetCurrentMethod().Name + "]: FunctioName None");
            return;
        }
    }



    void OnClick()
    {
        // Execution happens here for every timing type except OnPress and OnRelease.
        if (buttonTimingType == MyButtonTimingType.OnPress || buttonTimingType == MyButtonTimingType.OnRelease)
        {
            return;
        }

        if (!chkUseLimit())
        {
            return;
        }

        if (MyMethod.IsEmpty(functionName))
        {
            Debug.LogError("[" + GetType().Name + "][" + MethodBase.GetCurrentMethod().Name + "]: FunctioName None");
            return;
        }

        // The use state is changed before the coroutine starts, so with flagLimit a tap arriving
        // during the waits below is checked against the state just set.
        chgUseLimit();
        StartCoroutine(buttonExec());
    }



    /// <summary>
    /// ボタン処理を実行する
    /// </summary>
    private IEnumerator buttonExec()
    {
        // Resolved on each run; FindGameObjectWithTag returns null when no active object carries
        // the tag, which the check below reports.
        switch (targetType)
        {
            case MyButtonTargetType.AppManager:
                targetObj = GameObject.FindGameObjectWithTag("AppManager");
                break;
            case MyButtonTargetType.SceneManager:
                targetObj = GameObject.FindGameObjectWithTag("SceneManager");
                break;
            case MyButtonTargetType.Self:
                targetObj = gameObject;
                break;
            case MyButtonTargetType.Parrent:
                targetObj = transform.parent.gameObject;
                break;
        }

        if (targetObj == null)
        {
            Debug.LogError("[" + GetType().Name + "][" + MethodBase.GetCurrentMethod().Name + "]: targetObj Null");
            yield break;
        }

        // Pulses the button between its current scale and 1.1 every 0.1 s, repeating indefinitely.
        if (isTweenScale)
        {
            DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
            transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }

        if (isFadeOutScene && isFadeOutBGMStop)
        {
            MyAudioManager.IS.Stop(MyAudioType.Bgm, true);
        }

        // The wait runs only when a sound name is set; e.g. with a 0.5 s clip and isAudioWait the
        // message is delayed 0.5 s.
        if (!MyMethod.IsEmpty(audioName))
        {
            if (isAudioWait)
            {
                audioWaitTime = MyAudioManager.IS.GetPlayLength(audioName);
            }
            MyAudioManager.IS.Play(audioName);
            yield return new WaitForSeconds(audioWaitTime);
        }

        // Waits out the fade plus its delay, 1.8 s with the defaults of 1 and 0.8, before sending
        // the message.
        if (isFadeOutScene)
        {
            MyEffect.FadeOutNGUI(fadePlayTime, fadeWaitTime, 99999);
            yield return new WaitForSeconds(fadePlayTime + fadeWaitTime);
        }

        // SendMessage calls functionName on every script of the target; String and Int pass their
        // value, None sends without one, and Unity logs an error when no receiver exists.
        if (argumentType != MyButtonArgumentType.None)
        {
            if (argumentType == MyButtonArgumentType.String)
            {
                targetObj.SendMessage(functionName, stringArg);
            }
            else if (argumentType == MyButtonArgumentType.Int)
            {
                targetObj.SendMessage(functionName, intArg);
            }
        }
        else
        {
            targetObj.SendMessage(functionName);
        }
    }



    /// <summary>
    /// 押下状態に応じてカラーを設定する
    /// </summary>
    private void setColor(bool bIsTapOn)
    {
        // A no-op when tinting is off or no UISprite was found.
        if (isColor && uiSprite != null)
        {
            if (bIsTapOn)
            {
                uiSprite.color = pressedColor;
            }
            else
            {
                uiSprite.color = normalColor;
            }
        }
    }



    /// <summary>
    /// 使用制限を確認する
    /// </summary>
    private bool chkUseLimit()
    {
        // Blocks only when limiting is on and the manager reports this button type as unusable.
        if (flagLimit && !MyButtonManager.IS.ChkUseState(buttonType))
        {
            return false;
        }
        return true;
    }



    /// <summary>
    /// 使用制限を変更する
    /// </summary>
    private void chgUseLimit()
    {
        if (flagLimit)
        {
            // Only UI and Game buttons are marked unusable; other types just log the manager's
            // flags.
            switch (buttonType)
            {
                case MyButtonType.UI:
                case MyButtonType.Game:
                    MyButtonManager.IS.SetUseState(false, buttonType);
                    break;
            }
            MyButtonManager.IS.LogFlag();
        }
    }



    /// <summary>
    /// 実行するメソッドを設定する
    /// </summary>
    public void SetMethod(MyButtonTargetType targetType = default(MyButtonTargetType), GameObject targetObj = null, string functionName = null,
        MyButtonArgumentType argumentType = MyButtonArgumentType.None, string stringArg = null, int intArg = 0)
    {
        // The stored target type changes only when it differs from the argument; isChanged records
        // that.
        bool isChanged = true;

        // The new target object is always taken; the lookup below runs only when the type differs.
        this.targetObj = targetObj;
        if (this.targetType != targetType)
        {
            this.targetType = targetType;
        }
        else
        {
            isChanged = false;
        }

        if (isChanged)
        {
            switch (this.targetType)
            {
                case MyButtonTargetType.AppManager:
                    targetObj = GameObject.FindGameObjectWithTag("AppManager");
                    break;
                case MyButtonTargetType.SceneManager:
                    targetObj = GameObject.FindGameObjectWithTag("SceneManager");
                    break;
                case MyButtonTargetType.Self:
                    targetObj = gameObject;
                    break;
                case MyButtonTargetType.Parrent:
                    targetObj = transform.parent.gameObject;
                    break;
            }
        }

        // An empty function name keeps the current one, while the argument type and values are
        // always replaced, so calling with defaults resets them to None, null and 0.
        if (!MyMethod.IsEmpty(functionName))
        {
            this.functionName = functionName;
        }

        this.argumentType = argumentType;
        this.stringArg = stringArg;
        this.intArg = intArg;
    }



    /// <summary>
    /// Takes effect on the next message sent, since buttonExec reads intArg when it runs.
    /// </summary>
    public void SetIntArgument(int intArg)
    {
        this.intArg = intArg;
    }



    /// <summary>
    /// Turning this off stops further tinting but leaves the sprite's current color as it is.
    /// </summary>
    public void SetColorFlg(bool isFlg)
    {
        isColor = isFlg;
    }
}
