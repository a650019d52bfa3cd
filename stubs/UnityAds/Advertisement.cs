// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement is ready once initialized; a shown ad finishes after about a second.
using System;
using StandIns;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;
		static bool showing;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			AdClock.Reset += () => initialized = showing = false;
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Debug.Log("[ads] UnityAds initialized (" + gameId + ")");
		}

		public static bool IsReady()
		{
			return initialized && !showing;
		}

		public static bool IsReady(string placementId)
		{
			// The placement id is ignored, so every placement shares one ready state, while Unity
			// Ads tracks readiness per placement.
			return IsReady();
		}

		public static void Show(string placementId, ShowOptions options)
		{
			if (!IsReady())
			{
				if (options != null && options.resultCallback != null)
				{
					options.resultCallback(ShowResult.Failed);
				}
				return;
			}
			showing = true;
			Debug.Log("[ads] UnityAds " + placementId + " shown");
			AdClock.After(1f, () =>
			{
				showing = false;
				Debug.Log("[ads] UnityAds " + placementId + " finished");
				if (options != null && options.resultCallback != null)
				{
					options.resultCallback(ShowResult.Finished);
				}
			});
		}
	}
}
