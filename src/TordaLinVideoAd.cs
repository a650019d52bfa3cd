/*
 * Wraps one show of an ad: ShowVideoAd, when the provider reports the placement loaded, raises
 * OnAdWillStart and builds the panel. The panel later calls OnOpenAdLink and OnAdClose, which
 * raise OnOpenAd and OnCloseAd through the provider. Every event the provider raises is passed on
 * to this object's OnTordaLinEvent until Destory unsubscribes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using UnityEngine.Video;

public class TordaLinVideoAd
{
    public IBTAdsProvider.TordaLinEvent OnTordaLinEvent;
    private string placementId;
    private IBTAdsProvider adsProvider;

    public TordaLinVideoAd(IBTAdsProvider adsProvider, string placementId)
    {
        if (adsProvider == null)
        {
            throw new Exception("Ads Provider Can Not Be Null");
        }
        this.placementId = placementId;
        this.adsProvider = adsProvider;
        // The handler does not filter, so events of other ads on the same provider reach this
        // object's subscribers too.
        this.adsProvider.OnTordaLinEvent += this.OnTordaLinEventRaised;
        this.IsAdPresented = false;
    }

    void OnTordaLinEventRaised(object sender, TordaLinEventArgs args)
    {
        if (this.OnTordaLinEvent != null)
        {
            this.OnTordaLinEvent(this, args);
        }
    }

    public bool IsAdLoaded
    {
        get{
            return this.adsProvider.IsAdLoaded(this.placementId);
        }
    }

    public VideoAdPlacement AdPlacement { get; internal set; }
    public bool IsAdPresented { get; private set; }

    public void ShowVideoAd()
    {
        if (this.IsAdLoaded)
        {
            // Fetched only after the loaded check, so the placement exists and carries the ready
            // content the panel reads.
            this.AdPlacement = this.adsProvider.GetPlacement(this.placementId) as VideoAdPlacement;
            this.adsProvider.RaiseTordaLinEvent(new TordaLinEventArgs()
            {
                AdsEventType = TordaLinEventArgs.EventType.OnAdWillStart,
                Placement = this.AdPlacement,
                State = this
            });
            TordaLinVideoAdCanvas.ShowAdPanel(this);
            this.IsAdPresented = true;
        }
    }

    public void Destory()
    {
        this.adsProvider.OnTordaLinEvent -= this.OnTordaLinEventRaised;
        // The panel calls this last, when its close animation ends; no events can be raised
        // through this object afterwards.
        this.adsProvider = null;
    }

    internal void OnOpenAdLink()
    {
        var args = new TordaLinEventArgs() 
        {
            AdsEventType = TordaLinEventArgs.EventType.OnOpenAd,
            Placement = this.AdPlacement,
            State = this
        };
        this.adsProvider.RaiseTordaLinEvent(args);
    }

    internal void OnAdClose()
    {
        var args = new TordaLinEventArgs() 
        {
            AdsEventType = TordaLinEventArgs.EventType.OnCloseAd,
            Placement = this.AdPlacement,
            State = this
        };
        this.adsProvider.RaiseTordaLinEvent(args);
    }
}
