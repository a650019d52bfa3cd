using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Reports scores to a dreamlo leaderboard web API: GET baseUrl/privateCode/add/name/score.
/// The host object is created on first use and survives scene loads.
/// </summary>
public class DreamloSocialPlatform : MonoBehaviour
{
	public static string baseUrl = "http://dreamlo.com/lb";

	const string privateCode = "YOUR_DREAMLO_PRIVATE_CODE";

	static DreamloSocialPlatform instance;

	public static DreamloSocialPlatform Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject ("DreamloSocialPlatform", typeof(DreamloSocialPlatform)).GetComponent<DreamloSocialPlatform> ();
				DontDestroyOnLoad (instance.gameObject);
			}
			return instance;
		}
	}

	/// <summary>
	/// The score goes under the local user's name; the callback, if any, gets whether the request
	/// succeeded.
	/// </summary>
	public void ReportScore (long score, string board, Action<bool> callback)
	{
		var url = string.Format ("{0}/{1}/add/{2}/{3}", baseUrl, privateCode, Uri.EscapeDataString (Social.localUser.userName), score);
		StartCoroutine (SendScore (url, board, callback));
	}

	IEnumerator SendScore (string url, string board, Action<bool> callback)
	{
		var request = UnityWebRequest.Get (url);
		yield return request.SendWebRequest ();
		var success = !request.isNetworkError && !request.isHttpError;
		Debug.Log (string.Format ("Dreamlo ReportScore {0}:{1} {2}", board, success, url));
		if (callback != null)
		{
			callback (success);
		}
	}
}
