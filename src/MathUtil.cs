/*
 * Sums integer arrays, also as an extension method, and compares floats by truncating both to
 * whole steps of 1/accuracy.
 */
using UnityEngine;

public class MathUtil {
	public static int ArraySum(int[] array) {
		int sum = 0;
		foreach (var i in array) {
			sum += i;
		}
		return sum;
	}
	public static bool FloatEqual(float a, float b, int accuracy = 100) {
		// With accuracy 100, 1.234 and 1.239 both give 123 and compare equal, while 1.239 and
		// 1.241 give 123 and 124 and do not.
		return (int)(a * accuracy) == (int)(b * accuracy);
	}
}

public static class IntArrayExtension {
	public static int Sum(this int[] arr) {
		return MathUtil.ArraySum (arr);
	}
}
