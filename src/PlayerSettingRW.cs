using UnityEngine;

/// <summary>
/// Player settings in PlayerPrefs under their PlayerSetting key; every write is saved at once.
/// </summary>
public class PlayerSettingRW
{
	public static string GetPlayerString (string name)
	{
		return PlayerPrefs.GetString (PlayerSetting.GetPlayerSettingKey (name), "");
	}

	public static int GetPlayerIntValue (string name, int defaultValue)
	{
		return PlayerPrefs.GetInt (PlayerSetting.GetPlayerSettingKey (name), defaultValue);
	}

	/// <summary>
	/// Stored as an int: 1 is true, 0 is false.
	/// </summary>
	public static bool GetPlayerBoolValue (string name, bool defaultValue)
	{
		return GetPlayerIntValue (name, defaultValue ? 1 : 0) != 0;
	}

	public static void SetPlayerValue (string name, string value)
	{
		PlayerPrefs.SetString (PlayerSetting.GetPlayerSettingKey (name), value);
		PlayerPrefs.Save ();
	}

	public static void SetPlayerValue (string name, int value)
	{
		PlayerPrefs.SetInt (PlayerSetting.GetPlayerSettingKey (name), value);
		PlayerPrefs.Save ();
	}

	public static void SetPlayerValue (string name, bool value)
	{
		SetPlayerValue (name, value ? 1 : 0);
	}
}
