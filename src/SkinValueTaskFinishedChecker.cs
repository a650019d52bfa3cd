using System.Collections.Generic;

public class SkinValueTaskFinishedChecker
{
	/// <summary>
	/// The locked skins whose value task is finished, i.e. the ones ready to unlock.
	/// </summary>
	public static GameSkinItemBase[] GetValueTaskFinishedSkins (GameSkinItemBase[] skins)
	{
		var finished = new List<GameSkinItemBase> ();
		foreach (var skin in skins)
		{
			if (skin.SkinLockState == GameSkinItemBase.LockState.Locked && skin.IsValueTaskFinished)
			{
				finished.Add (skin);
			}
		}
		return finished.ToArray ();
	}
}
