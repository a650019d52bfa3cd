using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Rate page, rate alert and the share sheet. The default share image is a PNG in the persistent
/// data folder; Rated is kept in the player settings.
/// </summary>
public class RateShareHelper
{
	public static event Action<bool, object> onShareCompleted;

	static string appId;

	public static void Init (string iOSAppId)
	{
		appId = iOSAppId;
	}

	public static bool Rated
	{
		get { return PlayerSettingRW.GetPlayerBoolValue ("Rated", false); }
		private set { PlayerSettingRW.SetPlayerValue ("Rated", value); }
	}

	static string DefaultShareImagePath
	{
		get { return Path.Combine (Application.persistentDataPath, "DefaultShareImage.png"); }
	}

	public static bool IsDefaultShareImageExists
	{
		get { return File.Exists (DefaultShareImagePath); }
	}

	public static void SetDefaultShareTexture (Texture2D texture)
	{
		File.WriteAllBytes (DefaultShareImagePath, texture.EncodeToPNG ());
	}

	/// <summary>
	/// Opening the store page counts as rated.
	/// </summary>
	public static void OpenRatePage ()
	{
#if UNITY_IOS
		Application.OpenURL ("itms-apps://itunes.apple.com/app/id" + appId);
#else
		AndroidMarketHelper.ShowAppProductDetailPageWithPackageName (GameAppConfig.androidPackageName);
#endif
		Rated = true;
	}

	/// <summary>
	/// Asks through the main scene's alert panel, whose confirm opens the rate page; nothing
	/// happens once rated.
	/// </summary>
	public static void TryShowRateAlert (string message)
	{
		if (!Rated)
		{
			MainGameController.Instance.alertPanel.ShowAlert ("RateUsTitle".GetLocalizedString (), message, "RateUs".GetLocalizedString (), OpenRatePage);
		}
	}

	/// <summary>
	/// Sends the text, and the default share image when it exists, through an ACTION_SEND intent in
	/// the share sheet (a chooser), then reports the share as completed with the text as args.
	/// </summary>
	public static void ShareScreenshot (string text)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent");
		intent.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intent.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), text);
		if (IsDefaultShareImageExists)
		{
			AndroidJavaClass uri = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject imageUri = uri.CallStatic<AndroidJavaObject> ("parse", "file://" + DefaultShareImagePath);
			intent.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), imageUri);
			intent.Call<AndroidJavaObject> ("setType", "image/png");
		}
		else
		{
			intent.Call<AndroidJavaObject> ("setType", "text/plain");
		}
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intent, "ShareTitle".GetLocalizedString ());
		currentActivity.Call ("startActivity", chooser);

		if (onShareCompleted != null)
		{
			onShareCompleted (true, text);
		}
	}
}
