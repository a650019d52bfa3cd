/*
 * Extension that finds the UnityAds component on the AdManager and starts a Unity video through
 * it. It returns false when the manager or component is missing, or when the no-ad version applies
 * and cancelIfIsNoAdVersion is set.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public static class AdManagerExtensionUnityAds
{
    public static UnityAds GetUnityAds(this AdManager admanager)
    {
        if (admanager == null)
            return null;
        return admanager.GetComponent<UnityAds>();
    }

    public static bool ShowUnityVideoAd(this AdManager admanager, bool reward, ShowOptions options, bool cancelIfIsNoAdVersion = true)
    {
        if (admanager == null || (cancelIfIsNoAdVersion && AdManager.IsNoAdVersion))
            return false;

        UnityAds unityAds = admanager.GetComponent<UnityAds>();
        // Returns the component's result, which only means the show was requested.
        return unityAds != null && unityAds.PlayUnityAd(reward, options);
    }

}
