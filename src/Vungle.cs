using System;
using System.Collections.Generic;
using UnityEngine;

public class VungleScript : MonoBehaviour
{
	[Serializable]
	public class VungleConfig
	{
		public string appId = string.Empty;
		public string rewardVideoAdPlacement = string.Empty;
		public string normalVideoAdPlacement = string.Empty;
	}

#if UNITY_IOS
    public VungleConfig iosConfig;
#else
	public VungleScript.VungleConfig iosConfig;
#endif
	public VungleScript.VungleConfig androidConfig;

	private VungleScript.VungleConfig config;

	public VungleScript.VungleConfig Config{ 
		get{
			return config;
		}
	}

	void Start()
	{
		InitConfig ();
		InitVungle();
		LoadPlacements();
	}

	string[] placementIds;
	Dictionary<string, bool> adplayables;

	void InitConfig()
	{
#if UNITY_ANDROID && !UNITY_EDITOR
        config = androidConfig;
#elif UNITY_IOS
        config = iosConfig;
#else
        config = androidConfig;
#endif


        placementIds = new[] {
			config.rewardVideoAdPlacement,
			config.normalVideoAdPlacement
		};

		adplayables = new Dictionary<string,bool> ();
		foreach (var placement in placementIds) {
			adplayables [placement] = false;
		}
	}

	void InitVungle()
	{
		Vungle.adPlayableEvent += OnAdPlayable;
		Vungle.init(config.appId, placementIds);
	}

	void OnDestroy()
	{
		Vungle.adPlayableEvent -= OnAdPlayable;
	}

	void OnAdPlayable(string placement, bool playable)
	{
		adplayables [placement] = playable;
	}

	void LoadPlacements()
	{
		foreach (var placement in placementIds) {
			Vungle.loadAd(placement);
		}
	}

	public bool IsRewardVideoReady
	{
		get{ 
			if (config != null && !string.IsNullOrEmpty(config.rewardVideoAdPlacement)
				&& adplayables.ContainsKey (config.rewardVideoAdPlacement)) {
				return Vungle.isAdvertAvailable (config.rewardVideoAdPlacement) && adplayables [config.rewardVideoAdPlacement];
			}
			return false;
		}
	}

	public bool IsAdPlayable (string placement)
	{
		return adplayables.ContainsKey (placement) && Vungle.isAdvertAvailable (placement) && adplayables [placement];
	}

	public bool HasPlayableAd
	{
		get{ 
			foreach (var placement in placementIds) {
				if (Vungle.isAdvertAvailable (placement) && adplayables.ContainsKey(placement) && adplayables [placement]) {
					return true;
				}
			}
			return false;
		}
	}

	public bool PlayAd(string placement = null)
	{
		var idToPlay = placement;

		if (string.IsNullOrEmpty (placement)) {
			foreach (var placementId in placementIds) {
				if (IsAdPlayable (placementId)) {
					idToPlay = placementId;
					break;
				}
			}
		}

		if ((!string.IsNullOrEmpty (idToPlay)) && IsAdPlayable (idToPlay)) {
			Vungle.playAd (idToPlay);
			return true;
		}
		return false;
	}

	public bool PlayPreferAd(string preferredPlacementId)
	{
		if (IsAdPlayable (preferredPlacementId)) {
			return PlayAd(preferredPlacementId);
		} else {
			return PlayAd();
		}
	}
}


public static class AdManagerExtensionVungle
{
	public static VungleScript GetVungle(this AdManager admanager)
	{
		if (admanager == null) {
			return null;
		}
		return admanager.GetComponent<VungleScript> ();
	}

	public static bool ShowVungleVideoAd(this AdManager admanager, string placement = null, bool cancelIfIsNoAdVersion = true)
	{
		if (admanager == null || (cancelIfIsNoAdVersion && AdManager.IsNoAdVersion)) {
			return false;
		}
		var vungle = admanager.GetComponent<VungleScript> ();
		if (vungle != null) {
			return vungle.PlayAd(placement);
		}
		return false;
	}
}
