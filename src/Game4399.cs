/*
 * Provides a fixed local user for the Unity social API and a component holding the leaderboard
 * prefab and a no-ad date setting. The user reports success for every authentication and friend
 * load, has no friends, and has a constant name and id. The component turns on
 * AdManager.IsNoAdVersion when the current time is before the configured date.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using System;

public class Social4399User : ILocalUser
{
    public void Authenticate(Action<bool> callback)
    {
        if (callback != null)
        {
            callback(true);
        }
    }

    public void Authenticate(Action<bool, string> callback)
    {
        if (callback != null)
        {
            callback(true, "Hello");
        }
    }

    public void LoadFriends(Action<bool> callback)
    {
        if (callback != null)
        {
            callback(true);
        }
    }

    public IUserProfile[] friends
    {
        get { return new IUserProfile[0]; }
    }

    public bool authenticated
    {
        get { return true; }
    }

    public bool underage
    {
        get { return false; }
    }

    public string userName
    {
        get { return "4399 Player"; }
    }

    public string id
    {
        get { return "default4399user"; }
    }

    public bool isFriend
    {
        get { return false; }
    }

    public UserState state
    {
        get { return UserState.Online; }
    }

    public Texture2D image
    {
        get { return null; }
    }
}

public class Game4399 : MonoBehaviour
{
	public static Game4399 Instance {
		get;
		private set;
	}
    public GameObject leaderBoardPrefab;
    public Canvas panelRootCanvas;
    public string noAdVersionLimitDateString;
    DateTime noAdVersionLimit
    {
        get
        {
            // An empty string yields DateTime.MinValue, which the current time is never before, so
            // the no-ad flag stays unset; other text goes to DateTime.Parse, which throws on a
            // malformed date.
            if (string.IsNullOrEmpty(noAdVersionLimitDateString))
            {
                return DateTime.MinValue;
            }
            else
            {
                return DateTime.Parse(noAdVersionLimitDateString);
            }
        }
    }
    void Awake()
    {
        Destroy(gameObject);
    }
	// Use this for initialization
	void Start () {
        if (DateTime.Now < noAdVersionLimit)
        {
            AdManager.IsNoAdVersion = true;
        }
	}

}
