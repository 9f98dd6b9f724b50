/*
 * Wraps PlayerPrefs under fixed key names: money, high score, total score, play count, user id,
 * theme, review and opening flags, and one unlock flag per book. Booleans are stored as the ints 0
 * and 1. The setters change PlayerPrefs only; save() flushes them to disk through
 * PlayerPrefs.Save.
 */
using UnityEngine;

public class PrefUtils : MonoBehaviour
{
    const int BOOLINT_FALSE = 0; //bool = false
    const int BOOLINT_TRUE = 1;  //bool = true
    const string KEY_OPENING = "KEY_OPENING";
    const string KEY_MONEY = "KEY_MONEY";
    const string KEY_LANG = "KEY_LANG";
    const string KEY_BOOK_OPEN_ = "KEY_BOOK_OPEN_";
    const string KEY_HISCORE = "KEY_HISCORE";
    const string KEY_THEME = "KEY_THEME";
    const string KEY_USER_ID = "KEY_USER_ID";
    const string KEY_PLAY_CNT = "KEY_PLAY_CNT";
    const string KEY_LAST_BONAS_TIME = "KEY_LAST_BONAS_TIME";
    const string KEY_SCORE_SUM = "KEY_SCORE_SUM";
    const string KEY_REVIEW_DONE = "KEY_REVIEW_DONE";

    private static bool getBoolInt(int boolint)
    {
        // Only exactly 1 reads as true; any other stored number, such as 2 or -1, reads as false.
        return boolint == BOOLINT_TRUE;
    }

    private static int getIntBool(bool b)
    {
        if (b)
        {
            return BOOLINT_TRUE;
        }

        return BOOLINT_FALSE;
    }

    public static int loadMoney() {
        return PlayerPrefs.GetInt(KEY_MONEY, 0);
    }
    public static void saveMoney(int money){
        PlayerPrefs.SetInt(KEY_MONEY, money);
    }
    public static void clearMoney()
    {
        PlayerPrefs.SetInt(KEY_MONEY, 0);
    }

    public static bool loadOpeningFinished()
    {
        // Defaults to false when the key was never written, so a fresh install has not finished
        // the opening.
        int n = PlayerPrefs.GetInt(KEY_OPENING, BOOLINT_FALSE);
        return getBoolInt(n);
    }

    public static void saveOpeningFinished()
    {
        // There is no matching setter to false here; once written, the flag stays true.
        int n = getIntBool(true);
        PlayerPrefs.SetInt(KEY_OPENING, n);
    }

    //enemyIdは書物検索がヒットする文字列をキーにしとけば無難
    public static bool loadBookOpened(string enemyId)
    {
        var key = getBookKey(enemyId);

        int n = PlayerPrefs.GetInt(key, BOOLINT_FALSE);
        return getBoolInt(n);
    }

    //enemyIdは書物検索がヒットする文字列をキーにしとけば無難
    public static void saveBookOpened(string enemyId, bool opened)
    {
        var key = getBookKey(enemyId);

        int n = getIntBool(opened);
        PlayerPrefs.SetInt(key, n);
    }

    //enemyIdは書物検索がヒットする文字列をキーにしとけば無難
    private static string getBookKey(string enemyId)
    {
        // The id is appended unchanged, e.g. "book_dot" becomes "KEY_BOOK_OPEN_book_dot", so each
        // book id gets its own key.
        return KEY_BOOK_OPEN_ + enemyId;
    }

    public static void save() {
        PlayerPrefs.Save();
    }

    public static void saveUserId(string playerId){
        PlayerPrefs.SetString(KEY_USER_ID, playerId);
    }

    public static string loadUserId(){
        // An empty string means no id has been saved yet.
        return PlayerPrefs.GetString(KEY_USER_ID, string.Empty);
    }

    public static void savePlayCnt(int cnt){
        PlayerPrefs.SetInt(KEY_PLAY_CNT, cnt);
    }

    public static int loadPlayCnt(){
        return PlayerPrefs.GetInt(KEY_PLAY_CNT, 0);
    }



	public static void saveHiscore(int score){
		PlayerPrefs.SetInt(KEY_HISCORE, score);
	}

	public static int loadHiscore(){
		return PlayerPrefs.GetInt(KEY_HISCORE, 0);
	}

	public static void saveTheme(string bookId){
		PlayerPrefs.SetString(KEY_THEME, bookId);
	}

	public static string loadTheme(){
		// Defaults to "Normal" when no theme was saved; GameManager compares this value against
		// book ids.
		return PlayerPrefs.GetString(KEY_THEME, "Normal");
	}

    public static void saveScoreSum(int score)
    {
        PlayerPrefs.SetInt(KEY_SCORE_SUM, score);
    }

    public static int loadScoreSum()
    {
        return PlayerPrefs.GetInt(KEY_SCORE_SUM, 0);
    }

    public static bool loadReviewDone()
    {
        int n = PlayerPrefs.GetInt(KEY_REVIEW_DONE, BOOLINT_FALSE);
        return getBoolInt(n);
    }

    public static void saveReviewDone(bool done)
    {
        // Stored as 1 or 0, so passing false clears an earlier true.
        int n = getIntBool(done);
        PlayerPrefs.SetInt(KEY_REVIEW_DONE, n);
    }
}
