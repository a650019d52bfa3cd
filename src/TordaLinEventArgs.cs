using System;

/// <summary>
/// Ad event arguments.
/// </summary>
public class TordaLinEventArgs : EventArgs
{
    /// <summary>
    /// Ad event type.
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Successfully loaded placement file.
        /// </summary>
        OnPlacementFileLoaded,

        /// <summary>
        /// Failed to load placement file.
        /// </summary>
        OnLoadPlacementFileFailed,

        /// <summary>
        /// Ads will start shortly.
        /// </summary>
        /// <remarks>
        /// If returned errors, ads will not be showed.
        /// </remarks>
        OnAdWillStart,

        /// <summary>
        /// Ad showed and resume app will show ad.
        /// </summary>
        /// <remarks>
        /// State is the reason of ad showed,
        ///     if null then from api developer calls.
        /// </remarks>
        OnOpenAd,

        /// <summary>
        /// Ad showed closed.
        /// </summary>
        OnCloseAd,

        OnAdLoaded,

        OnAdFailedToLoad,

        OnReadyAd,
    }

    /// <summary>
    /// Which event this is; it decides how Placement and State are read.
    /// </summary>
    public EventType AdsEventType;
    /// <summary>
    /// May be null, in which case analytics logs only the event name.
    /// </summary>
    public TordaLinPlacement Placement;
    /// <summary>
    /// For OnOpenAd, this is the reason the ad showed, or null when a direct call showed it.
    /// </summary>
    public object State;
}
