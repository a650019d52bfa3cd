using GoogleMobileAds.Api;
using System;
using UnityEngine;

/// <summary>
/// AdMob ids for one platform, filled in the inspector.
/// </summary>
[Serializable]
public class AdmobConfig
{
	public string appId = string.Empty;
	public string interstitialPlacement = string.Empty;
	public string bannerAdPlacement = string.Empty;
	public string rewardVideoAdPlacement = string.Empty;
}

public class AdMobScript : MonoBehaviour
{

	public delegate void OnAdmobInterstitialClosed();

	public delegate void OnAdmobInterstitialWillShow();

	public AdmobConfig iosConfig;
	public AdmobConfig androidConfig;
	private AdmobConfig admobConfig;

	public BannerView bannerView;
	public InterstitialAd interstitial;
	public NativeExpressAdView nativeExpressAdView;

	public event OnAdmobInterstitialWillShow onAdmobInterstitialWillShow;

	public event OnAdmobInterstitialClosed onAdmobInterstitialClosed;

	public RewardBasedVideoAd rewardBasedVideo
	{
		get
		{
			return RewardBasedVideoAd.Instance;
		}
	}

	/// <summary>
	/// Minimum number of seconds between two interstitials; 0 removes the gap.
	/// </summary>
	public int presentInterstitialDelaySec;

	/// <summary>
	/// UTC ticks of the last shown interstitial, shared by all instances. Init sets it to 0 so the
	/// first show is never held back by the gap.
	/// </summary>
	public static long lastPresentInterstitial;

	public bool requestVideoAd = true;
	public bool requesetInterstitialAd = true;

	void Start()
	{
#if UNITY_IOS
		this.admobConfig = this.iosConfig;
#else
		this.admobConfig = this.androidConfig;
#endif
		this.Init();
		if (this.requestVideoAd)
		{
			this.RequestRewardBasedVideo();
		}
		if (this.requesetInterstitialAd)
		{
			this.RequestInterstitial();
		}
	}

	private void Init()
	{

		MobileAds.Initialize(this.admobConfig.appId);

		AdMobScript.lastPresentInterstitial = 0L;
	}

	private AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder()
				.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddKeyword("game")
				.SetGender(Gender.Unknown)
				.Build();
	}

	public void RequestBanner(AdSize size, AdPosition positon)
	{
		// Only one banner is kept. The previous one is destroyed before it is replaced.
		if (this.bannerView != null)
		{
			this.bannerView.Destroy();
		}
		this.bannerView = new BannerView(this.admobConfig.bannerAdPlacement, size, positon);
		this.bannerView.LoadAd(this.CreateAdRequest());
	}

	public void RequestInterstitial()
	{
		// Handlers are attached to the new object, so the old one is destroyed and dropped.
		if (this.interstitial != null)
		{
			this.interstitial.Destroy();
		}
		this.interstitial = new InterstitialAd(this.admobConfig.interstitialPlacement);
		// Subscriber exceptions are logged so they never escape into the SDK's callback.
		this.interstitial.OnAdClosed += (object sender, EventArgs e) =>
		{
			if (onAdmobInterstitialClosed != null)
			{
				try
				{
					onAdmobInterstitialClosed();
				}
				catch (Exception ex)
				{
					UnityEngine.Debug.LogException(ex);
				}
			}
		};
		this.interstitial.OnAdOpening += (object sender, EventArgs e) =>
		{
			if (onAdmobInterstitialWillShow != null)
			{
				try
				{
					onAdmobInterstitialWillShow();
				}
				catch (Exception ex)
				{
					UnityEngine.Debug.LogException(ex);
				}
			}
		};
		this.interstitial.LoadAd(this.CreateAdRequest());
	}

	/// <summary>
	/// RewardBasedVideoAd.Instance is a singleton, so every AdMobScript loads into the same
	/// rewarded ad.
	/// </summary>
	public void RequestRewardBasedVideo()
	{
		this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), this.admobConfig.rewardVideoAdPlacement);
	}

	public bool ShowInterstitial()
	{
		// Example: with a delay of 30 s and the last show at tick T, showing is allowed once
		// UtcNow reaches T + 300,000,000 ticks.
		if (AdMobScript.lastPresentInterstitial + TimeSpan.FromSeconds(this.presentInterstitialDelaySec).Ticks <= DateTime.UtcNow.Ticks && this.interstitial != null)
		{
			if (this.interstitial.IsLoaded())
			{
				this.interstitial.Show();
				// The stamp moves only when an ad actually shows, so failed attempts do not
				// restart the gap.
				AdMobScript.lastPresentInterstitial = DateTime.UtcNow.Ticks;
				return true;
			}
		}
		return false;
	}

	public bool ShowRewardBasedVideo()
	{
		if (this.rewardBasedVideo != null && this.rewardBasedVideo.IsLoaded())
		{
			this.rewardBasedVideo.Show();
			return true;
		}
		else
		{
			print("Reward based video ad is not ready yet");
			return false;
		}
	}
}
