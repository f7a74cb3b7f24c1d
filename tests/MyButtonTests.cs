/*
 * Drives a MyButton on a child object by sending it the OnClick and OnPress messages and checks
 * what reaches the Receiver on its parent. The constructor sets the button to act on click and to
 * call Take on its parent, and each test changes one setting and watches the received values, the
 * sprite colour or the logged audio lines. secondsUntilReceived measures how many 0.1-second
 * frames pass before a click's message arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MyButtonTests : EngineTest
{
    /// <summary>
    /// Records the messages that a button sends it.
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        public readonly List<object> received = new List<object>();

        /// <summary>
        /// Take is private and is reached only by its name, so it records whatever argument a
        /// message carries, null included.
        /// </summary>
        void Take(object value)
        {
            received.Add(value);
        }
    }

    private readonly Receiver receiver;
    private readonly GameObject buttonObj;
    private readonly MyButton button;

    public MyButtonTests()
    {
        var parent = new GameObject("Parent");
        receiver = parent.AddComponent<Receiver>();
        buttonObj = new GameObject("Button");
        buttonObj.transform.SetParent(parent.transform);
        buttonObj.AddComponent<UISprite>();
        button = buttonObj.AddComponent<MyButton>();
        EndingSceneHost.SetSerialized(button, "buttonTimingType", MyButtonTimingType.OnClick);
        button.SetMethod(MyButtonTargetType.Parrent, null, "Take");
        // One 0.1-second frame runs before any test sends a message.
        Host.Frame(0.1f);
    }

    /// <summary>
    /// Clicks once, then advances 0.1-second frames until the receiver holds something; a message
    /// that never comes stops the loop at 5 seconds.
    /// </summary>
    private float secondsUntilReceived()
    {
        buttonObj.SendMessage("OnClick");
        float seconds = 0f;
        for (; receiver.received.Count == 0 && seconds < 5f; seconds += 0.1f)
        {
            Host.Frame(0.1f);
        }
        return seconds;
    }

    [Fact]
    public void ClickSendsTheHandlerWithItsArgumentToTheTarget()
    {
        // The first click carries no argument, so the receiver records null.
        buttonObj.SendMessage("OnClick");
        button.SetMethod(MyButtonTargetType.ObjectSelect, receiver.gameObject, null, MyButtonArgumentType.Int, null, 7);
        buttonObj.SendMessage("OnClick");
        button.SetIntArgument(9);
        buttonObj.SendMessage("OnClick");
        var other = new GameObject("Other").AddComponent<Receiver>();
        // Passing null as the function name keeps Take, so the other receiver gets 8 and the first
        // one nothing.
        button.SetMethod(MyButtonTargetType.ObjectSelect, other.gameObject, null, MyButtonArgumentType.Int, null, 8);
        buttonObj.SendMessage("OnClick");
        button.SetMethod(MyButtonTargetType.Parrent, null, null, MyButtonArgumentType.String, "abc");
        buttonObj.SendMessage("OnClick");

        Assert.Equal(new object[] { null, 7, 9, "abc" }, receiver.received);
        Assert.Equal(new object[] { 8 }, other.received);
    }

    [Fact]
    public void PressTintsTheSpriteUnlessColorIsOff()
    {
        var sprite = buttonObj.GetComponent<UISprite>();
        buttonObj.SendMessage("OnPress", true);
        // Pressing halves the red channel to 0.5 and releasing brings it back to 1.
        Assert.Equal(0.5f, sprite.color.r);
        buttonObj.SendMessage("OnPress", false);
        Assert.Equal(1f, sprite.color.r);

        button.SetColorFlg(false);
        buttonObj.SendMessage("OnPress", true);
        Assert.Equal(1f, sprite.color.r);
    }

    [Fact]
    public void LimitRefusesTapsUntilReleasedAndAnEmptyNameSendsNothing()
    {
        EndingSceneHost.SetSerialized(button, "flagLimit", true);
        // With flagLimit on, the first click goes through and the second is refused, until
        // SetUseState(true, UI) lets the next one through.
        buttonObj.SendMessage("OnClick");
        buttonObj.SendMessage("OnClick");
        Assert.Single(receiver.received);
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
        buttonObj.SendMessage("OnClick");
        Assert.Equal(2, receiver.received.Count);

        // A blank function name sends nothing at all.
        EndingSceneHost.SetSerialized(button, "functionName", "");
        buttonObj.SendMessage("OnClick");
        Assert.Equal(2, receiver.received.Count);
    }

    [Fact]
    public void SoundWaitTakesTheClipLength()
    {
        MyAudioManager.IS.SetData("SE_button", MyAudioType.SE, false, true, 1f);
        EndingSceneHost.SetSerialized(button, "audioName", "SE_button");
        EndingSceneHost.SetSerialized(button, "isAudioWait", true);

        // The message waits for the clip to finish, which the range puts near 0.5 seconds.
        Assert.InRange(secondsUntilReceived(), 0.45f, 0.55f);
        Assert.Contains("[Audio] play SE_button", OutputLines());
    }

    [Fact]
    public void FadeOutStopsTheMusicAndWaitsForTheFade()
    {
        MyAudioManager.IS.SetData("BGM_op", MyAudioType.Bgm, true, true, 1f);
        MyAudioManager.IS.Play("BGM_op");
        EndingSceneHost.SetSerialized(button, "isFadeOutScene", true);
        EndingSceneHost.SetSerialized(button, "isFadeOutBGMStop", true);

        // With fade-out set, the message comes about 1.8 seconds after the click, and the music is
        // stopped on the way.
        Assert.InRange(secondsUntilReceived(), 1.75f, 1.85f);
        Assert.Contains("[Audio] stop BGM_op", OutputLines());
    }
}
