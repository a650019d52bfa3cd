/*
 * Array Contains does a linear search using Equals. The RandomRange helpers on any MonoBehaviour
 * forward to UnityEngine.Random.Range, whose int form excludes max and whose float form includes
 * it.
 */
using UnityEngine;

public static class ArrayContainsExtension {
	public static bool Contains<T>(this T[] array, T item)  {
		for (int i = 0; i < array.Length; i++) {
			if (array [i].Equals (item)) {
				return true;
			}
		}
		return false;
	}

	public static int RandomRange (this MonoBehaviour mb,int min,int max) {
		return UnityEngine.Random.Range (min, max);
	}
	public static float RandomRange (this MonoBehaviour mb,float min,float max) {
		return UnityEngine.Random.Range (min, max);
	}
}
