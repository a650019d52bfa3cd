using UnityEngine;

public static class AdManagerExtensionTordaLin
{

    public static TordaLinScript GetTordaLin(this AdManager admanager)
    {
        if (admanager == null)
        {
            return null;
        }
        return admanager.GetComponent<TordaLinScript>();
    }

    /// <summary>
    /// Shows the BT ads video ad.
    /// </summary>
    /// <returns><c>true</c>, if the BT ads video ad was shown, <c>false</c> otherwise.</returns>
    /// <param name="placement">Placement key.</param>
    /// <param name="cancelIfIsNoAdVersion">If set to <c>true</c> then will return directly if <see cref="AdManager.IsNoAdVersion"/> is true.</param>
    public static bool ShowTordaLinVideoAd(this AdManager admanager, string placement = null, bool cancelIfIsNoAdVersion = true)
    {
        // A null manager, or by default a no-ads purchase, returns false before TordaLin is touched.
        // A null placement means the default placement.
        if (admanager == null
            || cancelIfIsNoAdVersion && AdManager.IsNoAdVersion)
        {
            return false;
        }
        var tordaLinAds = admanager.GetTordaLin();
        return tordaLinAds != null && tordaLinAds.ShowTordaLinVideoAd(placement);
    }
}
