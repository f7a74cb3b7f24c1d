/*
 * Plays the ending cutscene as a numbered script. Each CtrlFlow call runs the action for the
 * current flowStep, then increments it and starts ctrlFlowCorutine, which runs any timed follow-up
 * for the new step number. A LoopCount of zero selects the first-ending script, and any other
 * value selects the later-loop script. That choice is made separately in CtrlFlow, the coroutine
 * and setTextData, so the three switches must stay aligned step for step. The narration background
 * blinks through TweenAlpha onFinished handlers that are swapped between EndBrainFlush and
 * NextCtrlFlow as the script moves on. The last step saves the new debt and loop count, fades out
 * and loads the Top scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EmdingScene : MonoBehaviour {
    #region フィールド
    /// <summary>新しい借金</summary>
    [SerializeField]
    int newDebt;

    /// <summary>
    /// Background shaken together with the boss and the speech bubble in the shake step.
    /// </summary>
    [SerializeField]
    GameObject bgObj;
    /// <summary>
    /// Red overlay that the shake step turns on; the coroutine turns it off again 1.5 seconds
    /// later.
    /// </summary>
    [SerializeField]
    GameObject redFlushObj;
    /// <summary>
    /// Boss root object. bossDispCtrl toggles it and drives its UISprite alpha through its
    /// TweenAlpha.
    /// </summary>
    [SerializeField]
    GameObject bossObj;
    /// <summary>
    /// The face and right-hand sprites are child sprites found in Awake; bossDispCtrl renames them
    /// from bossFaceID and bossHandID.
    /// </summary>
    UISprite bossFaceUIS;
    UISprite bossHandUIS;
    /// <summary>
    /// Speech bubble. Its LabelSerifu child receives the lines from setTextData, and its BtnTap
    /// child is the tap button.
    /// </summary>
    [SerializeField]
    GameObject serifuObj;
    UILabel serifuUIL;
    /// <summary>
    /// Tap button, hidden during the vibrate and shake steps and shown again by the coroutine after
    /// a delay.
    /// </summary>
    GameObject serifuBtn;
    /// <summary>
    /// Narration background. Its TweenAlpha duration is changed several times: text length / 5 in
    /// settingBrainWords, 0.1 s for blinking, then 1 s for the final fade.
    /// </summary>
    [SerializeField]
    GameObject brainWordsBgObj;
    /// <summary>
    /// Narration label that carries a TypewriterEffect; settingBrainWords fills in its text before
    /// the first step runs.
    /// </summary>
    [SerializeField]
    GameObject brainWordsLabelObj;

    /// <summary>
    /// Starts at 1 so that the odd/even test in EndBrainFlush begins with a forward play.
    /// </summary>
    int brainFlushCount = 1;
    /// <summary>
    /// Face and hand IDs are read by bossDispCtrl when it builds sprite names. Each step assigns
    /// them before calling bossDispCtrl.
    /// </summary>
    int bossFaceID;
    int bossHandID;
    /// <summary>
    /// Starts at 0 and is never reset, so EndRedFlush blinks only for its first five calls.
    /// </summary>
    int redFlushCount;
    /// <summary>
    /// Index of the next script step to run. CtrlFlow increments it after every call, whether or
    /// not a case matched.
    /// </summary>
    int flowStep;
    /// <summary>
    /// Index of the next dialogue line. Only setTextData advances it, independently of flowStep.
    /// </summary>
    int textStep;
    #endregion

    #region プロパティ
    #endregion

    #region MonoBehaviour

    /// <summary>
    /// FindChild returns null for a missing child name, and the chained GetComponent then throws,
    /// so these child names must exist under the serialized objects.
    /// </summary>
    void Awake() {
        bossFaceUIS = bossObj.transform.FindChild("Face").GetComponent<UISprite>();
        bossHandUIS = bossObj.transform.FindChild("HandR").GetComponent<UISprite>();
        serifuUIL = serifuObj.transform.FindChild("LabelSerifu").GetComponent<UILabel>();
        serifuBtn = serifuObj.transform.FindChild("BtnTap").gameObject;
        // The fade-in starts in Awake, before Start registers audio and runs the first script
        // step.
        MyEffect.FadeInNGUI();
    }

    void Start() {
        // Registers each clip that the script later plays or stops by key. BGM_youki is given a
        // fixed 0.7 volume rather than AppManager.IS.BGMVolume.
        MyAudioManager.IS.SetData("BGM_op", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
        MyAudioManager.IS.SetData("BGM_ed", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
        MyAudioManager.IS.SetData("BGM_youki", MyAudioType.Bgm, true, true, 0.7f);
        MyAudioManager.IS.SetData("BGM_account", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
        MyAudioManager.IS.SetData("SE_button", MyAudioType.SE, false, true, 1f);
        MyAudioManager.IS.SetData("SE_stop", MyAudioType.SE, false, true, 1f);
        MyAudioManager.IS.SetData("SE_stop2", MyAudioType.SE, false, true, 1f);
        MyAudioManager.IS.Play("BGM_op");

        // Sets the narration text and the background tween duration up front. The narration steps
        // later only activate these objects.
        settingBrainWords();

        // Runs step 0, which shows the first line and enables buttons, and leaves flowStep at 1.
        CtrlFlow();
    }

    #endregion

    #region その他のメソッド

    /// <summary>
    /// Renames the face and hand sprites from the current IDs; for example, bossFaceID 3 gives
    /// "boss2_face3". A face ID that MyMethod.IsEmpty reports as empty leaves the face unchanged.
    /// An empty hand ID hides the hand object, and the steps that want no hand assign 0. The boss
    /// object itself is then shown, hidden or faded according to dispState.
    /// </summary>
    void bossDispCtrl(string dispState = "", float fadeTime = 1f) {
        //顔を変更：顔ID指定時
        if (!MyMethod.IsEmpty(bossFaceID)) {
            bossFaceUIS.spriteName = "boss2_face" + bossFaceID;
        }
        //手を変更：手ID指定時
        if (!MyMethod.IsEmpty(bossHandID)) {
            bossHandUIS.spriteName = "boss2_hand" + bossHandID;
            bossHandUIS.gameObject.SetActive(true);
        } else {
            bossHandUIS.gameObject.SetActive(false);
        }
        //表示状態変更
        switch (dispState) {
            // An empty or unknown dispState reaches default and only updates the sprites. fadeTime
            // is used only by FadeIn and FadeOut.
            case "Show":
                bossObj.SetActive(true);
                break;
            case "Hide":
                bossObj.SetActive(false);
                break;
            case "FadeIn":
                // The object is deactivated while its alpha is reset to 0 and the tween is set up,
                // then reactivated, so it reappears starting from fully transparent.
                bossObj.SetActive(false);
                bossObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
                bossObj.GetComponent<TweenAlpha>().duration = fadeTime;
                bossObj.GetComponent<TweenAlpha>().PlayForward();
                bossObj.SetActive(true);
                break;
            case "FadeOut":
                // The object is left active after the reverse tween; only its alpha is faded back
                // down from 1.
                bossObj.SetActive(true);
                bossObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                bossObj.GetComponent<TweenAlpha>().duration = fadeTime;
                bossObj.GetComponent<TweenAlpha>().PlayReverse();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Parameterless public wrapper so that CtrlFlow can be used as an EventDelegate. The coroutine
    /// registers it on the narration background tween's onFinished and removes it from the
    /// typewriter's onFinished.
    /// </summary>
    public void NextCtrlFlow() {
        CtrlFlow();
    }

    /// <summary>
    /// onFinished handler for the narration background tween during the blink phase. Each finished
    /// tween starts the next one until the count passes 6, and then the script advances.
    /// </summary>
    public void EndBrainFlush() {
        // With the count starting at 1, calls 1, 3 and 5 play forward and calls 2, 4 and 6 play in
        // reverse, giving three blinks of 0.1 s fades. The seventh call finds the count at 7 and
        // runs CtrlFlow instead.
        if (brainFlushCount <= 6) {
            //奇数回なら点滅する
            if (brainFlushCount % 2 == 0) {
                brainWordsBgObj.GetComponent<TweenAlpha>().PlayReverse();

            }
            //偶数回なら戻す
            else {
                brainWordsBgObj.GetComponent<TweenAlpha>().PlayForward();
            }
            brainFlushCount++;
        } else {
            // Runs the step that removes this handler, so no further blinks are queued.
            CtrlFlow();
        }
    }

    /// <summary>
    /// Alternates the red overlay tween: counts 0, 2 and 4 play in reverse, and counts 1 and 3 play
    /// forward. From the sixth call on it does nothing and never advances the script.
    /// </summary>
    public void EndRedFlush() {
        if (redFlushCount <= 4) {
            //奇数回なら点滅する
            if (redFlushCount % 2 == 0) {
                redFlushObj.GetComponent<TweenAlpha>().PlayReverse();

            }
            //偶数回なら戻す
            else {
                redFlushObj.GetComponent<TweenAlpha>().PlayForward();
            }
            redFlushCount++;
        }
    }

    /// <summary>
    /// Runs exactly one script step per call, then increments flowStep and starts the coroutine.
    /// Calling it twice for one step skips a step.
    /// </summary>
    public void CtrlFlow() {
        //初回実行時
        if (AppDataManager.IS.User.LoopCount == 0) {
            // First-ending script, steps 0 to 21. It calls setTextData 17 times, which matches its
            // 17 dialogue lines.
            switch (flowStep) {
                case 0:
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 1:
                    MyAudioManager.IS.Play("SE_button");
                    serifuObj.SetActive(false);
                    // The boss fades in over 0.5 s with face 3 and hand 2 while the bubble is
                    // hidden. Nothing in this step advances the script by itself.
                    bossFaceID = 3;
                    bossHandID = 2;
                    bossDispCtrl("FadeIn", 0.5f);
                    break;

                case 2:
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 3:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 4:
                    // The music changes to the ending track and the narration background is shown.
                    // The coroutine for step 5 then waits 3.5 s before showing the narration text.
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("BGM_ed");
                    brainWordsBgObj.SetActive(true);
                    break;

                case 5:
                    //セリフフキダシの非表示
                    serifuObj.SetActive(false);
                    //ナレーションの出力を開始する（イベントデリゲートを登録する）
                    brainWordsBgObj.GetComponent<TweenAlpha>().duration = 0.1f;
                    // Set replaces any existing onFinished handlers with EndBrainFlush. The 0.1 s
                    // duration makes each blink short, and the chain starts when the step-6
                    // coroutine plays the tween in reverse.
                    EventDelegate.Set(brainWordsBgObj.GetComponent<TweenAlpha>().onFinished, EndBrainFlush);
                    break;

                case 6:
                    //ナレーションの出力終了イベントの削除
                    EventDelegate.Remove(brainWordsBgObj.GetComponent<TweenAlpha>().onFinished, EndBrainFlush);
                    //ナレーション表示終了で一旦背景は消す
                    brainWordsBgObj.GetComponent<TweenAlpha>().duration = 1f;
                    // This step is reached from EndBrainFlush, inside the tween's onFinished, once
                    // the blinks are done. The line is set here while the bubble is still hidden,
                    // and step 7 shows it.
                    bossFaceID = 1;
                    bossHandID = 0;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    break;

                case 7:
                    // Shows the bubble with the line that step 6 already prepared.
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 8:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 9:
                    MyAudioManager.IS.Play("SE_button");
                    MyAudioManager.IS.Play("BGM_account");
                    bossFaceID = 1;
                    bossHandID = 2;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 10:
                    MyAudioManager.IS.Play("SE_button");
                    bossFaceID = 1;
                    bossHandID = 2;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 11:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    // The tap button is hidden while the device vibrates. The coroutine for step
                    // 12 shows it again after 1 s.
                    serifuBtn.SetActive(false);
                    Handheld.Vibrate();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 12:
                    MyAudioManager.IS.Play("SE_button");
                    bossFaceID = 1;
                    bossHandID = 1;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 13:
                    // Stops the music and shakes the background, boss and bubble for 1.5 s
                    // (strength 20, vibrato 50, randomness 90, no snapping). The red overlay is
                    // turned on, and the step-14 coroutine clears it after the same 1.5 s.
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("SE_stop2");
                    setTextData();
                    serifuBtn.SetActive(false);
                    bgObj.transform.DOShakePosition(1.5f, 20f, 50, 90f, false);
                    bossObj.transform.DOShakePosition(1.5f, 20f, 50, 90f, false);
                    serifuObj.transform.DOShakePosition(1.5f, 20f, 50, 90f, false);
                    redFlushObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 14:
                    // Restarts the account track after step 13 stopped all background music.
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("BGM_account");
                    bossFaceID = 1;
                    bossHandID = 0;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 15:
                    MyAudioManager.IS.Play("SE_button");
                    bossFaceID = 1;
                    bossHandID = 0;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 16:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 17:
                    MyAudioManager.IS.Play("SE_button");
                    bossFaceID = 1;
                    bossHandID = 2;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 18:
                    // Replaces the current music with BGM_youki at its fixed registered volume.
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("BGM_youki");
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 19:
                    MyAudioManager.IS.Play("SE_button");
                    bossFaceID = 1;
                    bossHandID = 1;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 20:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 21:
                    MyAudioManager.IS.Play("SE_button");
                    // Final step. flowStep is still incremented and the coroutine still starts
                    // after endExec returns.
                    endExec();
                    //Scene遷移
                    break;
            }
        }
        //2回目以降実行時
        else {
            // Later-loop script, steps 0 to 19. It follows the same pattern with an extra dialogue
            // step at 4, so the narration, blink, vibrate and shake steps sit one number later
            // than in the first script. It calls setTextData 15 times, which matches its 15 lines.
            switch (flowStep) {
                case 0:
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 1:
                    MyAudioManager.IS.Play("SE_button");
                    serifuObj.SetActive(false);
                    bossFaceID = 3;
                    bossHandID = 2;
                    bossDispCtrl("FadeIn", 0.5f);
                    break;

                case 2:
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 3:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 4:
                    MyAudioManager.IS.Play("SE_button");
                    // The bubble is hidden and shown again around the boss update and the new
                    // line.
                    serifuObj.SetActive(false);
                    bossFaceID = 1;
                    bossHandID = 0;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 5:
                    // Same narration start as first-ending step 4. The coroutine waits at step 6
                    // here.
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("BGM_ed");
                    brainWordsBgObj.SetActive(true);
                    break;

                case 6:
                    //セリフフキダシの非表示
                    serifuObj.SetActive(false);
                    //ナレーションの出力を開始する（イベントデリゲートを登録する）
                    brainWordsBgObj.GetComponent<TweenAlpha>().duration = 0.1f;
                    // Registers the blink handler for the later loop. The step-7 coroutine starts
                    // the chain.
                    EventDelegate.Set(brainWordsBgObj.GetComponent<TweenAlpha>().onFinished, EndBrainFlush);
                    break;

                case 7:
                    //ナレーションの出力終了イベントの削除
                    EventDelegate.Remove(brainWordsBgObj.GetComponent<TweenAlpha>().onFinished, EndBrainFlush);
                    //ナレーション表示終了で一旦背景は消す
                    brainWordsBgObj.GetComponent<TweenAlpha>().duration = 1f;
                    bossFaceID = 1;
                    bossHandID = 1;
                    // Reached from EndBrainFlush after the blinks. The boss keeps face 1 with hand
                    // 1 here, unlike hand 0 in the first script.
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    break;

                case 8:
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 9:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 10:
                    MyAudioManager.IS.Play("SE_button");
                    MyAudioManager.IS.Play("BGM_account");
                    serifuObj.SetActive(false);
                    bossFaceID = 1;
                    bossHandID = 0;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 11:
                    MyAudioManager.IS.Play("SE_button");
                    serifuObj.SetActive(false);
                    bossFaceID = 3;
                    bossHandID = 2;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 12:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    // The tap button is hidden during the vibration and restored by the step-13
                    // coroutine.
                    serifuBtn.SetActive(false);
                    Handheld.Vibrate();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 13:
                    MyAudioManager.IS.Play("SE_button");
                    serifuObj.SetActive(false);
                    bossFaceID = 1;
                    bossHandID = 2;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 14:
                    // Same stop, shake and red overlay as first-ending step 13. The step-15
                    // coroutine clears them.
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("SE_stop2");
                    setTextData();
                    serifuBtn.SetActive(false);
                    bgObj.transform.DOShakePosition(1.5f, 20f, 50, 90f, false);
                    bossObj.transform.DOShakePosition(1.5f, 20f, 50, 90f, false);
                    serifuObj.transform.DOShakePosition(1.5f, 20f, 50, 90f, false);
                    redFlushObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 15:
                    MyAudioManager.IS.Play("SE_button");
                    MyAudioManager.IS.Play("BGM_account");
                    serifuObj.SetActive(false);
                    bossFaceID = 2;
                    bossHandID = 2;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 16:
                    MyAudioManager.IS.Play("SE_button");
                    serifuObj.SetActive(false);
                    bossFaceID = 1;
                    bossHandID = 2;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 17:
                    MyAudioManager.IS.Play("SE_button");
                    serifuObj.SetActive(false);
                    bossFaceID = 1;
                    bossHandID = 1;
                    bossDispCtrl("Show", 1f);
                    setTextData();
                    serifuObj.SetActive(true);
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 18:
                    MyAudioManager.IS.Play("SE_button");
                    setTextData();
                    MyButtonManager.IS.SetUseState(true);
                    break;

                case 19:
                    MyAudioManager.IS.Play("SE_button");
                    // Final step of the later loop. endExec increments LoopCount again.
                    endExec();
                    //Scene遷移
                    break;
            }

        }
        // Incremented after the switch, so the coroutine sees the next number. For example,
        // first-ending step 4 leaves flowStep at 5, which selects the 3.5 s narration wait.
        flowStep++;

        // Started on every call. For step numbers with no case, the coroutine ends at once. After
        // the final step, endExec has already raised LoopCount, so the coroutine takes the
        // later-loop branch with flowStep 22 or 20, matches no case and does nothing.
        StartCoroutine(ctrlFlowCorutine());
    }

    /// <summary>
    /// Runs the timed follow-up for the step that CtrlFlow has just finished. Each case number is
    /// one higher than the step it follows.
    /// </summary>
    IEnumerator ctrlFlowCorutine() {
        if (AppDataManager.IS.User.LoopCount == 0) {
            switch (flowStep) {

                case 5:
                    //3.5秒後にナレーションを出力する
                    yield return new WaitForSeconds(3.5f);
                    // Activating the label starts its TypewriterEffect at 5 characters per second.
                    brainWordsLabelObj.SetActive(true);
                    break;

                case 6:
                    //ナレーションが出力されてから3秒後に自爆スイッチを出す
                    yield return new WaitForSeconds(3f);
                    // Three seconds after step 5, the boss reappears, the music stops and the stop
                    // sound plays.
                    bossFaceID = 1;
                    bossHandID = 0;
                    bossDispCtrl("Show", 1f);
                    //自爆スイッチが出たら終了スイッチを上書きする
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("SE_stop");
                    // Removing NextCtrlFlow from the typewriter's onFinished and disabling the
                    // effect keeps the hidden narration from advancing the script again.
                    EventDelegate.Remove(brainWordsLabelObj.GetComponent<TypewriterEffect>().onFinished, NextCtrlFlow);
                    brainWordsLabelObj.GetComponent<TypewriterEffect>().enabled = false;
                    brainWordsLabelObj.SetActive(false);
                    // The first 0.1 s reverse play. When it finishes, EndBrainFlush runs and
                    // starts the blink chain.
                    brainWordsBgObj.GetComponent<TweenAlpha>().PlayReverse();
                    break;

                case 7:
                    //ブザー光らせ終了後にNextCtrlFlowを呼び出すイベントデリゲートを登録
                    yield return null;
                    // Step 6 ran inside the tween's onFinished through EndBrainFlush. Waiting one
                    // frame moves the handler swap out of that callback, and Set replaces
                    // EndBrainFlush with NextCtrlFlow.
                    EventDelegate.Set(brainWordsBgObj.GetComponent<TweenAlpha>().onFinished, NextCtrlFlow);
                    //EndBrainFlushが発動しないように暫定処置
                    yield return null;
                    // After a second frame, the background fades out over the 1 s duration from
                    // step 6. Its finish runs step 7.
                    brainWordsBgObj.GetComponent<TweenAlpha>().PlayReverse();
                    break;

                case 12:
                    yield return new WaitForSeconds(1f);
                    // Shows the tap button again 1 s after the vibration in step 11.
                    serifuBtn.SetActive(true);
                    break;

                case 14:
                    yield return new WaitForSeconds(1.5f);
                    // Clears the red overlay and restores the tap button once the 1.5 s shake from
                    // step 13 has ended.
                    redFlushObj.SetActive(false);
                    serifuBtn.SetActive(true);
                    break;
            }
        }
        //2回目以降実行時
        else {
            switch (flowStep) {
                case 6:
                    //3.5秒後にナレーションを出力する
                    yield return new WaitForSeconds(3.5f);
                    // Later-loop counterpart of first-ending case 5, one step later.
                    brainWordsLabelObj.SetActive(true);
                    yield break;

                case 7:
                    //ナレーションが出力されてから3秒後に自爆スイッチを出す
                    yield return new WaitForSeconds(3f);
                    bossFaceID = 1;
                    bossHandID = 0;
                    bossDispCtrl("Show", 1f);
                    //自爆スイッチが出たら終了スイッチを上書きする
                    MyAudioManager.IS.Stop(MyAudioType.Bgm);
                    MyAudioManager.IS.Play("SE_stop");
                    // Same teardown as first-ending case 6: the typewriter no longer advances the
                    // script, and the reverse play starts the blinks.
                    EventDelegate.Remove(brainWordsLabelObj.GetComponent<TypewriterEffect>().onFinished, NextCtrlFlow);
                    brainWordsLabelObj.GetComponent<TypewriterEffect>().enabled = false;
                    brainWordsLabelObj.SetActive(false);
                    brainWordsBgObj.GetComponent<TweenAlpha>().PlayReverse();
                    yield break;

                case 8:
                    //ブザー光らせ終了後にNextCtrlFlowを呼び出すイベントデリゲートを登録
                    yield return null;
                    // Same one-frame deferral as first-ending case 7, because step 7 here also
                    // runs from EndBrainFlush.
                    EventDelegate.Set(brainWordsBgObj.GetComponent<TweenAlpha>().onFinished, NextCtrlFlow);
                    //EndBrainFlushが発動しないように暫定処置
                    yield return null;
                    brainWordsBgObj.GetComponent<TweenAlpha>().PlayReverse();
                    yield break;

                case 13:
                    yield return new WaitForSeconds(1f);
                    // Restores the tap button 1 s after the step-12 vibration.
                    serifuBtn.SetActive(true);
                    yield break;

                case 15:
                    yield return new WaitForSeconds(1.5f);
                    // Clears the overlay after the step-14 shake.
                    redFlushObj.SetActive(false);
                    serifuBtn.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the next dialogue line and advances textStep. The lines follow call order, not
    /// flowStep, so adding or removing a setTextData call in CtrlFlow shifts every later line. A
    /// textStep past the last case leaves the label unchanged but still increments.
    /// </summary>
    private void setTextData() {
        // LoopCount is read on each call, the same as in CtrlFlow, so both counters select lines
        // from the same script.
        if (AppDataManager.IS.User.LoopCount == 0) {
            switch (textStep) {
                case 0:
                    serifuUIL.text = "「…总算到１亿円了…」";
                    break;

                case 1:
                    serifuUIL.text = "屋久佐「8000…9000…确实有１亿。 」";
                    break;

                case 2:
                    serifuUIL.text = "「这下欠的钱就还清了吧？」";
                    break;

                case 3:
                    serifuUIL.text = "屋久佐「说梦话还太早了吧？ 」";
                    break;

                case 4:
                    serifuUIL.text = "「哎？」";
                    break;

                case 5:
                    serifuUIL.text = "屋久佐「你确实还了“一亿日元”， 可是——」";
                    break;

                case 6:
                    serifuUIL.text = "屋久佐「我可没说过你欠的一亿是日元哦？ 」";
                    break;

                case 7:
                    serifuUIL.text = "「哎、难、难道…」";
                    break;

                case 8:
                    serifuUIL.text = "屋久佐「就是这样。 你欠下的不是“一亿日元”， 而是“一亿美元”！ 」";
                    break;

                case 9:
                    serifuUIL.text = "「怎么会这样啊啊啊啊啊！ ！ 」";
                    break;

                case 10:
                    serifuUIL.text = "屋久佐「不过， 上头认同了你的努力。 」";
                    break;

                case 11:
                    serifuUIL.text = "屋久佐「所以这次特别将120亿日元……」";
                    break;

                case 12:
                    serifuUIL.text = "「（…咽口水）」";
                    break;

                case 13:
                    serifuUIL.text = "屋久佐「便宜到5亿日元。」";
                    break;

                case 14:
                    serifuUIL.text = "「哎，真的吗！谢谢！！」";
                    break;

                case 15:
                    serifuUIL.text = "屋久佐「你好好加油吧。」";
                    break;

                case 16:
                    serifuUIL.text = "「还有5亿日元……今天也要努力营业！ 」";
                    break;
            }
        }
        //2回目以降実行時
        else {
            switch (textStep) {
                case 0:
                    serifuUIL.text = "「屋久佐先生！ 我拿５亿日元来了！ 」";
                    break;

                case 1:
                    serifuUIL.text = "屋久佐「３亿…４亿…确实有５亿日元。 」";
                    break;

                case 2:
                    serifuUIL.text = "「这下总算还清了吧！？」";
                    break;

                case 3:
                    serifuUIL.text = "屋久佐「是啊…欠的钱是还清了」";
                    break;

                case 4:
                    serifuUIL.text = "屋久佐「说梦话还太早了吧？ 」";
                    break;

                case 5:
                    serifuUIL.text = "「哎？」";
                    break;

                case 6:
                    serifuUIL.text = "屋久佐「欠“我个人的钱”还清了。 可是——」";
                    break;

                case 7:
                    serifuUIL.text = "屋久佐「还有欠债期间的利息。 」";
                    break;

                case 8:
                    serifuUIL.text = "「…难、难道…」";
                    break;

                case 9:
                    serifuUIL.text = "屋久佐「就是这样。 还有利息的５亿日元， 你也得还清。 」";
                    break;

                case 10:
                    serifuUIL.text = "「怎么会这样啊啊啊啊啊啊啊！ 」";
                    break;

                case 11:
                    serifuUIL.text = "屋久佐「不要吵， 不要叫！ 你可没有什么选择！ 」";
                    break;

                case 12:
                    serifuUIL.text = "屋久佐「放心吧， 我还会像往常一样讨债的。 」";
                    break;

                case 13:
                    serifuUIL.text = "屋久佐「你好好加油吧。」";
                    break;

                case 14:
                    serifuUIL.text = "「还剩５亿…加油吧…」";
                    break;

            }
        }
        // Incremented even when no case matched.
        textStep++;
    }

    /// <summary>
    /// Fills the narration label and makes the background tween last as long as the typewriter
    /// needs to type the whole text.
    /// </summary>
    private void settingBrainWords() {
        int charsPerSec = 5;
        //初期実行時
        if (AppDataManager.IS.User.LoopCount == 0) {
            // The string contains a newline, which counts toward Length in the duration
            // calculation below.
            brainWordsLabelObj.GetComponent<UILabel>().text = "成功了…总算是自由人了…" +
                                                               "\n" +
                                                               "取回丢掉的青春吧…！ ！ ";
            charsPerSec = 5;
            brainWordsLabelObj.GetComponent<TypewriterEffect>().charsPerSecond = charsPerSec;
            // The float cast avoids integer division. A 26-character text at 5 characters per
            // second gives 5.2 s rather than 5. Step 5 later overwrites this duration with 0.1 s
            // for the blinks.
            brainWordsBgObj.GetComponent<TweenAlpha>().duration = (float)brainWordsLabelObj.GetComponent<UILabel>().text.Length / charsPerSec;
        }
        //2周目以降
        else {
            // Same calculation as the first-ending text, with the later-loop narration.
            brainWordsLabelObj.GetComponent<UILabel>().text = "太好了…终于是自由人了…" +
                                                               "\n" +
                                                               "我一定要取回失去的青春——";
            charsPerSec = 5;
            brainWordsLabelObj.GetComponent<TypewriterEffect>().charsPerSecond = charsPerSec;
            brainWordsBgObj.GetComponent<TweenAlpha>().duration = (float)brainWordsLabelObj.GetComponent<UILabel>().text.Length / charsPerSec;
        }
    }

    //想定してなかったので、適当に作った
    void endExec() {
        //ローカルユーザーデータの更新
        AppDataManager.IS.User.Debt = (ulong)newDebt;
        // Debt has just been set from the serialized newDebt. Incrementing LoopCount makes every
        // switch in this class take the later-loop branch from now on, including the coroutine
        // started right after this step.
        AppDataManager.IS.User.LoopCount++;
        // The flag is cleared before the save below, so the saved user data no longer carries it.
        AppDataManager.IS.User.IsEnding = false;
        //ローカルユーザーデータ保存
        AppDataManager.IS.SaveUser(true);
        //フェードアウトの処理
        MyEffect.FadeOutNGUI();
        // Starts the delayed scene change while the NGUI fade-out runs.
        StartCoroutine(endExecCorutine());
    }

    /// <summary>
    /// Waits 1 second for the fade, then calls SetHostData before loading the Top scene.
    /// </summary>
    IEnumerator endExecCorutine() {
        yield return new WaitForSeconds(1);

        AppDataManager.IS.SetHostData();
        AppManager.IS.LoadScene("Top");
    }
    #endregion
}
