/*
 * Static helpers for clamping integers, opening a URL, reading the app version, and formatting or
 * parsing local timestamps in one fixed 14-digit pattern.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;


public class CommonUtils {

    private static readonly string TIME_FORMAT = "yyyyMMddHHmmss";

    /// <summary>
    /// Max is tested before min, so when min is above max the result depends on the value: clamp(5,
    /// 10, 3) gives 3, clamp(1, 10, 3) gives 10.
    /// </summary>
    public static int clamp(int value, int min, int max) {
        if (value > max) {
            return max;
        }
        if (value < min) {
            return min;
        }
        return value;
    }

    public static void openBrowser(string url) {
        Application.OpenURL(url);
    }

    public static string getAppVersion() {
        return Application.version;
    }

    public static string todayTimeStr() {
        return DateTime.Now.ToString(TIME_FORMAT);
    }
   
    public static DateTime strToDateTime(string str){
        return DateTime.ParseExact(str, TIME_FORMAT, null);
    }
}
