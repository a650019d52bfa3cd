// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): ads load at once, show prints a line, close after about a second.
using System;
using StandIns;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center
	}

	public enum Gender
	{
		Unknown,
		Male,
		Female
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);

		/// <summary>
		/// Width and height are ignored in this stub, whereas the plugin's AdSize keeps them for
		/// the ad it requests.
		/// </summary>
		public AdSize(int width, int height)
		{
		}
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			/// <summary>
			/// Every Builder method here ignores its argument and Build returns an empty request,
			/// while the plugin carries test devices, keywords and gender into the ad request.
			/// </summary>
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public Builder AddKeyword(string keyword)
			{
				return this;
			}

			public Builder SetGender(Gender gender)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
			Debug.Log("[ads] AdMob initialized (" + appId + ")");
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("[ads] AdMob banner shown at " + position + " (" + adUnitId + ")");
		}

		public void Destroy()
		{
			Debug.Log("[ads] AdMob banner closed");
		}
	}

	public class NativeExpressAdView
	{
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Debug.Log("[ads] AdMob interstitial shown (" + adUnitId + ")");
			if (OnAdOpening != null)
			{
				OnAdOpening(this, EventArgs.Empty);
			}
			AdClock.After(1f, () =>
			{
				Debug.Log("[ads] AdMob interstitial closed");
				if (OnAdClosed != null)
				{
					OnAdClosed(this, EventArgs.Empty);
				}
			});
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		bool loaded;
		string adUnitId;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			AdClock.Reset += () => instance = null;
		}

		public static RewardBasedVideoAd Instance
		{
			get { return instance ?? (instance = new RewardBasedVideoAd()); }
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			loaded = true;
			AdClock.After(0f, () =>
			{
				if (OnAdLoaded != null)
				{
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Debug.Log("[ads] AdMob rewarded video shown (" + adUnitId + ")");
			AdClock.After(1f, () =>
			{
				Debug.Log("[ads] AdMob rewarded video closed");
				if (OnAdRewarded != null)
				{
					// The reward is always the fixed type "reward" with amount 1 here, while the
					// plugin passes the reward set up for the ad unit.
					OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
				}
				if (OnAdClosed != null)
				{
					OnAdClosed(this, EventArgs.Empty);
				}
			});
		}
	}
}
