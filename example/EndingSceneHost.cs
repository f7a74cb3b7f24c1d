using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part for the ending scene: builds the objects that the scene file holds, runs frames
/// of 1/30 s of game time, taps the tap button and prints each visible label's text when it changes.
/// </summary>
public class EndingSceneHost
{
    private const float FRAME_TIME = 1f / 30f;
    private const int MAX_FRAMES_WITHOUT_TAP = 1800;
    private readonly GameObject tapButton;
    private readonly List<UILabel> labels = new List<UILabel>();
    private readonly Dictionary<UILabel, string> shownTexts = new Dictionary<UILabel, string>();

    /// <summary>
    /// Builds the scene as its file would, with the serialized fields set as the inspector would.
    /// </summary>
    public EndingSceneHost()
    {
        var appManagerObj = create("AppManager", null, true);
        appManagerObj.tag = "AppManager";
        appManagerObj.AddComponent<AppManager>();

        var sceneObj = create("EmdingScene", null, false);
        sceneObj.tag = "SceneManager";
        var scene = sceneObj.AddComponent<EmdingScene>();
        SetSerialized(scene, "newDebt", 500000000);
        var bgObj = create("Bg", null, true);
        bgObj.AddComponent<UISprite>();
        SetSerialized(scene, "bgObj", bgObj);
        SetSerialized(scene, "redFlushObj", fader(create("RedFlush", null, false), 0.1f, scene.EndRedFlush));
        var bossObj = fader(create("Boss", null, false), 1f, scene.NextCtrlFlow);
        create("Face", bossObj, true).AddComponent<UISprite>();
        create("HandR", bossObj, true).AddComponent<UISprite>();
        SetSerialized(scene, "bossObj", bossObj);

        var serifuObj = create("Serifu", null, false);
        labels.Add(create("LabelSerifu", serifuObj, true).AddComponent<UILabel>());
        tapButton = create("BtnTap", serifuObj, true);
        tapButton.AddComponent<UISprite>();
        var button = tapButton.AddComponent<MyButton>();
        SetSerialized(button, "flagLimit", true);
        SetSerialized(button, "buttonType", MyButtonType.UI);
        SetSerialized(button, "buttonTimingType", MyButtonTimingType.OnClick);
        SetSerialized(button, "targetType", MyButtonTargetType.SceneManager);
        SetSerialized(button, "functionName", "CtrlFlow");
        var arrow = create("Arrow", tapButton, true).AddComponent<DOTweenPositionUpDown>();
        SetSerialized(arrow, "defaultY", -40f);
        SetSerialized(arrow, "addY", 10f);
        SetSerialized(arrow, "duration", 0.5f);
        SetSerialized(scene, "serifuObj", serifuObj);

        SetSerialized(scene, "brainWordsBgObj", fader(create("BrainWordsBg", null, false), 1f, scene.NextCtrlFlow));
        var brainWordsLabelObj = create("BrainWords", null, false);
        labels.Add(brainWordsLabelObj.AddComponent<UILabel>());
        EventDelegate.Add(brainWordsLabelObj.AddComponent<TypewriterEffect>().onFinished, scene.NextCtrlFlow);
        SetSerialized(scene, "brainWordsLabelObj", brainWordsLabelObj);

        var headerObj = create("Header", null, true);
        headerObj.AddComponent<CommonHeader>();
        var moneyObj = create("LabelMoney", headerObj, true);
        labels.Add(moneyObj.AddComponent<UILabel>());
        moneyObj.AddComponent<DebugHaveMoney>();
        create("Banner", null, true).AddComponent<ZucksAdStartShowBanner>();

        sceneObj.SetActive(true);
    }

    /// <summary>
    /// Whether the scene "Top" has loaded.
    /// </summary>
    public static bool IsTopLoaded
    {
        get { return SceneManager.GetActiveScene().name == "Top"; }
    }

    /// <summary>
    /// Sets a serialized field, private ones too, as the engine's serializer would.
    /// </summary>
    public static void SetSerialized(object target, string fieldName, object value)
    {
        target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Runs frames until the scene waits for a tap: true then; false once "Top" has loaded, or after
    /// a minute of game time with neither.
    /// </summary>
    public bool RunUntilTap()
    {
        for (int frame = 0; frame < MAX_FRAMES_WITHOUT_TAP; frame++)
        {
            Host.Frame(FRAME_TIME);
            showLabels();
            if (IsTopLoaded)
            {
                return false;
            }
            if (tapButton.activeInHierarchy && MyButtonManager.IS.ChkUseState(MyButtonType.UI))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One tap on the tap button, delivered as NGUI's camera would.
    /// </summary>
    public void Tap()
    {
        tapButton.SendMessage("OnPress", true);
        tapButton.SendMessage("OnPress", false);
        tapButton.SendMessage("OnClick");
    }

    private void showLabels()
    {
        foreach (var label in labels)
        {
            string shownText;
            shownTexts.TryGetValue(label, out shownText);
            if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text) && label.text != shownText)
            {
                shownTexts[label] = label.text;
                Console.WriteLine("[" + label.gameObject.name + "] " + label.text);
            }
        }
    }

    private static GameObject create(string name, GameObject parent, bool active)
    {
        var obj = new GameObject(name);
        obj.SetActive(active);
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform);
        }
        return obj;
    }

    private static GameObject fader(GameObject obj, float duration, EventDelegate.Callback onFinished)
    {
        obj.AddComponent<UISprite>();
        var tween = obj.AddComponent<TweenAlpha>();
        tween.from = 0f;
        tween.to = 1f;
        tween.duration = duration;
        EventDelegate.Add(tween.onFinished, onFinished);
        return obj;
    }
}
