/*
 * At Start, gathers the active T children of contentView, initialises each one and relays their
 * selection changes through onItemSelectionChanged. In Single mode, selecting one item deselects
 * every other item; None and Multiple impose no limit.
 */
using UnityEngine;
using System.Collections.Generic;
public class CollectionView<T> : MonoBehaviour where T : CollectionItem<T> {
	public enum ItemSelection{
		None,
		Single,
		Multiple}
	;

	public GameObject contentView;

	public ItemSelection itemSelection;

	public event CollectionItem<T>.OnSelectionChanged onItemSelectionChanged;

	public List<T> Items {
		get {
			// Rebuilt on every access from the active children only, so cache the result when
			// looping.
			var components = contentView.GetComponentsInChildren<T> ();
			return new List<T> (components);
		}
	}

	void Start() {
		RegistItems ();
	}

	public void RegistItems() {
		var items = Items;
		foreach (var item in items) {
			item.InitItem ();
			item.onSelectionChanged += OnItemSelectionChanged;
		}
	}

	void OnItemSelectionChanged(T item,bool selected) {        
		// Each deselected item raises its own change back through this handler first, so listeners
		// see those deselections before the new selection.
		if (selected && this.itemSelection == ItemSelection.Single) {
			var items = Items;
			foreach (var other in items) {
				if (other != item && other.Selected) {
					other.Selected = false;
				}
			}
		}
		if (this.onItemSelectionChanged != null) {
			this.onItemSelectionChanged (item, selected);
		}
	}
}
