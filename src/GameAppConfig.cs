/*
 * Static app configuration: store link builders, package and product ids, leaderboard ids, ads
 * config settings, and localized texts fetched by key through I2LocalizationStringExtension.
 */
using UnityEngine;

public class GameAppConfig
{
    public const string iOSAppId = "YOUR_IOS_APP_ID";
    public static string iOSLink
    {
        get
        {
            // Both store links are rebuilt on each access by appending the id to a fixed prefix.
            return "https://itunes.apple.com/app/id" + iOSAppId;
        }
    }

    public const string androidPackageName = "cn.lanlerio.game.colorballsroad";

    public static string GooglePlayLink
    {
        get{
            return "market://details?id=" + androidPackageName;
        }
    }

    public static object LocalizedAppName
    {
        get
        {
            return I2LocalizationStringExtension.GetLocalizedString("AppName");
        }
    }

    public static object ShareTag
    {
        get
        {
            return I2LocalizationStringExtension.GetLocalizedString("ShareTag");
        }
    }

	public static string DreamloTopScoreLeaderboardId = "YOUR_DREAMLO_LEADERBOARD_ID";
	public static string TopScoreLeaderboardId = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";

	public static string shareText
	{
        get
        {
            // The translated format receives {0} the iOS link, {1} the Google Play link and {2}
            // the share tag, so each translation decides where these appear.
            return string.Format(I2LocalizationStringExtension.GetLocalizedString("ShareTextFormat"), iOSLink, GooglePlayLink, ShareTag);
        }
	}

	public static string GetShareScoreText(int score)
	{
        // Same pattern, except that {2} is the score and {3} the share tag.
        return string.Format(I2LocalizationStringExtension.GetLocalizedString("ShareScoreTextFormat"), iOSLink, GooglePlayLink, score, ShareTag);
	}

	public static string RateAlertMessage{
        get{ return I2LocalizationStringExtension.GetLocalizedString("RateAskGooglePlayTips"); }
	}

    //ads
	public static string TordaLinConfigUrl = "https://config.example/ads/AdsConfigTwistyRush_01.json";

	public static int TordaLinConfigVersion = 1;

    public static string NoAdInAppProductId = "cn.lanlerio.game.colorballsroad.iap.no_ad";

}
