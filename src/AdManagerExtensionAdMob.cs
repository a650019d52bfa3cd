using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Reaches AdMobScript through the AdManager GameObject. Every method tolerates a null manager.
/// </summary>
public static class AdManagerExtensionAdMob
{

	public static AdMobScript GetAdmob(this AdManager admanager)
	{
		if (admanager == null)
		{
			return null;
		}
		return admanager.GetComponent<AdMobScript>();
	}

	public static void ShowAdmobBanner(this AdManager admanager, AdPosition position = AdPosition.Bottom)
	{
		admanager.ShowAdmobBanner(AdSize.Banner, position);
	}

	public static void ShowAdmobBanner(this AdManager admanager, AdSize size, AdPosition position = AdPosition.Bottom)
	{
		if (admanager == null || AdManager.IsNoAdVersion)
		{
			return;
		}
		var admobAds = admanager.GetComponent<AdMobScript>();
		if (admobAds != null)
		{
			admobAds.RequestBanner(size, position);
		}
	}

	/// <summary>
	/// Does nothing when the manager, the AdMobScript or the banner is missing.
	/// </summary>
	public static void CloseAdmobBanner(this AdManager admanager)
	{
        if (admanager == null)
        {
            return;
        }
		var admobAds = admanager.GetComponent<AdMobScript>();
		if (admobAds != null && admobAds.bannerView != null)
		{
			admobAds.bannerView.Destroy();
		}
	}

	/// <summary>
	/// Shows the admob reward video ad.
	/// </summary>
	/// <returns><c>true</c>, if admob reward video ad was shown, <c>false</c> otherwise.</returns>
	/// <param name="cancelIfIsNoAdVersion">If set to <c>true</c> then will return directly if <see cref="AdManager.IsNoAdVersion"/> is true.</param>
	public static bool ShowAdmobRewardVideoAd(this AdManager admanager, bool cancelIfIsNoAdVersion = true)
	{
		// By default a no-ads purchase suppresses the video. Pass false to show it regardless.
		if (admanager == null
			|| cancelIfIsNoAdVersion && AdManager.IsNoAdVersion)
		{
			return false;
		}
		var admobAds = admanager.GetComponent<AdMobScript>();
		return admobAds != null && admobAds.ShowRewardBasedVideo();
	}

	/// <summary>
	/// Shows the admob interstitial ad.
	/// </summary>
	/// <returns><c>true</c>, if admob interstitial ad was shown, <c>false</c> otherwise.</returns>
	/// <param name="cancelIfIsNoAdVersion">If set to <c>true</c> then will return directly if <see cref="AdManager.IsNoAdVersion"/> is true.</param>
	public static bool ShowAdmobInterstitialAd(this AdManager admanager, bool cancelIfIsNoAdVersion = true)
	{
		// The no-ads check comes first, and the minimum gap in ShowInterstitial still applies
		// after it.
		if (admanager == null
			|| cancelIfIsNoAdVersion && AdManager.IsNoAdVersion)
		{
			return false;
		}
		var admobAds = admanager.GetComponent<AdMobScript>();
		return admobAds != null && admobAds.ShowInterstitial();
	}
}
