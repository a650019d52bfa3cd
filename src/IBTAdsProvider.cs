using System;

/// <summary>
/// Video provider base class.
/// </summary>
public abstract class IBTAdsProvider
{
    public delegate void TordaLinEvent(object sender, TordaLinEventArgs args);
    public event TordaLinEvent OnTordaLinEvent;

    /// <summary>
    /// A subscriber's exception is logged and kept from the caller. Subscribers after the throwing
    /// one in the invocation list are not called.
    /// </summary>
    internal void RaiseTordaLinEvent(TordaLinEventArgs args)
    {
        // With no subscribers the event is simply dropped.
        if (OnTordaLinEvent != null)
        {
            try
            {
                OnTordaLinEvent(this, args);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Is placement file loaded.
    /// </summary>
    /// <param name="placementId">Placement id.</param>
    public abstract bool IsAdLoaded(string placementId);

    /// <summary>
    /// Load placement file.
    /// </summary>
    /// <param name="placementId">Placement id.</param>
    public abstract void LoadPlacement(string placementId);

    /// <summary>
    /// Get placement file.
    /// </summary>
    /// <param name="placementId">Placement id.</param>
    /// <returns>Placement file.</returns>
    public abstract TordaLinPlacement GetPlacement(string placementId);
}
