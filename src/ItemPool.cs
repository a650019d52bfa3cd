/*
 * Keeps one list of items per prefab index, and prefab must be below the count given to the
 * constructor. GetAvailableItem returns the first item the proxy reports as available, or
 * default(T) so the caller can create one and add it with PushNewItemInstance.
 */
using System.Collections.Generic;

public class ItemPool<T> {
	public interface IsItemAvailable {
		bool IsItemAvailable (T item);
	}
	private List<T>[] items;
	private IsItemAvailable itemAvailableProxy;
	public ItemPool(int prefabs,int initCapacity, IsItemAvailable proxy) {
		itemAvailableProxy = proxy;
		InitItems (prefabs, initCapacity);
	}
	void InitItems(int prefabs,int initCapacity) {
		items = new List<T>[prefabs];
		for (int i = 0; i < prefabs; i++) {
			items [i] = new List<T> (initCapacity);
		}
	}

	public List<T>[] Items
	{
		get
		{
			return items;
		}
	}

	public T GetAvailableItem(int prefab) {
		for (int i = 0; i < items[prefab].Count; i++) {
			var item = items[prefab][i];
			if (itemAvailableProxy.IsItemAvailable(item)) {
				return item;
			}
		}
		return default(T);
	}
	public void PushNewItemInstance(int prefab, T item) {
		items[prefab].Add(item);
	}
}
