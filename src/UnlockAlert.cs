using UnityEngine;

/// <summary>
/// Shows a copy of a locked skin's button with its task and progress. When the task is finished
/// the confirm unlocks the skin and selects it; otherwise it only closes.
/// </summary>
public class UnlockAlert : AlertPanel
{
	public void ShowAlert (GameSkinItemBase skinItem)
	{
		var tips = string.Format ("UnlockTips".GetLocalizedString (), skinItem.valueTaskTarget, skinItem.valueTaskItemName.GetLocalizedString (), skinItem.ValueTaskProgress);
		if (skinItem.IsValueTaskFinished)
		{
			ShowAlert (skinItem.gameObject, "UnlockTitle".GetLocalizedString (), tips, "Unlock".GetLocalizedString (), delegate
			{
				skinItem.SkinLockState = GameSkinItemBase.LockState.Unlocked;
				skinItem.Selected = true;
			});
		}
		else
		{
			ShowAlert (skinItem.gameObject, "UnlockTitle".GetLocalizedString (), tips, "OK".GetLocalizedString (), null);
		}
	}
}
