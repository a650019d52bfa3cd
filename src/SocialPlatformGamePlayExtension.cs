using GooglePlayGames;
using UnityEngine;

public static class SocialPlatformGamePlayExtension
{
	/// <summary>
	/// Makes Google Play Games the active social platform (Social.Active).
	/// </summary>
	public static void ActivateGoogleGamePlay (this SocialPlatformCenter center)
	{
		PlayGamesPlatform.Activate ();
		Debug.Log ("Google Play Games Activated");
	}
}
