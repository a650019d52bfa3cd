/*
 * Starts the Heyzap SDK when enabled, registers display listeners for interstitial and
 * incentivized ads, and fetches one of each. The SDK's string states are then turned into C#
 * events. The Show methods show an ad only when ads are enabled and one is available, and return
 * false otherwise. Update routes the Escape key to the SDK before it quits the app.
 */
using System;
using Heyzap;
using UnityEngine;

public class HeyzapAdsScript : MonoBehaviour
{

	public delegate void OnInsertTypeAdClosed(object sender, string adTag);

	public delegate void OnInsertTypeAdReady(object sender, string adTag);

	public delegate void OnInsertTypeAdStart(object sender, string adTag);

	public delegate void OnRewardAdRewarded(object sender, string adTag);

	[SerializeField]
	private string appkey = "Replacement";
	[SerializeField]
	private bool heyzapAdsEnabled = true;

	public bool IsHeyzapAdsEnabled
	{
		get
		{
			return heyzapAdsEnabled;
		}
		set
		{
			heyzapAdsEnabled = value;
		}
	}

	public bool IsInterstitialAdAvailable
	{
		get
		{
			return IsHeyzapAdsEnabled && HZInterstitialAd.IsAvailable();
		}
	}

	public bool IsRewardAdAvailable
	{
		get
		{
			return IsHeyzapAdsEnabled && HZIncentivizedAd.IsAvailable();
		}
	}

	public event OnInsertTypeAdStart onInsertTypeAdStart;

	public event OnInsertTypeAdReady onInsertTypeAdReady;

	public event OnInsertTypeAdClosed onInsertTypeAdClosed;

	public event OnRewardAdRewarded onRewardAdRewarded;

	void Start()
	{
		if (this.IsHeyzapAdsEnabled)
		{
			// Both listeners feed DoInsertAdEvent, but only the incentivized one passes true, so
			// only it can raise onRewardAdRewarded.
			HZIncentivizedAd.AdDisplayListener incentivizedListener = (adState, adTag) =>
			{
				DoInsertAdEvent(adState, adTag, true);
			};

			HZInterstitialAd.AdDisplayListener interstitialListener = (adState, adTag) =>
			{
				DoInsertAdEvent(adState, adTag, false);
			};
			HZInterstitialAd.SetDisplayListener(interstitialListener);
			HZIncentivizedAd.SetDisplayListener(incentivizedListener);

			HeyzapAds.Start(this.appkey, 0);
            HZInterstitialAd.Fetch();
            HZIncentivizedAd.Fetch();
			print("Heyzap Ads Start....");
		}
	}

	public void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// If the SDK handles the back press, the app stays open; otherwise Escape quits.
			if (HeyzapAds.OnBackPressed())
			{
				return;
			}
			else
			{
				Application.Quit();
			}
		}
	}

	public bool ShowInterstitialAd()
	{		
		if (this.IsInterstitialAdAvailable)
		{			
			HZInterstitialAd.Show();			
			return true;
		}
		return false;
	}

	public bool ShowRewardAd() 
	{					
		if (this.IsRewardAdAvailable)
		{			
			HZIncentivizedAd.Show();			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// States are matched by exact string. "incentivized_result_complete" fires onRewardAdRewarded
	/// for reward ads only, while "show", "hide" and "available" fire the start, closed and ready
	/// events for either ad type. Any other state raises nothing.
	/// </summary>
	private void DoInsertAdEvent(string adState, string adTag, bool isReward)
	{
		if (isReward)
		{
			if (adState.Equals("incentivized_result_complete"))
			{
				if (this.onRewardAdRewarded != null)
				{

					this.onRewardAdRewarded(this, adTag);
				}
			}
		}
		if (adState.Equals("show"))
		{			
			if (this.onInsertTypeAdStart != null)
			{
				this.onInsertTypeAdStart(this, adTag);
			}
		}
		if (adState.Equals("hide"))
		{			
			if (this.onInsertTypeAdClosed != null)
			{
				this.onInsertTypeAdClosed(this, adTag);
			}
		}
		if (adState.Equals("available"))
		{			
			if (this.onInsertTypeAdReady != null)
			{
				this.onInsertTypeAdReady(this, adTag);
			}
		}
	}
}
