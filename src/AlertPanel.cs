/*
 * Shows a modal alert with title, tips and confirm labels, optionally adding an item to the item
 * container, and slides the panel up from 600 units below over 0.2 seconds. Closing slides it back
 * down, and only when that tween ends does it clear the callback, destroy the item and deactivate
 * the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AlertPanel: MonoBehaviour
{
    [SerializeField]
	Transform panel, itemContainer;
	[SerializeField]
	Text tipsText, titleText, confirmText;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="AlertPanel"/> can be cancel.
	/// </summary>
	/// <value><c>true</c> if cancelable; otherwise, <c>false</c>.</value>
	public bool Cancelable
	{
		// Cancelable reads and writes the interactable flag of a Button on this same object, so
		// that component must be present.
		set { GetComponent<Button> ().interactable = value; }
		get { return GetComponent<Button> ().interactable; }
	}

	GameObject item;

	Action confirmCallback;

	public void ShowAlert (GameObject itemPrefab, string title, string tips, string confirm, Action confirmCallback)
	{
		item = Instantiate<GameObject> (itemPrefab, itemContainer);
		ShowAlert (title, tips, confirm, confirmCallback);
	}

	public void ShowAlert (Texture2D texture, Vector3 localScale, string title, string tips, string confirm, Action confirmCallback)
	{
		item = new GameObject ("Image", typeof(Image));
		item.transform.SetParent (itemContainer);
		item.GetComponent<Image> ().sprite = Sprite.Create (
			texture,
			new Rect (0, 0, texture.width, texture.height),
			Vector3.one * 0.5f);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = localScale;
		ShowAlert (title, tips, confirm, confirmCallback);
	}

	public void ShowAlert (string title, string tips, string confirm, Action confirmCallback)
	{
		this.confirmCallback = confirmCallback;
		titleText.text = title;
		tipsText.text = tips;
		confirmText.text = confirm;

		gameObject.SetActive (true);

		panel.transform.localPosition = Vector3.down * 600;

		panel.DOLocalMove (Vector3.zero, 0.2f);
	}

	public void OnConfirm ()
	{
		// The callback is read before OnClose starts the slide-out, and it runs at once rather
		// than after the tween finishes.
		Action call = confirmCallback;
		OnClose ();
		if (call != null) {
			call ();
		}
	}

	public void OnClose ()
	{
		panel.DOLocalMove (Vector3.down * 600, 0.2f).onComplete = delegate {
			this.confirmCallback = null;
			Destroy (item);
			gameObject.SetActive (false);
		};	
	}
}
