/*
 * Sets the saved user to the ending with a given loop count, then taps through the ending scene
 * and checks the script lines it logs and the user saved afterwards. The two cases start at loop
 * counts 0 and 1 and expect 17 and 15 lines with different first and last lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingSceneTests : EngineTest
{
    [Theory]
    [InlineData(0, 17, "「…总算到１亿円了…」", "「还有5亿日元……今天也要努力营业！ 」")]
    [InlineData(1, 15, "「屋久佐先生！ 我拿５亿日元来了！ 」", "「还剩５亿…加油吧…」")]
    public void TapsWalkTheScriptToTopAndSaveTheNewDebt(int loopCount, int lineCount, string firstLine, string lastLine)
    {
        AppDataManager.IS.User.LoopCount = loopCount;
        AppDataManager.IS.User.IsEnding = true;
        AppDataManager.IS.SaveUser(true);
        Host.Reset();

        var scene = new EndingSceneHost();
        // The loop ends when RunUntilTap returns false or after 30 taps; each pass runs 1.5
        // seconds of 0.1-second frames before the tap.
        for (int taps = 0; scene.RunUntilTap() && taps < 30; taps++)
        {
            RunFrames(1.5f);
            scene.Tap();
        }

        Assert.True(EndingSceneHost.IsTopLoaded);
        // Substring(14) drops the 14-character "[LabelSerifu] " prefix; with the two count asserts
        // below, each script line must be logged exactly once.
        var lines = OutputLines().Where(line => line.StartsWith("[LabelSerifu] ")).Select(line => line.Substring(14)).ToArray();
        Assert.Equal(lineCount, lines.Distinct().Count());
        Assert.Equal(lineCount, lines.Length);
        Assert.Equal(firstLine, lines.First());
        Assert.Equal(lastLine, lines.Last());
        // The user is read after another reset, the same step that follows SaveUser above, so the
        // asserts check the state that lasts past it.
        Host.Reset();
        var user = AppDataManager.IS.User;
        Assert.Equal(500000000UL, user.Debt);
        Assert.Equal(loopCount + 1, user.LoopCount);
        Assert.False(user.IsEnding);
    }
}
