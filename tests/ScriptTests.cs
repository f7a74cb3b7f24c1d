/*
 * Checks small game scripts on bare GameObjects: the up-and-down tween, the money label, the
 * banner, the button flags and the audio manager. Each test sets fields or saved data, advances
 * frames through RunFrames or Host.Frame, and then compares positions, label text or the logged
 * lines.
 */
using UnityEngine;
using Xunit;

public class ScriptTests : EngineTest
{
    [Fact]
    public void UpDownBobsBetweenDefaultYAndAddYUntilDisabled()
    {
        var obj = new GameObject("Arrow");
        // The fields are set while the object is inactive, and it is activated only afterwards, so
        // the bobbing starts from defaultY 2 with addY 10 and duration 1.
        obj.SetActive(false);
        var upDown = obj.AddComponent<DOTweenPositionUpDown>();
        EndingSceneHost.SetSerialized(upDown, "defaultY", 2f);
        EndingSceneHost.SetSerialized(upDown, "addY", 10f);
        EndingSceneHost.SetSerialized(upDown, "duration", 1f);
        obj.SetActive(true);

        Assert.Equal(2f, obj.transform.localPosition.y);
        RunFrames(0.5f);
        // Halfway through the 1-second move from 2 to 12 the y is 7; after 1 second it reaches 12
        // and then heads back down.
        Assert.Equal(7f, obj.transform.localPosition.y, 0.01f);
        RunFrames(0.5f);
        Assert.Equal(12f, obj.transform.localPosition.y, 0.01f);
        RunFrames(0.5f);
        Assert.Equal(7f, obj.transform.localPosition.y, 0.01f);
        // Once disabled the y stays at 7.
        obj.SetActive(false);
        RunFrames(0.5f);
        Assert.Equal(7f, obj.transform.localPosition.y, 0.01f);
    }

    [Fact]
    public void MoneyLabelShowsTheUsersMoneyInJapaneseUnits()
    {
        AppDataManager.IS.User.HaveMoney = 123456789;
        var obj = new GameObject("LabelMoney");
        var label = obj.AddComponent<UILabel>();
        obj.AddComponent<DebugHaveMoney>();
        Host.Frame(0.1f);

        // 123456789 is written in groups of four and ends with 円.
        Assert.Equal("1亿2345万6789円", label.text);
    }

    [Fact]
    public void BannerShowsOnStartAndHidesOnDestroy()
    {
        var obj = new GameObject("Banner");
        obj.AddComponent<ZucksAdStartShowBanner>();
        Host.Frame(0.1f);
        Object.Destroy(obj);

        // Exactly these two lines are logged: one after the first frame and one on Destroy.
        Assert.Equal(new[] { "[Zucks] banner shown", "[Zucks] banner hidden" }, OutputLines());
    }

    [Fact]
    public void ButtonManagerKeepsOneFlagForEachType()
    {
        // Turning UI off leaves Game on; the one-argument call turns UI back on.
        MyButtonManager.IS.SetUseState(false, MyButtonType.UI);
        Assert.False(MyButtonManager.IS.ChkUseState(MyButtonType.UI));
        Assert.True(MyButtonManager.IS.ChkUseState(MyButtonType.Game));
        MyButtonManager.IS.SetUseState(true);
        Assert.True(MyButtonManager.IS.ChkUseState(MyButtonType.UI));
    }

    [Fact]
    public void AudioManagerReplacesTheMusicAndStopsByType()
    {
        MyAudioManager.IS.SetData("BGM_op", MyAudioType.Bgm, true, true, 1f);
        MyAudioManager.IS.SetData("BGM_ed", MyAudioType.Bgm, true, true, 1f);
        MyAudioManager.IS.SetData("SE_button", MyAudioType.SE, false, true, 1f);
        MyAudioManager.IS.Play("BGM_op");
        MyAudioManager.IS.Play("BGM_ed");
        MyAudioManager.IS.Play("SE_button");
        MyAudioManager.IS.Stop(MyAudioType.Bgm);
        MyAudioManager.IS.Stop(MyAudioType.SE);

        // Playing a second BGM first logs a stop for the one playing, while the SE plays
        // alongside; each Stop by type stops only the sound of that type.
        Assert.Equal(new[] { "[Audio] play BGM_op", "[Audio] stop BGM_op", "[Audio] play BGM_ed", "[Audio] play SE_button",
            "[Audio] stop BGM_ed", "[Audio] stop SE_button" }, OutputLines());
    }
}
