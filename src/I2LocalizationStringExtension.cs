/*
 * Treats the string as an I2 term and returns its current translation.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
public static class I2LocalizationStringExtension {
	public static string GetLocalizedString(this string str) {
		return LocalizationManager.GetTermTranslation (str);
	}
}
