/*
 * Static accessors for saved player progress. Money, records, totals and round count are read and
 * written by key through PlayerAssetsCenter. Unlocked skin names are kept as one delimited string
 * in PlayerSettingRW and held in memory as a set after the first read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Player warehouse.
/// </summary>
public class PlayerWarehouse
{
	
	/// <summary>
	/// Gets or sets the player money.
	/// </summary>
	/// <value>The player money.</value>
	public static int PlayerMoney {
		get {
			return PlayerAssetsCenter.GetPlayerItem ("PlayerMoney");
		}
		set {
			PlayerAssetsCenter.SetPlayerItem ("PlayerMoney", value);
		}
	}

	/// <summary>
	/// Gets or sets the know best score record.
	/// </summary>
	/// <value>The know best score record.</value>
	public static int BestScoreRecord { 
		get {
			return PlayerAssetsCenter.GetPlayerItem ("BestScoreRecord");
		}
		set {
			// Writes only when the value beats the stored record; equal or lower values are
			// dropped without notice.
			if (value > BestScoreRecord) {
				PlayerAssetsCenter.SetPlayerItem ("BestScoreRecord", value);
			}
		}
	}

	public static int BestComboRecord { 
		get {
			return PlayerAssetsCenter.GetPlayerItem ("BestComboRecord");
		}
		set {
			if (value > BestComboRecord) {
				PlayerAssetsCenter.SetPlayerItem ("BestComboRecord", value);
			}
		}
	}

	public static int PlayerTotalScore {
		get {
			return PlayerAssetsCenter.GetPlayerItem ("PlayerTotalScore");
		}
		set {
			PlayerAssetsCenter.SetPlayerItem ("PlayerTotalScore", value);
		}
	}

	public static int TotalGamePlayRounds {
		get {
			return PlayerAssetsCenter.GetPlayerItem ("TotalGamePlayRounds");
		}
		set {
			PlayerAssetsCenter.SetPlayerItem ("TotalGamePlayRounds", value);
		}
	}

	static HashSet<string> _unlockedSkinItems;

	public static HashSet<string> UnlockedSkinItems {
		get {
			// Loaded once, so later changes to the stored string are not seen here. It splits on
			// both ';' and ',': "a;b,c" gives three names.
			if (_unlockedSkinItems == null) {
				string usi = PlayerSettingRW.GetPlayerString ("UnlockedSkinItems");
				if (!string.IsNullOrEmpty (usi)) {
					var skins = usi.Split (";,".ToCharArray ());
					_unlockedSkinItems = new HashSet <string> (skins);
				} else {
					_unlockedSkinItems = new HashSet<string> ();
				}
			}
			return _unlockedSkinItems;
		}
	}


	public static bool IsSkinUnlocked (string skinName)
	{
		return UnlockedSkinItems.Contains (skinName);
	}



	public static void UnlockItemSkin (string skinName)
	{
		// Adding a name twice changes nothing, because the set drops duplicates; each call
		// rewrites the whole set joined with ';'.
		UnlockedSkinItems.Add (skinName);
		var arr = new List<string> ();
		foreach (var t in UnlockedSkinItems) {
			arr.Add (t);
		}
		PlayerSettingRW.SetPlayerValue ("UnlockedSkinItems", string.Join (";", arr.ToArray ()));
	}
}
