using UnityEngine;

public class AndroidMarketHelper
{
	/// <summary>
	/// Opens the store page of the package through a market:// intent started by the current activity.
	/// </summary>
	public static void ShowAppProductDetailPageWithPackageName (string pkgName)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

		AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent");
		AndroidJavaClass uri = new AndroidJavaClass ("android.net.Uri");
		AndroidJavaObject jURL = uri.CallStatic<AndroidJavaObject> ("parse", "market://details?id=" + pkgName);
		intent.Call<AndroidJavaObject> ("setData", jURL);
		currentActivity.Call ("startActivity", intent);
	}
}
