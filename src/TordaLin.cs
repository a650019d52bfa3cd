/*
 * Keeps one object that survives scene loads, raises OnOneSecTicking once a second and starts
 * video ads through VideoAdsProvider. InitTordaLin must run before Instance is used, and a second
 * call only logs. Start schedules OnTicking every second from the first frame.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class TordaLin : MonoBehaviour
{
    public delegate void OnOneSecTickingEvent();
    public static TordaLin Instance { get; private set; }
    public event OnOneSecTickingEvent OnOneSecTicking;
    public IBTAdsProvider VideoAdsProvider;
    
    TordaLin()
    {
    }
    
    public static void InitTordaLin()
    {
        if (Instance == null)
        {
            Instance = new GameObject("TordaLin", new Type[] { typeof(TordaLin) }).GetComponent<TordaLin>();
            DontDestroyOnLoad(Instance.gameObject);
            Debug.Log("TordaLin Has Been Inited");
        }
        else
        {
            Debug.Log("TordaLin Existed");
        }
    }

    void Start()
    {
        InvokeRepeating("OnTicking", 0.0f, 1.0f);
    }

    void OnTicking()
    {
        if (this.OnOneSecTicking != null)
        {
            try
            {
                // An exception from a subscriber is logged, not rethrown, so the tick keeps
                // coming; subscribers after it in the invocation list miss that tick.
                this.OnOneSecTicking();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }

    public TordaLinVideoAd ShowVideoAd(string placementId)
    {
        var videoAd = new TordaLinVideoAd(VideoAdsProvider, placementId);
        videoAd.ShowVideoAd();
        return videoAd;
    }
}
