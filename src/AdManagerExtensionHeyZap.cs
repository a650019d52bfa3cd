/*
 * Extension that returns the HeyzapAdsScript component on the manager, or null for a null manager.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public static class AdManagerExtensionHeyZap
{

    public static HeyzapAdsScript GetHeyZapAds(this AdManager admanager)
    {
        if (admanager == null)
        {
            return null;
        }
        return admanager.GetComponent<HeyzapAdsScript>();
    }
}
