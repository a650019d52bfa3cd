public class PlayerSetting
{
	public static string GetPlayerSettingKey (string name)
	{
		return "PlayerSetting_" + name;
	}
}
