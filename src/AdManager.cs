/*
 * Keeps one AdManager alive across scene loads and hands out the ad components attached to its
 * GameObject. The no-ads flag is stored in PlayerPrefs, so it persists between runs.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{

	public static AdManager Instance { get; private set; }

	public static bool IsNoAdVersion
	{
		get
		{
			return PlayerPrefs.GetInt("IsNoAdVersion", 0) != 0;
		}
		set
		{
            PlayerPrefs.SetInt("IsNoAdVersion", value == true ? 1 : 0);
		}
	}

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Returns null while no manager exists yet.
	/// </summary>
	public static T GetAdComponent<T>() where T : MonoBehaviour
	{
		var adManager = AdManager.Instance;
		if (adManager != null)
		{
			return adManager.GetComponent<T>();
		}
		else
		{
			return null;
		}
	}

}
