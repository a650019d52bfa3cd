using UnityEngine;

/// <summary>
/// A skin button. Its value task is a PlayerAssetsCenter item that must reach valueTaskTarget;
/// a skin without a task is always unlocked. Unlocks are stored by the skin prefab's name.
/// </summary>
public class GameSkinItemBase : CollectionItem<GameSkinItemBase>
{
	public enum LockState
	{
		Locked,
		Unlocked
	}

	public GameObject skinPrefab;
	public string valueTaskItemName;
	public int valueTaskTarget;
	public GameObject lockMark;
	public GameObject selectedMark;

	/// <summary>
	/// Setting Unlocked stores the unlock; there is no way back to Locked once stored.
	/// </summary>
	public LockState SkinLockState
	{
		get
		{
			if (string.IsNullOrEmpty (valueTaskItemName) || PlayerWarehouse.IsSkinUnlocked (skinPrefab.name))
			{
				return LockState.Unlocked;
			}
			return LockState.Locked;
		}
		set
		{
			if (value == LockState.Unlocked)
			{
				PlayerWarehouse.UnlockItemSkin (skinPrefab.name);
			}
			lockMark.SetActive (SkinLockState == LockState.Locked);
		}
	}

	public int ValueTaskProgress
	{
		get { return PlayerAssetsCenter.GetPlayerItem (valueTaskItemName); }
	}

	public bool IsValueTaskFinished
	{
		get { return ValueTaskProgress >= valueTaskTarget; }
	}

	void OnEnable ()
	{
		lockMark.SetActive (SkinLockState == LockState.Locked);
	}

	/// <summary>
	/// A locked skin is selected too; SkinPanel turns that into a locked-skin click.
	/// </summary>
	protected override void OnItemClicked ()
	{
		Selected = true;
	}

	protected override void OnSelected ()
	{
		selectedMark.SetActive (true);
	}

	protected override void OnUnselected ()
	{
		selectedMark.SetActive (false);
	}
}
