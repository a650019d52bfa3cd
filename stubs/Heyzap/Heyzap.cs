// Stand-in for the Heyzap SDK (namespace Heyzap): ads fetch at once; a shown ad hides after about a second (or on back press).
using StandIns;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		internal static System.Action closeShowing;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			AdClock.Reset += () =>
			{
				closeShowing = null;
				HZInterstitialAd.ad = new HZAd("interstitial", false);
				HZIncentivizedAd.ad = new HZAd("incentivized", true);
			};
		}

		public static void Start(string publisherId, int options)
		{
			Debug.Log("[ads] Heyzap started (" + publisherId + ")");
		}

		public static bool OnBackPressed()
		{
			if (closeShowing == null)
			{
				return false;
			}
			closeShowing();
			return true;
		}
	}

	internal class HZAd
	{
		readonly string kind;
		readonly bool incentivized;
		bool available;
		internal System.Action<string, string> listener;

		internal HZAd(string kind, bool incentivized)
		{
			this.kind = kind;
			this.incentivized = incentivized;
		}

		void Raise(string state)
		{
			if (listener != null)
			{
				listener(state, "default");
			}
		}

		internal void Fetch()
		{
			available = true;
			AdClock.After(0f, () => Raise("available"));
		}

		internal bool IsAvailable()
		{
			return available;
		}

		internal void Show()
		{
			if (!available)
			{
				return;
			}
			available = false;
			Debug.Log("[ads] Heyzap " + kind + " shown");
			Raise("show");
			System.Action close = null;
			close = () =>
			{
				if (HeyzapAds.closeShowing != close)
				{
					return;
				}
				HeyzapAds.closeShowing = null;
				Debug.Log("[ads] Heyzap " + kind + " hidden");
				if (incentivized)
				{
					// An incentivized ad here always ends complete, while Heyzap can also report
					// incentivized_result_incomplete when the viewer does not finish it.
					Raise("incentivized_result_complete");
				}
				Raise("hide");
				// The SDK fetches the next ad on its own.
				Fetch();
			};
			HeyzapAds.closeShowing = close;
			AdClock.After(1f, close);
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		internal static HZAd ad = new HZAd("interstitial", false);

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			ad.listener = (state, tag) => listener(state, tag);
		}

		public static void Fetch()
		{
			ad.Fetch();
		}

		public static bool IsAvailable()
		{
			return ad.IsAvailable();
		}

		public static void Show()
		{
			ad.Show();
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		internal static HZAd ad = new HZAd("incentivized", true);

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			ad.listener = (state, tag) => listener(state, tag);
		}

		public static void Fetch()
		{
			ad.Fetch();
		}

		public static bool IsAvailable()
		{
			return ad.IsAvailable();
		}

		public static void Show()
		{
			ad.Show();
		}
	}
}
