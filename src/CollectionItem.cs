/*
 * Base for collection items. The Selected setter acts only on a real change: it runs OnSelected or
 * OnUnselected first, then raises onSelectionChanged with the concrete item type. InitItem wires
 * an attached Button to OnItemClicked.
 */
using UnityEngine;
using UnityEngine.UI;
public abstract class CollectionItem<T> : MonoBehaviour where T : CollectionItem<T> {
	public delegate void OnSelectionChanged(T item,bool selected);

	public event OnSelectionChanged onSelectionChanged;

	private bool selected;
	public bool Selected {
		get {
			return this.selected;
		}
		set {
			if (value != this.selected) {
				this.selected = value;
				if (this.selected) {
					OnSelected ();
				} else {
					OnUnselected ();
				}
				if (onSelectionChanged != null) {
					onSelectionChanged (this as T, this.selected);
				}
			}
		}
	}

	public void InitItem() {
		var button = GetComponent<Button> ();
		if (button != null) {
			button.onClick.AddListener (this.OnItemClicked);
		}
		// Has an effect only if the item was already selected, since the setter ignores unchanged
		// values.
		Selected = false;
	}

	protected abstract void OnItemClicked ();

	protected abstract void OnSelected ();

	protected abstract void OnUnselected ();

}
