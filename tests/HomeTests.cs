/*
 * Tests the home screen after setting up save data through PrefUtils: the book list, scores, the
 * ranking from the backend store, buying books with apples, the about and share buttons, and the
 * review dialog. installHome starts a fresh install and marks the opening finished. It uses the
 * given store file, or else a store of its own.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class HomeTests
{
    static string installHome(string store = null)
    {
        var folder = Play.install(store);
        PrefUtils.saveOpeningFinished();
        return folder;
    }

    [Fact]
    public void homeShowsBooksScoresRankingAndTheReviewDialog()
    {
        // The first install's store file is kept so that the second install shares it.
        var store = Path.Combine(installHome(), "store.json");
        PrefUtils.saveHiscore(500);
        // A launch with hiscore 500 in the shared store means the second player's 120 later ranks
        // second of two.
        Play.run();
        installHome(store);
        PrefUtils.saveHiscore(120);
        PrefUtils.saveScoreSum(300);
        PrefUtils.saveMoney(7);
        // Setting the play count to REVIEW_SHOW_PLAY_CNT makes the review dialog appear.
        PrefUtils.savePlayCnt(GameDefine.REVIEW_SHOW_PLAY_CNT);
        var screen = Play.last(Play.run("wait 1"));
        // Since ".*" never crosses a newline, this checks that the books come in order and that
        // each book after the first is followed by a key image.
        Assert.Matches(new Regex("book_normal\\]\n.*book_dot\\]\nimageKey: \\[key\\]\n.*book_se\\]\nimageKey: \\[key\\]\n.*book_horror\\]\nimageKey: \\[key\\]\n"), screen);
        Assert.Contains("textTitle: 悠久の神", screen);
        Assert.Contains("textBook: 聖なる書物", screen);
        Assert.Contains("kuma: [Textures/kuma/kuma_normal]", screen);
        // Money is padded to five digits, so 7 shows as x00007.
        Assert.Contains("textMoney: x00007", screen);
        Assert.Contains("textHiscore: 120人", screen);
        Assert.Contains("textSumScore: 300人", screen);
        Assert.Contains("textRanking: (世界2神の\\n中で2位)", screen);
        Assert.Contains("textAllScore: 0人", screen);
        Assert.Contains("imgReviewGod: [god]", screen);
    }

    [Fact]
    public void anUnreachableStoreSaysTheRankingFailedAtHomeAndInTheResult()
    {
        // A store path inside a folder that does not exist.
        installHome(Path.Combine(Path.GetTempPath(), "no such folder", "store.json"));
        var output = Play.run("wait 1", "goGame", "wait 2", "tap", "tap", "tap", "wait 25");
        // Everything before goGame is the home screen.
        var home = output.Split("\n> goGame")[0];
        Assert.Contains("textRanking: (ランキング取得失敗)", home);
        Assert.Contains("textAllScore: 取得失敗", home);
        Assert.Contains("resultTextScore: 156人", Play.last(output));
        Assert.Contains("textRanking: (ランキング取得失敗)", Play.last(output));
    }

    [Fact]
    public void booksAreChosenAndOpenedWithApples()
    {
        installHome();
        PrefUtils.saveMoney(30);
        // Book 3 costs 50, more than the 30 apples held, so it can't be opened. Opening book 2
        // takes the money from 30 to 10.
        var output = Play.run("book 3", "closeBook", "book 2", "openBook", "wait 1", "book 1", "book 2", "wait 1");
        var screens = output.Split("\n> ");
        Assert.Contains("textBookTitle: システムエンジニアの本", screens[1]);
        Assert.Contains("textCost: 50", screens[1]);
        Assert.Contains("openBook: (can't be pressed)", screens[1]);
        Assert.Contains("sound: Sounds/seBookSelect", screens[1]);
        Assert.DoesNotContain("textBookTitle", screens[2]);
        Assert.DoesNotContain("openBook: (can't be pressed)", screens[3]);
        Assert.Contains("sound: Sounds/seBookOpen", screens[4]);
        Assert.Contains("textMoney: x00010", screens[4]);
        Assert.Contains("textTitle: 神ドッター", screens[5]);
        // After book 2 is opened, only books 3 and 4 keep a key image.
        Assert.Equal(2, Regex.Matches(screens[5], "imageKey").Count);
        Assert.Contains("sound: Sounds/seBookChange", screens[6]);
        // screens[7] follows "book 1" and screens[8] follows "book 2", so book 2 is chosen again.
        Assert.Contains("textTitle: 神ドッター", screens[8]);

        // A new launch still shows book 2 and 10 apples, so both were saved.
        var next = Play.last(Play.run("wait 1"));
        Assert.Contains("textTitle: 神ドッター", next);
        Assert.Contains("textMoney: x00010", next);
    }

    [Fact]
    public void aboutOpensTheStoreAndShareHandsOnAScreenshot()
    {
        var folder = installHome();
        // The first goApp comes before the about screen is open, so it is refused.
        var output = Play.run("goApp tera", "goAbout", "goApp kumavs", "goApp terasene", "closeAbout", "share", "wait 1");
        Assert.Contains("goApp can't be pressed now", output);
        Assert.Contains("textAppMsg: 我がこれまでに作りしゲームもよろしクマ！", output);
        Assert.Contains("OpenURL: " + GameDefine.URL_APP_KUMAVS, output);
        Assert.Contains("OpenURL: " + GameDefine.URL_APP_SUN, output);
        var image = Path.Combine(folder, GameDefine.SHARE_IMAGE);
        // The url field is empty, and the image is the screenshot file written to the save folder.
        Assert.Contains("Share: 汝も神々の戦いに参加しようぞクマ\\n #バベルンルン\\nDL→ " + GameDefine.URL_SHARE_APP + " | url:  | image: " + image, output);
        Assert.True(File.Exists(image));
    }

    [Fact]
    public void theReviewDialogClosesForGoodAfterEachAnswer()
    {
        installHome();
        PrefUtils.savePlayCnt(GameDefine.REVIEW_SHOW_PLAY_CNT);
        var review = Play.run("goReview", "wait 1.1");
        Assert.Contains("textReviewMsg: かっ・・・神・・・！！", review);
        Assert.Contains("OpenURL: " + GameDefine.URL_APP_BABEL, review);
        Assert.DoesNotContain("imgReviewGod", Play.last(review));
        // A fresh launch with no commands does not show the dialog again.
        Assert.DoesNotContain("imgReviewGod", Play.run());

        installHome();
        PrefUtils.savePlayCnt(GameDefine.REVIEW_SHOW_PLAY_CNT);
        var matane = Play.run("goMatane", "wait 2.5", "wait 1");
        Assert.Contains("ほんと待ってるからクマ", matane);
        // Splitting on "> wait 1" keeps the screens up to the end of "wait 2.5", when the dialog
        // is still shown.
        Assert.Contains("imgReviewGod", matane.Split("> wait 1")[0]);
        Assert.DoesNotContain("imgReviewGod", Play.last(matane));

        installHome();
        PrefUtils.savePlayCnt(GameDefine.REVIEW_SHOW_PLAY_CNT);
        // Each of the four presses prints a different message, and the last one closes the dialog
        // and saves that the review was answered.
        var hell = Play.run("goHell", "goHell", "goHell", "goHell", "wait 3.1");
        Assert.Contains("ほんとに帰れというのかクマ", hell);
        Assert.Contains("そのボタンを押してはならぬックマ", hell);
        Assert.Contains("ほんとに帰ってしまうぞクマ", hell);
        Assert.Contains("おっおのれ人間めー！！", hell);
        Assert.DoesNotContain("imgReviewGod", Play.last(hell));
        Assert.True(PrefUtils.loadReviewDone());
    }
}
