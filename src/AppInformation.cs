/*
 * Holds app-wide settings as mutable static strings: two URLs that start empty, the high-score
 * leaderboard identifier and three ad unit identifiers.
 */
using UnityEngine;

public static class AppInformation
{
    public static string Color4Url = string.Empty;
    public static string RateUrl = string.Empty;

    public static string LeaderBoardID_HighScore = "com.brasanex.hexslider.high_score";

    public static string Ads_Gameplay_Bottom = "<ADMOB_GAMEPLAY_BOTTOM_UNIT_ID>";
    public static string Ads_Gameover_Top = "<ADMOB_GAMEOVER_TOP_UNIT_ID>";
    public static string Ads_Interstitial = "<ADMOB_INTERSTITIAL_UNIT_ID>";
}
