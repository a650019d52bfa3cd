/*
 * Gathers AdMob, Unity Ads, Vungle, HeyZap, TordaLin and the local-ad fallback behind one set of
 * events: ready, started, shown, rewarded and closed. On its first LateUpdate it subscribes to
 * each network's callbacks and then disables itself, and OnDestroy removes those subscriptions.
 * Network callbacks are turned into hub events by Raise helpers that catch and log exceptions
 * thrown by subscribers. A play starts at a random slot in a fixed array of per-network delegates
 * and walks the array, wrapping around, until one delegate reports a show. PlayNormalAdVideo adds
 * an interval throttle, a no-ad-version check and the local-ad fallback around that walk, and
 * records the time of each success in lastPresentVideoAdTicks.
 */
using System;
using UnityEngine;

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class InsertTypeAdHub : MonoBehaviour
{
    /// <summary>
    /// Minimum gap between normal video plays, applied only when PlayNormalAdVideo is called with
    /// cancelInDelayInterval. For example, 30 becomes 300,000,000 ticks.
    /// </summary>
    public int normalVideoAdIntervalSec;
    /// <summary>
    /// DateTime.Now.Ticks of the last successful normal play. At 0 the throttle never blocks,
    /// because the current tick count is far larger than any interval added to it. Rewarded plays
    /// leave it unchanged.
    /// </summary>
    long lastPresentVideoAdTicks = 0;

    /// <summary>
    /// Each event passes the hub first and, second, the network object that produced it (the hub
    /// itself for started events from PlayRandomVideoAd).
    /// </summary>
    public event OnInsertTypeAdClosed onInsertTypeAdClosed;
    public event OnInsertTypeAdShown onInsertTypeAdShown;
    public event OnVideoAdReadyToPlay onVideoAdReadyToPlay;
    public event OnVideoAdRewarded onVideoAdRewarded;
    public event OnVideoAdClosed onVideoAdClosed;
    public event OnVideoAdStarted onVideoAdStarted;

    /// <summary>
    /// Checks each network in a fixed order and stops at the first one that is ready, so later
    /// networks are not queried or logged.
    /// </summary>
    public bool IsVideoLoaded
    {
        get
        {
            AdMobScript admob = AdManager.Instance.GetAdmob();
            if (admob != null && admob.rewardBasedVideo != null && admob.rewardBasedVideo.IsLoaded())
            {
                AdHubDebugLog("Admob Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("Admob Video Ad Not Ready");
            }
            // Uses the static Unity Ads default-placement check, so it does not need the UnityAds
            // component to be present.
            if (Advertisement.IsReady())
            {
                AdHubDebugLog("UnityAds Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("UnityAds Video Ad Not Ready");
            }

            VungleScript vungle = AdManager.Instance.GetVungle();
            if (vungle != null && vungle.HasPlayableAd)
            {
                AdHubDebugLog("Vungle Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("Vungle Video Ad Not Ready");
            }

            HeyzapAdsScript heyzap = AdManager.Instance.GetHeyZapAds();
            // For HeyZap, any available interstitial counts as a ready video.
            if(heyzap != null && heyzap.IsInterstitialAdAvailable)
            {
                AdHubDebugLog("HeyZap Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("HeyZap Video Ad Not Ready");
            }

            TordaLinScript tordaLin = AdManager.Instance.GetTordaLin();
            if (tordaLin != null && tordaLin.IsDefaultVideoLoaded)
            {
                AdHubDebugLog("TordaLin Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("TordaLin Video Ad Not Ready");
            }

            return false;
        }
    }

    /// <summary>
    /// Same fixed-order check, limited to rewarded placements. TordaLin is not consulted here
    /// because its play delegate never runs for rewarded ads.
    /// </summary>
    public bool IsRewardVideoLoaded
    {
        get
        {
            AdMobScript admob = AdManager.Instance.GetAdmob();
            if (admob != null && admob.rewardBasedVideo != null && admob.rewardBasedVideo.IsLoaded())
            {
                AdHubDebugLog("Admob Reward Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("Admob Reward Video Ad Not Ready");
            }

            // Unlike IsVideoLoaded, Unity Ads is checked through its component and its rewarded
            // placement, so a missing component counts as not ready.
            UnityAds unityads = AdManager.Instance.GetUnityAds();
            if (unityads != null && unityads.IsRewardVideoReady)
            {
                AdHubDebugLog("UnityAds Reward Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("UnityAds Reward Video Ad Not Ready");
            }

            VungleScript vungle = AdManager.Instance.GetVungle();
            if (vungle != null && vungle.IsRewardVideoReady)
            {
                AdHubDebugLog("Vungle Reward Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("Vungle Reward Video Ad Not Ready");
            }

            HeyzapAdsScript heyzap = AdManager.Instance.GetHeyZapAds();
            if (heyzap != null && heyzap.IsRewardAdAvailable)
            {
                AdHubDebugLog("HeyZap Reward Video Ad Ready");
                return true;
            }
            else
            {
                AdHubDebugLog("HeyZap Reward Video Ad Not Ready");
            }

            AdHubDebugLog("All Reward Video Ad Not Ready");
            return false;
        }
    }

    /// <summary>
    /// Returns true only when the network accepted a show request. PlayRandomVideoAd stops at the
    /// first true.
    /// </summary>
    private delegate bool PlayAdDelegate();

    /// <summary>
    /// In every Raise helper the try/catch stops a throwing subscriber from breaking the network
    /// callback that called it. Because a multicast delegate stops at the first throw, subscribers
    /// later in the list are skipped for that event.
    /// </summary>
    private void RaiseInsertTypeAdShownEvent(System.Object sender)
    {
        if (onInsertTypeAdShown != null)
        {
            try
            {
                onInsertTypeAdShown(this, sender);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }

    private void RaiseInsertTypeAdClosedEvent(System.Object sender)
    {
        if (onInsertTypeAdClosed != null)
        {
            try
            {
                onInsertTypeAdClosed(this, sender);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }

    /// <summary>
    /// A video start is also reported as an insert-type shown event, with the hub as sender.
    /// </summary>
    private void RaiseVideoAdStartEvent(System.Object sender)
    {
        if (onVideoAdStarted != null)
        {
            try
            {
                // Called after a delegate other than TordaLin's succeeds in PlayRandomVideoAd, and
                // for TordaLin from its OnAdWillStart event, so each play fires start once.
                onVideoAdStarted(this, this);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    
        RaiseInsertTypeAdShownEvent(this);
    }


    /// <summary>
    /// A video close also raises the insert-type closed event with the same network sender, so
    /// insert-type listeners see both interstitial and video closes.
    /// </summary>
    private void RaiseVideoAdCloseEvent(object adSender)
    {
        if (onVideoAdClosed != null)
        {
            try
            {
                onVideoAdClosed(this, adSender);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }

        RaiseInsertTypeAdClosedEvent(adSender);
    }

    private void RaiseVideoAdRewarded(InsertTypeAdHub insertTypeAdHub, object sender)
    {
        if (onVideoAdRewarded != null)
        {
            try
            {
                // The hub is passed as `this`; the insertTypeAdHub argument is not read.
                onVideoAdRewarded(this, sender);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }

    private void RaiseVideoAdReady(InsertTypeAdHub insertTypeAdHub, object sender)
    {
        if (onVideoAdReadyToPlay != null)
        {
            try
            {
                onVideoAdReadyToPlay(this, sender);
            }
            catch (Exception ex)
            {
                AdHubDebugLogException(ex);
            }
        }
    }

    bool inited = false;

    /// <summary>
    /// Init waits until the first LateUpdate, which comes after the Start methods of objects active
    /// from the beginning. The component is then disabled so LateUpdate stops running, and the
    /// inited flag keeps Init from running a second time.
    /// </summary>
    void LateUpdate()
    {
        if(!inited)
        {
            inited = true;
            Init();
            this.enabled = false;
        }
    }
    
    void Init()
    {
        // Clears the throttle so the first normal play after init is not blocked.
        lastPresentVideoAdTicks = 0;
        InitAdmob();
        InitVungle();
        InitHeyZap();
        InitLocalAd();
        InitTordaLin();
    }


    /// <summary>
    /// If the object is destroyed before Init ran, the `-=` calls remove handlers that were never
    /// added, which does nothing in C#.
    /// </summary>
    void OnDestroy()
    {
        DeinitAdmob();
        DeinitVungle();
        DeinitHeyZap();
        DeinitLocalAd();
        DeinitTordaLin();
    }

    #region Vungle

    void InitVungle()
    {
        VungleScript vungle = AdManager.Instance.GetVungle();
        // The handlers are added to static Vungle events only when the VungleScript exists, while
        // DeinitVungle removes them unconditionally.
        if (vungle != null)
        {
            Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
            Vungle.adPlayableEvent += Vungle_adPlayableEvent;
        }
    }

    void DeinitVungle()
    {
        Vungle.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
        Vungle.adPlayableEvent -= Vungle_adPlayableEvent;
    }

    private void Vungle_adPlayableEvent(string placementID, bool playable)
    {
        try
        {
            // Non-playable notifications are ignored, so a Vungle ready event fires only on a
            // transition to playable.
            if (playable)
            {
                RaiseVideoAdReady(this, AdManager.Instance.GetVungle());
            }
        }
        catch (Exception ex)
        {
            AdHubDebugLog(ex.Message);
        }
    }

    private void Vungle_onAdFinishedEvent(string placementID, AdFinishedEventArgs args)
    {
        try
        {
            VungleScript vungle = AdManager.Instance.GetVungle();
            // A completed view raises the reward before the close, and a partial view raises only
            // the close. Both use the VungleScript as sender.
            if (args.IsCompletedView)
            {
                RaiseVideoAdRewarded(this, vungle);
            }

            RaiseVideoAdCloseEvent(vungle);
        }
        catch (Exception ex)
        {
            AdHubDebugLog(ex.Message);
        }
    }

    #endregion

    #region HeyZap

    void InitHeyZap()
    {
        HeyzapAdsScript heyzap = AdManager.Instance.GetHeyZapAds();
        if (heyzap != null)
        {
            heyzap.onInsertTypeAdClosed += OnHzInsertTypeAdClosed;
            heyzap.onInsertTypeAdReady += OnHzInsertTypeAdReady;
            heyzap.onInsertTypeAdStart += OnHzInsertTypeAdStart;
            heyzap.onRewardAdRewarded += OnHzRewardAdRewarded;
        }
    }

    /// <summary>
    /// HeyZap only plays through PlayRandomVideoAd, which raises the video start, so its close is a
    /// video close too.
    /// </summary>
    void OnHzInsertTypeAdClosed(System.Object sender, string adTag)
    {
        RaiseVideoAdCloseEvent(sender);
    }

    void OnHzInsertTypeAdReady(System.Object sender, string adTag)
    {
        RaiseVideoAdReady(this, sender);
    }

    void OnHzInsertTypeAdStart(System.Object sender, string adTag)
    {
        // HeyZap's start is reported only as shown. The video start for HeyZap comes from
        // PlayRandomVideoAd after its delegate succeeds.
        RaiseInsertTypeAdShownEvent(sender);
    }

    void OnHzRewardAdRewarded(System.Object sender, string adTag)
    {
        RaiseVideoAdRewarded(this, sender);
    }

    void DeinitHeyZap()
    {
        HeyzapAdsScript heyzap = AdManager.Instance.GetHeyZapAds();
        if (heyzap != null)
        {
            heyzap.onInsertTypeAdClosed -= OnHzInsertTypeAdClosed;
            heyzap.onInsertTypeAdReady -= OnHzInsertTypeAdReady;
            heyzap.onInsertTypeAdStart -= OnHzInsertTypeAdStart;
            heyzap.onRewardAdRewarded -= OnHzRewardAdRewarded;
        }
    }

    #endregion

    #region Admob RewardedVideo

    void InitAdmob()
    {
        AdMobScript admob = AdManager.Instance.GetAdmob();
        if (admob != null)
        {
            // AdMob interstitial callbacks map to insert-type shown and closed, not to video
            // events.
            admob.onAdmobInterstitialClosed += AdmobInterstitialClosed;
            admob.onAdmobInterstitialWillShow += AdmobInterstitialWillShow;

            // The rewarded-video handlers are attached only if rewardBasedVideo exists when Init
            // runs, so an object assigned later gets no handlers.
            if (admob.rewardBasedVideo != null)
            {
                admob.rewardBasedVideo.OnAdLoaded += Admob_rewardBasedVideo_OnAdLoaded;
                admob.rewardBasedVideo.OnAdClosed += Admob_rewardBasedVideo_OnAdClosed;
                admob.rewardBasedVideo.OnAdRewarded += Admob_rewardBasedVideo_OnAdRewarded;
            }
        }
    }

    void DeinitAdmob()
    {
        AdMobScript admob = AdManager.Instance.GetAdmob();
        if (admob != null)
        {
            admob.onAdmobInterstitialClosed -= AdmobInterstitialClosed;
            admob.onAdmobInterstitialWillShow -= AdmobInterstitialWillShow;

            if (admob.rewardBasedVideo != null)
            {
                admob.rewardBasedVideo.OnAdLoaded -= Admob_rewardBasedVideo_OnAdLoaded;
                admob.rewardBasedVideo.OnAdClosed -= Admob_rewardBasedVideo_OnAdClosed;
                admob.rewardBasedVideo.OnAdRewarded -= Admob_rewardBasedVideo_OnAdRewarded;
            }
        }
    }

    private void AdmobInterstitialWillShow()
    {
        RaiseInsertTypeAdShownEvent(AdManager.Instance.GetAdmob());
    }

    private void AdmobInterstitialClosed()
    {
        RaiseInsertTypeAdClosedEvent(AdManager.Instance.GetAdmob());
    }

    private void Admob_rewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
        RaiseVideoAdRewarded(this, sender);
    }

    private void Admob_rewardBasedVideo_OnAdClosed(object sender, EventArgs e)
    {
        RaiseVideoAdCloseEvent(sender);
    }

    private void Admob_rewardBasedVideo_OnAdLoaded(object sender, EventArgs e)
    {
        RaiseVideoAdReady(this, sender);
    }

    #endregion

    //if isReward then must reward only
    PlayAdDelegate[] GetPlayVideoAdDelegates(bool isReward)
    {
        // One lambda serves both AdMob slots in the returned array.
        PlayAdDelegate playAdmobFunc = () => {
            if(AdManager.Instance.ShowAdmobRewardVideoAd(!isReward))
            {
                AdHubDebugLog("Admob Delegate Played");
                return true;
            }
            else
            {
                AdHubDebugLog("Admob Delegate Not Play");
                return false;
            }
        };

        PlayAdDelegate playUnityAdsRewarded = () => {
            // PlayUnityAd sets up the result callback that later raises reward and close.
            if (PlayUnityAd(isReward))
            {
                AdHubDebugLog("UnityAds Delegate Played");
                return true;
            }
            else
            {
                AdHubDebugLog("UnityAds Delegate Not Play");
                return false;
            }
        };

        PlayAdDelegate playVungle = () => {
            var vungle = AdManager.Instance.GetVungle();
            if (vungle == null)
            {
                AdHubDebugLog("Vungle Delegate Not Play");
                return false;
            }
            var config = vungle.Config;
            // The placement follows isReward. Only rewarded plays check readiness first, and
            // normal plays rely on ShowVungleVideoAd's own result.
            string placementId = isReward ? config.rewardVideoAdPlacement: config.normalVideoAdPlacement;
            if (isReward)
            {
                if (!vungle.IsRewardVideoReady)
                {
                    AdHubDebugLog("Vungle Delegate Not Play");
                    return false;
                }
            }

            if (AdManager.Instance.ShowVungleVideoAd(placementId, !isReward))
            {
                AdHubDebugLog("Vungle Delegate Played");
                return true;
            }
            else
            {
                AdHubDebugLog("Vungle Delegate Not Play");
                return false;
            }
        };

        PlayAdDelegate playHzAds = () => {
            HeyzapAdsScript heyzap = AdManager.Instance.GetHeyZapAds();

            // Rewarded plays use HeyZap's reward ad and normal plays use its interstitial. A
            // missing HeyZap component fails both.
            if(isReward)
            {
                if(heyzap != null && heyzap.ShowRewardAd())
                {
                    AdHubDebugLog("HeyZap Delegate Played");
                    return true;
                }
            }
            else
            {
                if (heyzap != null && heyzap.ShowInterstitialAd())
                {
                    AdHubDebugLog("HeyZap Delegate Played");
                    return true;
                }
            }

            AdHubDebugLog("HeyZap Delegate Not Play");
            return false;
        };

        PlayAdDelegate playTordaLin = () =>
        {
            // TordaLin only serves non-rewarded ads. On success the AdMob banner is hidden while
            // it plays.
            if (!isReward && AdManager.Instance.ShowTordaLinVideoAd())
            {
                AdHubDebugLog("TordaLin Delegate Played");
                AdManager.Instance.CloseAdmobBanner();
                return true;
            }
            AdHubDebugLog("TordaLin Delegate Not Play");
            return false;
        };

        // AdMob fills slots 0 and 3, so a uniform random start begins with AdMob 2 times in 6.
        // TordaLin must stay last, because PlayRandomVideoAd identifies it only by being the final
        // slot.
        return new PlayAdDelegate[]{
            playAdmobFunc,
            playUnityAdsRewarded,
            playVungle,
            playAdmobFunc,
            playHzAds,
            playTordaLin,
        };
    }

    bool PlayRandomVideoAd(bool isReward)
    {
        PlayAdDelegate[] delegates = GetPlayVideoAdDelegates(isReward);
        // Range with int arguments excludes its upper bound, giving 0 to 5. For example, a start
        // of 4 tries HeyZap, TordaLin, AdMob, UnityAds, Vungle and then AdMob again.
        int index = UnityEngine.Random.Range(0, delegates.Length);
        for(int i = 0; i<delegates.Length; i++)
        {
            var candidate = (index + i ) % delegates.Length;
            if (delegates[candidate]())
            {
                // TordaLin, the last slot, has raised its start through OnAdWillStart already.
                if (candidate != delegates.Length - 1)
                {
                    RaiseVideoAdStartEvent(this);
                }
                return true;
            }
        }

        // Reached only when every slot declined.
        return false;
    }

    /// <summary>
    /// Rewarded plays skip the interval throttle and the local-ad fallback, and do not update
    /// lastPresentVideoAdTicks.
    /// </summary>
    public bool PlayRewardAdVideo()
    {
        return PlayRandomVideoAd(true);
    }

    private bool PlayUnityAd(bool reward)
    {
        ShowOptions options = new ShowOptions ();
        // The callback looks up the UnityAds component when the result arrives. Finished raises
        // the reward and then the close, while Skipped and Failed raise only the close.
        options.resultCallback = result => {
            UnityAds unityAds = AdManager.Instance.GetComponent<UnityAds>();
            switch (result)
            {
                case ShowResult.Finished:
                    AdHubDebugLog("Ad Finished. Rewarding player...");
                    RaiseVideoAdRewarded(this, unityAds);
                    RaiseVideoAdCloseEvent(unityAds);
                    break;
                case ShowResult.Skipped:
                    AdHubDebugLog("Ad skipped. Son, I am dissapointed in you");
                    RaiseVideoAdCloseEvent(unityAds);
                    break;
                case ShowResult.Failed:
                    AdHubDebugLog("I swear this has never happened to me before");
                    RaiseVideoAdCloseEvent(unityAds);
                    break;
            }

        };

        // The third argument is !reward, so rewarded plays go ahead in the no-ad version while
        // normal plays are cancelled there.
        return AdManager.Instance.ShowUnityVideoAd(reward, options, !reward);
    }

    /// <summary>
    /// Plays the normal ad video.
    /// </summary>
    /// <returns><c>true</c>, if normal ad video was played, <c>false</c> otherwise.</returns>
    /// <param name="cancelInDelayInterval">If set to <c>true</c> ignore play if in delay interval.</param>
    /// <param name="cancelIfNoAdVersion">If set to <c>true</c> ignore play if no ad version.</param>
    public bool PlayNormalAdVideo(bool cancelInDelayInterval=true, bool cancelIfNoAdVersion=true)
    {
        if(cancelInDelayInterval)
        {
            // With a 30-second interval and a last play at T, a call at T+20s returns false here
            // and a call at T+31s continues. A blocked call does not move the timestamp.
            if(lastPresentVideoAdTicks + TimeSpan.FromSeconds(normalVideoAdIntervalSec).Ticks > DateTime.Now.Ticks)
            {
                return false;
            }
        }

        if(cancelIfNoAdVersion && AdManager.IsNoAdVersion)
        {
            return false;
        }

        bool presented = PlayRandomVideoAd(false);

        if (!presented)
        {
            // The local ad is tried only after every network slot failed. Its success raises the
            // shown event with the LocalAd component but no video start event, and closes the
            // AdMob banner.
            presented = AdManager.Instance.ShowLocalAd();

            if(presented)
            {
                RaiseInsertTypeAdShownEvent(AdManager.Instance.GetLocalAd());
                AdHubDebugLog("LocalAd Played");
                AdManager.Instance.CloseAdmobBanner();
            }
            else
            {
                AdHubDebugLog("LocalAd Not Play");
            }
        }

        if (presented)
        {
            // The timestamp is set only on success, so failed attempts do not start a new
            // interval.
            lastPresentVideoAdTicks = DateTime.Now.Ticks;
        }

        return presented;
    }

    #region LocalAd

    void InitLocalAd()
    {
        // Subscribes to LocalAd's static events, which are shared by every LocalAd instance.
        LocalAd.onAdClosed += OnLocalAdClosed;
        LocalAd.onAdReward += OnLocalAdRewarded;
    }

    void OnLocalAdClosed()
    {
        RaiseVideoAdCloseEvent(AdManager.Instance.GetLocalAd());
    }

    void DeinitLocalAd()
    {
        LocalAd.onAdClosed -= OnLocalAdClosed ;
        LocalAd.onAdReward -= OnLocalAdRewarded ;
    }

    void OnLocalAdRewarded()
    {
        RaiseVideoAdRewarded(this, AdManager.Instance.GetLocalAd());
    }

    #endregion

    #region TordaLin
    void InitTordaLin()
    {
        if (TordaLin.Instance != null && TordaLin.Instance.VideoAdsProvider != null)
        {
            TordaLin.Instance.VideoAdsProvider.OnTordaLinEvent += OnTordaLinEvent;
        }
    }

    void DeinitTordaLin()
    {
        if (TordaLin.Instance != null && TordaLin.Instance.VideoAdsProvider != null)
        {
            TordaLin.Instance.VideoAdsProvider.OnTordaLinEvent -= OnTordaLinEvent;
        }
    }

    private void OnTordaLinEvent(object sender, TordaLinEventArgs args)
    {
        // TordaLin's OnOpenAd, not completion, is what triggers the reward event.
        if (args.AdsEventType == TordaLinEventArgs.EventType.OnAdWillStart)
        {
            RaiseVideoAdStartEvent(sender);
        }
        else if(args.AdsEventType == TordaLinEventArgs.EventType.OnOpenAd)
        {
            RaiseVideoAdRewarded(this, sender);
        }
        else if (args.AdsEventType == TordaLinEventArgs.EventType.OnCloseAd)
        {
            RaiseVideoAdCloseEvent(sender);
        }
        else if (args.AdsEventType == TordaLinEventArgs.EventType.OnReadyAd)
        {
            RaiseVideoAdReady(this, sender);
        }
    }
    #endregion

    #region logger

    void AdHubDebugLog(string log)
    {
        // Every hub log and logged exception is dropped unless isEnableLog is set.
        if (isEnableLog)
        {
            Debug.Log("AdHub:" + log);
        }
    }

    void AdHubDebugLogException(Exception ex)
    {
        if (isEnableLog)
        {
            Debug.Log("AdHub Exception:");
            Debug.LogException(ex);
        }
    }
    #endregion

    public delegate void OnVideoAdStarted(InsertTypeAdHub sender, System.Object adSender);
    public delegate void OnInsertTypeAdClosed(InsertTypeAdHub sender, System.Object adSender);
    public delegate void OnInsertTypeAdShown(InsertTypeAdHub sender, System.Object adSender);
    public delegate void OnVideoAdClosed(InsertTypeAdHub sender, System.Object adSender);
    public delegate void OnVideoAdReadyToPlay(InsertTypeAdHub sender, System.Object adSender);
    public delegate void OnVideoAdRewarded(InsertTypeAdHub sender, System.Object adSender);

    public bool isEnableLog = false;
}
