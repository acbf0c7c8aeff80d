/// <summary>
/// Holds static, writable strings for ad networks, Google leaderboard, achievement and cloud-save
/// IDs, and store and social links. It has no methods, so other code reads or reassigns these
/// fields directly, and a change made at runtime is seen by every reader.
/// </summary>
public class JAds
{
    public static string imagePathUrl = "https://sites.example/a/gamestudio.example/game-studio_lab/allurl-mg/";

    public static string xmlUrl = "http://gamestudio.example/mobilegames/datagames/indiantraindrivesimulatornew.xml";
    public static string moreGameUrlAndroid = "https://play.google.com/store/apps/developer?id=Example+Developer";
    
    //UnityAds
    public static string unityAndroidId = "YOUR_UNITY_ANDROID_GAME_ID";
    public static string unityIOSId = "YOUR_UNITY_ANDROID_GAME_ID";
    
    public static string googleAndroidAppId = "YOUR_ADMOB_ANDROID_APP_ID";

    public static string googleAndroidBannerId = "YOUR_ADMOB_ANDROID_BANNER_ID";
    public static string googleAndroidInterestitialId = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
    public static string googleAndroidRewardedVideoId = "YOUR_ADMOB_ANDROID_REWARDED_VIDEO_ID";

    /// <summary>
    /// The four iOS ad IDs have no initializer, so each reads as null until some code assigns it.
    /// </summary>
    public static string googleIOSAppId;
    public static string googleIOSBannerId;
    public static string googleIOSInterestitialId;
    public static string googleIOSRewardedVideoId;

    //Google LeaderBoards,Achievements and CloudSave
    public static string googleLeaderBoardAndroidID = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// Holds ten entries at indexes 0 to 9, so adding or removing one shifts every later index.
    /// </summary>
    public static string[] googleAchievementIDs = new string[] { "YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2", "YOUR_ACHIEVEMENT_ID_3",
        "YOUR_ACHIEVEMENT_ID_4", "YOUR_ACHIEVEMENT_ID_5", "YOUR_ACHIEVEMENT_ID_5", "", "", "", "" };
    public static string cloudId = "YOUR_CLOUD_ID";

    /// <summary>
    /// Also starts as null, like the iOS ad IDs.
    /// </summary>
    public static string rateUrlIOS;

    public static string youTubeSubUrl = "https://www.youtube.com/channel/YOUR_CHANNEL_ID";
}
