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
        // The Android game id is always used, whatever the runtime platform.
        string gameId = androidGameId;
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
