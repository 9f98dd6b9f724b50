/*
 * Checks which book GameManager.load picks from the saved theme, that money is read back from the
 * save file after a quit, and that CommonUtils' time strings make a round trip.
 */
using System;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void loadFallsBackToTheFirstBookAndAlwaysOpensIt()
    {
        Play.install();
        PrefUtils.saveTheme("book_se");
        GameManager.load();
        Assert.Equal("book_se", GameManager.currentItemInfo.id);

        // Cleared before the second load, as Play.install also does before the first.
        GameManager.loadedFlag = false;
        // With an unknown theme, load falls back to book_normal and opens it, even though it was
        // saved as closed.
        PrefUtils.saveBookOpened("book_normal", false);
        PrefUtils.saveTheme("book_unknown");
        GameManager.load();
        Assert.Equal("book_normal", GameManager.currentItemInfo.id);
        Assert.True(GameManager.isBookOpen("book_normal"));
        Assert.False(GameManager.isBookOpen("book_dot"));
    }

    [Fact]
    public void moneyIsReadBackFromTheSavedFile()
    {
        Play.install();
        GameManager.addMoney(50);
        GameManager.subMoney(20);
        PrefUtils.save();
        // Quitting between the save and the read makes the 50 - 20 = 30 come from the saved file.
        Engine.quit();
        Assert.Equal(30, PrefUtils.loadMoney());
    }

    [Fact]
    public void timeStringsAreReadBackAndMalformedOnesRefused()
    {
        var now = DateTime.Now;
        var read = CommonUtils.strToDateTime(CommonUtils.todayTimeStr());
        Assert.InRange((read - now).TotalSeconds, -1, 2);
        // A string without seconds is refused with a FormatException.
        Assert.Throws<FormatException>(() => CommonUtils.strToDateTime("2026-12-13 11:00"));
    }
}
