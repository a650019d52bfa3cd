using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's numeric items (money, records, totals), kept as one JSON record in PlayerPrefs.
/// Init loads them; a missing item reads as 0.
/// </summary>
public class PlayerAssetsCenter
{
	[Serializable]
	class PlayerAssets
	{
		public List<string> names = new List<string> ();
		public List<int> values = new List<int> ();
	}

	static Dictionary<string, int> items = new Dictionary<string, int> ();

	static string StoreKey
	{
		get { return PlayerSetting.GetPlayerSettingKey ("PlayerAssets"); }
	}

	public static void Init ()
	{
		items = new Dictionary<string, int> ();
		var json = PlayerPrefs.GetString (StoreKey, "");
		if (!string.IsNullOrEmpty (json))
		{
			var assets = JsonUtility.FromJson<PlayerAssets> (json);
			for (int i = 0; i < assets.names.Count; i++)
			{
				items [assets.names [i]] = assets.values [i];
			}
		}
	}

	public static int GetPlayerItem (string name)
	{
		int value;
		items.TryGetValue (name, out value);
		return value;
	}

	public static void SetPlayerItem (string name, int value)
	{
		items [name] = value;
		var assets = new PlayerAssets ();
		foreach (var item in items)
		{
			assets.names.Add (item.Key);
			assets.values.Add (item.Value);
		}
		PlayerPrefs.SetString (StoreKey, JsonUtility.ToJson (assets));
		PlayerPrefs.Save ();
	}
}
