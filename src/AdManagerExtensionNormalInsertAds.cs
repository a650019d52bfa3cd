/*
 * Decides whether a normal (non-rewarded) insert ad should be shown, using a static call counter
 * shared by every AdManager. With the defaults (video every 6th count, interstitial every 3rd),
 * the counter starts at 1, so counts 1, 2, 4 and 5 only advance it. At count 3 an AdMob
 * interstitial is tried first, and at count 6 the hub video is tried first. When nothing is
 * presented on a chosen count, the counter stays put and the next call tries again.
 */
using UnityEngine;

public static class AdManagerExtensionNormalInsertAds
{
    public static int GetTryShowInsertAdTimes(this AdManager admanager)
    {
        return tryShowAdTimes;
    }

    public static int IncTryShowInsertAdTimes(this AdManager admanager)
    {
        return ++tryShowAdTimes;
    }

    /// <summary>
    /// videoIndex and interstitialIndex are modulo divisors, so they must be nonzero. videoIndex is
    /// checked first, so with the defaults count 6 takes the video branch even though 6 is also
    /// divisible by 3.
    /// </summary>
    public static bool ShowNormalInsertAd(this AdManager admanager, int videoIndex = 6, int interstitialIndex = 3)
    {
        if(admanager == null)
        { 
            return false;
        }

        bool presented = false;
        if (tryShowAdTimes % videoIndex == 0)
        {
            presented = AdManager.Instance.GetInsertTypeAdHub().PlayNormalAdVideo() || AdManager.Instance.ShowAdmobInterstitialAd(true);
            if(presented)
            {
                ++tryShowAdTimes;
            }
        }
        else if (tryShowAdTimes % interstitialIndex == 0)
        {
            presented = AdManager.Instance.ShowAdmobInterstitialAd(true) || AdManager.Instance.GetInsertTypeAdHub().PlayNormalAdVideo();
            if (presented)
            {
                ++tryShowAdTimes;
            }
        }
        else
        {
            ++tryShowAdTimes;
        }

        return presented;
    }

    /// <summary>
    /// Starts at 1 so the first call is not a multiple of either divisor and shows nothing.
    /// </summary>
    static int tryShowAdTimes = 1;
}
