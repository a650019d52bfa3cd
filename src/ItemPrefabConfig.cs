/*
 * Prefab objects set in the Inspector, paired with spawn entries of type T.
 */
using UnityEngine;
public class ItemPrefabConfig<T> : MonoBehaviour {
	public GameObject[] itemPrefabs;
	public T[] itemSpawnArray;
}
