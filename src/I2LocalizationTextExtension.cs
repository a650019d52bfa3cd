/*
 * Sets I2 Localize terms and parameters on a Text through components on the same object. Each
 * method returns false and changes nothing when a needed component is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections.Generic;
public static class I2LocalizationTextExtension {
	public static Localize GetLocalize(this Text text) {
		return text.GetComponent<Localize> ();
	}

	public static LocalizationParamsManager GetLocalizationParamsManager(this Text text) {
		return text.GetComponent<LocalizationParamsManager> ();
	}

	public static bool SetLocalizedTerm(this Text text,string term) {
		var localize = text.GetLocalize ();
		if (localize != null) {
			localize.SetTerm (term);
			return true;
		}
		return false;
	}
	public static bool SetLocalizedTerm(this Text text,string term, IDictionary<string,object> parameters) {
		var localize = text.GetLocalize ();
		var paramesterManager = text.GetLocalizationParamsManager ();
		// Both components must exist. The term is set before the parameters, and each value is
		// stored through ToString, so no value may be null.
		if (localize != null && paramesterManager != null) {
			localize.SetTerm (term);
			foreach (var param in parameters) {
				paramesterManager.SetParameterValue (param.Key, param.Value.ToString ());
			}
			return true;
		}
		return false;
	}
	public static bool SetLocalizedParameter(this Text text,string parameterName,object parameterValue) {
		var paramesterManager = text.GetLocalizationParamsManager ();
		if (paramesterManager != null) {
			paramesterManager.SetParameterValue (parameterName, parameterValue.ToString ());
			return true;
		}
		return false;
	}
	public static bool SetLocalizedTerm(this Text text,string term, string parameterName,object parameterValue) {
		// Wraps the single parameter in a dictionary to reuse the multi-parameter overload.
		Dictionary<string,object> paramDict = new Dictionary<string, object> ();
		paramDict [parameterName] = parameterValue;
		return text.SetLocalizedTerm (term, paramDict);
	}	

}
