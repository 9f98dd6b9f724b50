/*
 * Tests the startup flow by feeding scripted inputs to Play.run and checking the printed screens;
 * each test calls Play.install first.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void firstLaunchPlaysTheOpeningIntoTheGameAndLaterLaunchesGoHome()
    {
        Play.install();
        var output = Play.run(Enumerable.Repeat("next", 9).Append("wait 2"));
        // Nine "next" inputs split the output into ten pieces: piece 0 is the first screen and
        // piece 9 is what follows the ninth input.
        var screens = output.Split("> next");
        Assert.StartsWith("[StoryScene]", screens[0]);
        Assert.Contains("text: 我は 天上の神", screens[1]);
        Assert.Contains("image: [Textures/story01]", screens[1]);
        Assert.Contains("image: [Textures/story02]", screens[4]);
        Assert.Contains("text: 完成間近の プロジェクトが", screens[8]);
        Assert.Contains("image: [Textures/story03]", screens[8]);
        Assert.StartsWith("\n[MainDotScene]", screens[9]);
        Assert.Contains("textMsg: 人間どもの 塔のてっぺんが", Play.last(output));

        // Runs with no input, relying on state left by the first run.
        var second = Play.run();
        Assert.Contains("[HomeScene]", second);
        Assert.DoesNotContain("[StoryScene]", second);
    }

    [Fact]
    public void theOpeningSeenAgainAfterItIsFinishedGoesHome()
    {
        Play.install();
        Assert.Contains("[HomeScene]", Play.last(Play.run(replay())));
    }

    static IEnumerable<string> replay()
    {
        for (int i = 0; i < 8; i++)
        {
            yield return "next";
        }
        // Runs lazily, between the eighth and ninth inputs, so only the last "next" sees the
        // opening as finished.
        PrefUtils.saveOpeningFinished();
        yield return "next";
    }
}
