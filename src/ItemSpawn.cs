/*
 * Picks a weighted random index into itemSpawnArray using cumulative priorities. Zero-priority
 * entries are marked -1 and are never chosen.
 */
using UnityEngine;
public class ItemSpawn<T> {
	public interface ItemSpawnPriority {
		int GetPriority(T spawnItem);
	}
	private ItemSpawnPriority proxy;
	public int SumPriority { get; private set; }
	private T[] itemSpawnArray;
	private int[] itemPriorities;
	public ItemSpawn(T[] itemSpawnArray,ItemSpawnPriority proxy) {
		this.itemSpawnArray = itemSpawnArray;
		this.proxy = proxy;
		InitItemSpawn ();
	}
	void InitItemSpawn() {
		itemPriorities = new int[itemSpawnArray.Length + 1];
		itemPriorities [0] = 0;
		for (int i = 0; i < itemSpawnArray.Length; i++) {
			var priority = proxy.GetPriority (itemSpawnArray [i]);
			SumPriority += priority;
			itemPriorities [i + 1] = priority == 0 ? -1 : SumPriority;
		}
	}
	/// <summary>
	/// Priorities 3, 0, 2 build the table 0, 3, -1, 5 with a sum of 5. A draw of 4 returns 2 and a
	/// draw of 1 returns 0. The result is -1 when every priority is zero or the array is empty.
	/// </summary>
	public int GetPrefab() {
		int random = Random.Range (0, SumPriority);
		for (int i = itemPriorities.Length - 1; i > 0; i--) {
			if (itemPriorities [i] == -1) {
				continue;
			}
			int previous = i - 1;
			while (itemPriorities [previous] == -1) {
				previous--;
			}
			if (itemPriorities [previous] <= random) {
				return i - 1;
			}
		}
		return -1;
	}
}
