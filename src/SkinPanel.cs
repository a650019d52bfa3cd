using System;
using UnityEngine;

/// <summary>
/// Ball and stage skins, each content under a single-selection CollectionView. Selecting an
/// unlocked skin other than the current one swaps the ball or the stage; selecting a locked one
/// goes back to the current skin and raises onLockedSkinItemClick.
/// </summary>
public class SkinPanel : MonoBehaviour
{
	public delegate void OnLockedSkinItemClick (SkinPanel sender, GameSkinItemBase skinItem);

	public event OnLockedSkinItemClick onLockedSkinItemClick;

	public GameObject ballsContent;
	public GameObject stagesContent;

	CollectionView<GameSkinItemBase> ballsView, stagesView;

	Action onClosed;

	/// <summary>
	/// Includes inactive items, so the lists are complete while the panel is closed.
	/// </summary>
	public GameSkinItemBase[] BallSkins
	{
		get { return ballsContent.GetComponentsInChildren<GameSkinItemBase> (true); }
	}

	public GameSkinItemBase[] StageSkins
	{
		get { return stagesContent.GetComponentsInChildren<GameSkinItemBase> (true); }
	}

	void Awake ()
	{
		ballsView = CreateView (ballsContent);
		ballsView.onItemSelectionChanged += OnBallSkinSelectionChanged;
		stagesView = CreateView (stagesContent);
		stagesView.onItemSelectionChanged += OnStageSkinSelectionChanged;
	}

	/// <summary>
	/// The items are registered here, so the view stays disabled: its Start would register them a
	/// second time.
	/// </summary>
	CollectionView<GameSkinItemBase> CreateView (GameObject content)
	{
		var view = content.AddComponent<CollectionView<GameSkinItemBase>> ();
		view.enabled = false;
		view.contentView = content;
		view.itemSelection = CollectionView<GameSkinItemBase>.ItemSelection.Single;
		view.RegistItems ();
		return view;
	}

	public void ShowPanel (Action onClosed)
	{
		this.onClosed = onClosed;
		gameObject.SetActive (true);
		SelectSkin (BallSkins, MainGameController.CachedPlayerName);
		SelectSkin (StageSkins, MainGameController.CachedStageName);
	}

	public void ClosePanel ()
	{
		gameObject.SetActive (false);
		Action call = onClosed;
		onClosed = null;
		if (call != null)
		{
			call ();
		}
	}

	void SelectSkin (GameSkinItemBase[] skins, string skinName)
	{
		foreach (var skin in skins)
		{
			if (skin.skinPrefab.name == skinName)
			{
				skin.Selected = true;
			}
		}
	}

	void OnBallSkinSelectionChanged (GameSkinItemBase item, bool selected)
	{
		if (selected && IsNewSkin (item, BallSkins, MainGameController.CachedPlayerName))
		{
			MainGameController.Instance.PreparePlayer (item.skinPrefab);
		}
	}

	void OnStageSkinSelectionChanged (GameSkinItemBase item, bool selected)
	{
		if (selected && IsNewSkin (item, StageSkins, MainGameController.CachedStageName))
		{
			MainGameController.Instance.PrepareStage (item.skinPrefab);
		}
	}

	bool IsNewSkin (GameSkinItemBase item, GameSkinItemBase[] skins, string currentSkinName)
	{
		if (item.SkinLockState == GameSkinItemBase.LockState.Locked)
		{
			SelectSkin (skins, currentSkinName);
			if (onLockedSkinItemClick != null)
			{
				onLockedSkinItemClick (this, item);
			}
			return false;
		}
		return item.skinPrefab.name != currentSkinName;
	}
}
