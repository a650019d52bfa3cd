/*
 * Sets up the shared TordaLin instance with a video provider built from serialized settings and
 * logs each provider event to analytics. Video ads are shown by placement, falling back to the
 * default placement when none is given. The out-parameter overloads return the ad object, and the
 * bool overloads discard it and report whether it was presented.
 */
using UnityEngine;

public partial class TordaLinScript : MonoBehaviour
{

	[SerializeField]
	private string githubAdsConfigUrl;
	[SerializeField]
	private int githubAdsConfigVersion;

	[SerializeField]
	private string defaultVideoAdPlacement;
	[SerializeField]
	private string startupVideoAdPlacement;
	[SerializeField]
	private bool tryShowStartupVideoAdIfLoaded = true;

	private static int startupVideoAdShowMark = 0;

	/// <summary>
	/// Only the first instance creates TordaLin and subscribes to its provider. TordaLin.Instance
	/// outlives this component.
	/// </summary>
	void Awake()
	{
		if (TordaLin.Instance == null)
		{
			TordaLin.InitTordaLin();
			TordaLin.Instance.VideoAdsProvider = new TordaLinGithubVideoAdClient(githubAdsConfigUrl, githubAdsConfigVersion);
			TordaLin.Instance.VideoAdsProvider.OnTordaLinEvent += OnTordaLinEvent;
		}
	}

	void OnDestroy()
	{
		// Every instance unsubscribes, even one that never subscribed; removing a handler that is
		// not attached does nothing in C#.
		if (TordaLin.Instance != null && TordaLin.Instance.VideoAdsProvider != null)
		{
			TordaLin.Instance.VideoAdsProvider.OnTordaLinEvent -= OnTordaLinEvent;
		}
	}

    /// <summary>
    /// Logs each event as "TordaLin_" plus its type, e.g. "TordaLin_OnOpenAd", with the placement id. The
    /// AdContent parameter is added only when the content id is non-empty.
    /// </summary>
    private void OnTordaLinEvent(object sender, TordaLinEventArgs args)
    {
        if (args.Placement != null)
        {
            string name = "TordaLin_" + args.AdsEventType.ToString();
            var adContent = args.Placement.GetAdContent();
            if (adContent != null && !string.IsNullOrEmpty(adContent.ContentId))
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(
                    name,
                    new Firebase.Analytics.Parameter("Placement", args.Placement.PlacementId),
                    new Firebase.Analytics.Parameter("AdContent", adContent.ContentId));
            }
            else
            {
                AnalyticsHelper.LogEvent(name, "Placement", args.Placement.PlacementId);
            }
        }
        else
        {
            // Without a placement, only the event name is logged.
            AnalyticsHelper.LogEvent("TordaLin_" + args.AdsEventType.ToString());
        }
    }

    public bool IsDefaultVideoLoaded
    {
        get
        {
            // Relies on Awake having created TordaLin.Instance and its provider; if either is
            // null, this throws.
            return TordaLin.Instance.VideoAdsProvider.IsAdLoaded(defaultVideoAdPlacement);
        }
    }

    public bool ShowTordaLinVideoAd(string placement, out TordaLinVideoAd videoAd)
    {
        // Example: null or "" uses defaultVideoAdPlacement, while "x" is used as given.
        string p = string.IsNullOrEmpty(placement) ? defaultVideoAdPlacement : placement;
        // The ad is handed back whether or not it was presented, so callers can still inspect it
        // when the result is false.
        videoAd = TordaLin.Instance.ShowVideoAd(p);
        return videoAd.IsAdPresented;
    }

    public bool ShowTordaLinVideoAd(string placement)
    {
        TordaLinVideoAd ad;
        return ShowTordaLinVideoAd(placement, out ad);
    }

    public bool ShowStartupVideoAd()
    {
        TordaLinVideoAd ad;
        return ShowStartupVideoAd(out ad);
    }
}
