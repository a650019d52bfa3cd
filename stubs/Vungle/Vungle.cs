// Stand-in for the Vungle SDK (static Vungle, AdFinishedEventArgs): placements load at once; a played ad finishes after about a second.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
	public bool IsCompletedView { get; set; }
}

public static class Vungle
{
	static HashSet<string> loaded = new HashSet<string>();
	public static event Action<string, bool> adPlayableEvent;
	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init()
	{
		AdClock.Reset += () =>
		{
			loaded.Clear();
			adPlayableEvent = null;
			onAdFinishedEvent = null;
		};
	}

	public static void init(string appId, string[] placements)
	{
		Debug.Log("[ads] Vungle initialized (" + appId + ")");
	}

	public static void loadAd(string placementID)
	{
		loaded.Add(placementID);
		AdClock.After(0f, () =>
		{
			if (adPlayableEvent != null && loaded.Contains(placementID))
			{
				adPlayableEvent(placementID, true);
			}
		});
	}

	public static bool isAdvertAvailable(string placementID)
	{
		return loaded.Contains(placementID);
	}

	public static void playAd(string placementID)
	{
		if (!loaded.Remove(placementID))
		{
			return;
		}
		Debug.Log("[ads] Vungle " + placementID + " shown");
		if (adPlayableEvent != null)
		{
			adPlayableEvent(placementID, false);
		}
		AdClock.After(1f, () =>
		{
			Debug.Log("[ads] Vungle " + placementID + " finished");
			if (onAdFinishedEvent != null)
			{
				onAdFinishedEvent(placementID, new AdFinishedEventArgs { IsCompletedView = true });
			}
			// The SDK caches the next ad of a placement on its own.
			loadAd(placementID);
		});
	}
}
