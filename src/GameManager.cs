/*
 * Holds the book catalogue and the selected book as static state, and wraps PrefUtils for
 * read-modify-write updates of money, total score, play count and book unlocks. load must run
 * before listInfo or currentItemInfo is read; it builds the four-book list once and picks the
 * current book from the saved theme.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager {

    public static bool loadedFlag = false;
    public static ItemInfo currentItemInfo;

    public static List<ItemInfo> listInfo;

    public static void load() {

        // loadedFlag makes every call after the first do nothing, so the list is built only once
        // per process.
        if (loadedFlag) {
            return;
        }
        loadedFlag = true;
        
        // The first book is unlocked on every load, so it is available even on a fresh install.
        openBook("book_normal");

        listInfo = new List<ItemInfo>();
        listInfo.Add(new ItemInfo("book_normal", "book_normal", "聖なる書物", "悠久の神",
                                  "我は悠久の時を過ごす天空の神クマ\n" +
                                  "下賎な人間たちよ、\n" +
                                  "神話に語り継がれる我が創生と\n" +
                                  "破壊のサンダーを見せてやるクマ",
                                  "kuma_normal", "story_normal", 0, "Normal", "JKG-M_3", Color.black));

        // Prices rise through the list: 0, 20, 50 and 100.
        listInfo.Add(new ItemInfo("book_dot", "book_dot", "ドットの本", "神ドッター",
                                  "ドット絵の定義で揺れる人間たちよ、我が本物のピクセルアートをみせてやろうクマ・・・",
                                  "kuma_dot", "story_dot", 20, "Dot", "PixelMplus10-Regular", Color.black));
        listInfo.Add(new ItemInfo("book_se", "book_se", "システムエンジニアの本", "神プログラマ",
                                  "バ、バカな、こんな短納期で\n" +
                                  "汎用性に富んだ\n" +
                                  "フレキシブルなシステムを！？\n" +
                                  "悪魔かよクマ！？",
                                  "kuma_se", "story_se", 50, "Se", "JKG-M_3", Color.black));

        listInfo.Add(new ItemInfo("book_horror", "book_horror", "みると死ぬビデオ", "Jホラーの神",
                                  "ふほほ・・・神の私が、低俗なホラー映画なんぞで怖がるとでも・・・？とりあえずこの見たら死ぬビデオテープとやらから見てくれるわ！",
                                  "kuma_horror", "story_horror", 100, "Horror", "JKG-M_3", Color.white));

        var theme = PrefUtils.loadTheme();
        // The saved theme is matched against ids such as "book_dot"; with loadTheme's default
        // "Normal" no id matches and the first book is used.
        currentItemInfo = getBookItemInfo(theme);

    }
    static ItemInfo getBookItemInfo(string id){
        foreach(var info in listInfo){
            if(info.id == id){
                return info;
            }
        }
        // An unknown id falls back to the first entry instead of returning null.
        return listInfo[0];
    }

    public static void addMoney(int add){
        int money = PrefUtils.loadMoney();
        // No bounds check; the new total is stored as is.
        money += add;
        PrefUtils.saveMoney(money);
    }

    public static void subMoney(int sub)
    {
        int money = PrefUtils.loadMoney();
        // Nothing stops the balance dropping below zero when sub exceeds it.
        money -= sub;
        PrefUtils.saveMoney(money);
    }

   
    public static bool isBookOpen(string bookId){
        return PrefUtils.loadBookOpened(bookId);
        	
    }

    public static void openBook(string bookId){
        PrefUtils.saveBookOpened(bookId, true);
    }

    

    public static void addScore(int add)
    {
        int sum = PrefUtils.loadScoreSum();
        sum += add;
        PrefUtils.saveScoreSum(sum);
    }

    public static void addPlayCnt(){
        int playCnt = PrefUtils.loadPlayCnt();
        playCnt++;
        PrefUtils.savePlayCnt(playCnt);
    }

}
