/*
 * Each test launches the game through Play with a list of typed commands, then checks the printed
 * screens and the saved prefs. installGame gives each test a fresh install whose opening is marked
 * finished and whose chosen book is opened. Output split on "\n> " yields one piece per command:
 * piece 0 is what showed before the first command, and piece k begins with the k-th command's
 * text. play() and survive() are lazy iterators, so each command is computed only when the run
 * asks for it. That lets them react to Play.highestHead at that moment.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
    /// <summary>
    /// These five commands start a game and tap through the tutorial, so they serve as the prefix
    /// of every game run below.
    /// </summary>
    static readonly string[] TUTORIAL = { "goGame", "wait 2", "tap", "tap", "tap" };

    static string installGame(string book)
    {
        var folder = Play.install();
        PrefUtils.saveOpeningFinished();
        // The book is opened as well as saved as the theme, so the launch has an opened book to
        // play.
        GameManager.openBook(book);
        PrefUtils.saveTheme(book);
        return folder;
    }

    [Theory]
    [InlineData("book_normal", "Normal")]
    [InlineData("book_dot", "Dot")]
    [InlineData("book_se", "Se")]
    [InlineData("book_horror", "Horror")]
    public void theTutorialPlaysTheChosenBookAndScoresItsTowers(string book, string theme)
    {
        installGame(book);
        // Here screens[2] follows "wait 2", screens[3] through screens[5] follow the three taps,
        // and screens[6] follows "wait 1".
        var screens = Play.run("goGame", "wait 2", "tap", "tap", "tap", "wait 1").Split("\n> ");
        Assert.Contains("sound: Sounds/" + theme + "/bgm_stage (loop)", screens[1]);
        Assert.Contains("[Prefabs/" + theme + "/Kuma] (-2.0, 4.7)", screens[2]);
        Assert.Contains("textMsg: 人間どもの 塔のてっぺんが", screens[2]);
        Assert.Contains("textMsg: 雷は 一番高い塔に", screens[3]);
        // The doubled backslash matches a literal backslash-n, so the score text is printed with
        // its newline escaped.
        Assert.Contains("ScoreText(Clone): かなりギリギリ！\\n+66", screens[3]);
        Assert.Contains("sound: Sounds/" + theme + "/se_thunder", screens[3]);
        Assert.Contains("ScoreText(Clone): かなりギリギリ！\\n+50", screens[4]);
        Assert.Contains("textMsg: さあ 人間ども", screens[5]);
        Assert.Contains("textSoul: 156", screens[6]);
        // A single game on a fresh install counts as one play.
        Assert.Equal(1, PrefUtils.loadPlayCnt());
    }

    [Fact]
    public void thunderScoresBetweenTheLinesAndFailsBelowTheBlueOne()
    {
        installGame("book_normal");
        var screens = Play.run(play()).Split("\n> ");
        // The search starts at index 6, the first screen after the tutorial, so it finds the first
        // tap of play(). That tap is made as soon as any head reaches -4.
        var failed = System.Array.FindIndex(screens, TUTORIAL.Length + 1, screen => screen.StartsWith("tap"));
        Assert.Contains("ScoreText(Clone): Notギリギリ", screens[failed]);
        Assert.Contains("textMsg: ギギギギリギリを狙うックマよ！！", screens[failed]);
        // failed+1 follows "wait 1.2", failed+2 follows the second tap, which brings no thunder,
        // and failed+3 follows "wait 2".
        Assert.Contains("textMsg: ギリ", screens[failed + 1]);
        Assert.DoesNotContain("se_thunder", screens[failed + 2]);
        Assert.Contains("textMsg: 気を取り直して いくックマ！！", screens[failed + 3]);
        // The second-to-last screen follows the final tap. The regex captures the digits after a
        // literal "\n+", so "...\n+73" yields 73.
        var score = int.Parse(Regex.Match(screens[screens.Length - 2], "ScoreText\\(Clone\\): .*\\\\n\\+(\\d+)").Groups[1].Value);
        Assert.InRange(score, 40, 100);
        Assert.Contains("textMsg: 見たか人間ども！\\nこれが神のサンダークマ！", screens[screens.Length - 2]);
        Assert.Contains("Human(Clone)", screens[screens.Length - 2]);
        // The last screen, after "wait 0.5", shows 156 from the tutorial plus this strike's score.
        // The failed strike adds nothing.
        Assert.Contains("textSoul: " + (156 + score), screens[screens.Length - 1]);
    }

    static IEnumerable<string> play()
    {
        foreach (var command in TUTORIAL)
        {
            yield return command;
        }
        // Evaluated again each time the run asks for the next command, so the wait steps go on
        // until some standing head reaches -4.
        while (Play.highestHead() < -4f)
        {
            yield return "wait 0.1";
        }
        yield return "tap";
        yield return "wait 1.2";
        yield return "tap";
        yield return "wait 2";
        // Waits in 0.05 s steps until a head reaches 2 before the scoring tap.
        while (Play.highestHead() < 2f)
        {
            yield return "wait 0.05";
        }
        yield return "tap";
        yield return "wait 0.5";
    }

    [Fact]
    public void theBlueLineRisesAtTheThirdWave()
    {
        installGame("book_normal");
        var output = Play.run(survive());
        Assert.Contains("saveLine: [line_blue] (0.0, 2.0)", Play.last(output));
        // No result screen was printed, so the towers never ended the game during these steps.
        Assert.DoesNotContain("resultTextScore", output);
    }

    static IEnumerable<string> survive()
    {
        foreach (var command in TUTORIAL)
        {
            yield return command;
        }
        // That makes 480 commands, which would be 24 seconds if every one were a wait.
        for (int i = 0; i < 24 * 20; i++)
        {
            // Taps whenever some standing head is above 3, and otherwise lets 0.05 s pass.
            yield return Play.highestHead() > 3f ? "tap" : "wait 0.05";
        }
    }

    [Fact]
    public void aRisenTowerEndsTheGameAndTheResultLeadsOn()
    {
        var folder = installGame("book_dot");
        // After the tutorial, 25 seconds pass without a tap.
        var game = new List<string>(TUTORIAL) { "wait 25" };
        var output = Play.run(new List<string>(game) { "share", "openBrowser https://store.example/neko", "retry" });
        // Everything printed before the "share" command is the result screen.
        var result = output.Split("\n> share")[0];
        Assert.Contains("resultTextScore: 156人", result);
        Assert.Contains("textRanking: (世界 1 神の中で 1 位)", result);
        Assert.Contains("AdNeko: [AdNeko]", result);
        Assert.Contains("textAdDetail: LINE STOREを開きますクマ", result);
        Assert.Contains("HandleAdOpened event received", result);
        // The apples earned are read from the result screen and must equal the saved money.
        var apples = int.Parse(Regex.Match(result, "textApple: \\+(\\d+)").Groups[1].Value);
        Assert.True(File.Exists(Path.Combine(folder, GameDefine.SHARE_IMAGE)));
        Assert.Contains("Share: 完成間近の塔をギリギリで破壊し156人をバベルンルンしたクマ！\\n " + GameDefine.SHARE_TAG, output);
        Assert.Contains("OpenURL: https://store.example/neko", output);
        Assert.Contains("textMsg: 人間どもの 塔のてっぺんが", Play.last(output));
        // The retry started a second game in the same launch, so the play count is 2.
        Assert.Equal(2, PrefUtils.loadPlayCnt());
        Assert.Equal(156, PrefUtils.loadHiscore());
        Assert.Equal(156, PrefUtils.loadScoreSum());
        Assert.Equal(apples, PrefUtils.loadMoney());

        // Lowered to 100, so the 156 shown at home must come from the second launch's game. The
        // sum 312 is 156 counted twice.
        PrefUtils.saveHiscore(100);
        var home = Play.last(Play.run(new List<string>(game) { "goHome", "wait 1" }));
        Assert.Contains("textHiscore: 156人", home);
        Assert.Contains("textSumScore: 312人", home);
    }
}
