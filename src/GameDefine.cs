/*
 * Shared constants: the fixed design resolution, AdMob identifiers split by platform, the share
 * image name and hashtag, store and share URLs, and a play-count number. Most are public statics
 * that code can still reassign at runtime; only the URL_APP_ links are readonly.
 */
using UnityEngine;

public class GameDefine {
    
    public static string IMG_FILENAME = "img";

    //ルームと同じ、変更しないように
	public static float DISPLAY_WIDTH = 640;
    /// <summary>
    /// Paired with DISPLAY_WIDTH, this gives a 640 by 1136 layout, taller than it is wide.
    /// </summary>
    public static float DISPLAY_HEIGHT = 1136;

    public static string ADMOB_ANDROID = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    public static string ADMOB_IOS = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";

    /// <summary>
    /// Same Android and iOS split as the pair above, but these values use a slash where those use a
    /// tilde.
    /// </summary>
    public static string ADMOB_ANDROID_INTER = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    public static string ADMOB_IOS_INTER = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

    public static string SHARE_IMAGE = "babelunlun_image.png";
    public static string SHARE_TAG = "#バベルンルン";

    public static readonly string URL_APP_BABEL = "https://store.example/apps/details?id=com.example.babelunlun";
    public static readonly string URL_APP_SUN = "https://store.example/apps/details?id=com.example.sunflare";
    public static readonly string URL_APP_TERA = "https://store.example/apps/details?id=com.example.morikuma";
    public static readonly string URL_APP_UMA = "https://store.example/apps/details?id=com.example.uma";
    public static readonly string URL_APP_KUMANTA = "https://store.example/apps/details?id=com.example.kumanta";
    public static readonly string URL_APP_KUMAVS = "https://store.example/apps/details?id=com.example.kumavs";

    public static string URL_SHARE_APP = "https://games.example/home/babelunlun";
    public static int REVIEW_SHOW_PLAY_CNT = 7;
}
