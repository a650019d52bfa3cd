using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
    public string iosGameId;
    public string androidGameId;

	// Use this for initialization
    void Start ()
    {
        bool testMode = false;
#if UNITY_IOS
        string gameId = iosGameId;
#else
        string gameId = androidGameId;
#endif
        Advertisement.Initialize (gameId, testMode);
	}

    public bool IsRewardVideoReady
    {
        get
        {
            return Advertisement.IsReady("rewardedVideo");
        }
    }

    public bool PlayUnityAd(bool reward, ShowOptions options)
    {
        // A normal ad checks the default placement, while a rewarded ad checks the "rewardedVideo"
        // placement.
        bool ready = reward ? this.IsRewardVideoReady : Advertisement.IsReady();

        if (ready)
        {
            string placemenmtId = reward ? "rewardedVideo": "video";
            Advertisement.Show(placemenmtId, options);
            // True means the show was requested, not that the ad completed. The outcome arrives
            // through options.resultCallback.
            return true;
        }

        return false;
    }
}
