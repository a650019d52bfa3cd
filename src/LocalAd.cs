/*
 * A list of local promotional ads, filtered to Android and Google Play entries, from which one
 * unshown entry is picked at random and displayed as a panel. The panel is created from a prefab
 * under the first Canvas found. Each entry is shown at most once per LocalAd lifetime, tracked by
 * a flag array that runs parallel to the filtered list. Closing the panel raises static close and
 * reward events, and the AdManager extensions at the end give access to the component and to
 * PlayAd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;


[Serializable]
public class LocalAdEntry
{
    public enum Platform
    {
        iOS,
        Android,
        GooglePlay,
        Game4399,
        GameTapTap
    }

    public Texture2D adImage;
    public string url;
    public string appStoreId;
    public string androidPkgId;
    /// <summary>
    /// Until assigned, this holds one element with the enum's default value, iOS.
    /// </summary>
    public Platform[] supportedPlatforms = new Platform[1];

    public bool IsSupportPlatform(Platform platform)
    {
        // True when the platform appears anywhere in supportedPlatforms.
        return supportedPlatforms.Contains(platform);
    }
}

public class LocalAd : MonoBehaviour
{
    public GameObject adPanelPrefab;
    public LocalAdEntry[] localAds;
    bool[] presented;

    public delegate void OnAdClosed();
    public delegate void OnAdReward();
    public static event OnAdClosed onAdClosed;
    public static event OnAdClosed onAdReward;

    void Start()
    {
        // Filtering must come before the flag array is sized so both arrays share indexes.
        RemoveUnsupportAds();
        presented = new bool[localAds.Length];
        for(int i = 0; i<presented.Length; i++)
        {
            presented[i] = false;
        }
    }

    private void RemoveUnsupportAds()
    {
        var newAds = new List<LocalAdEntry>();

        foreach(var entry in localAds)
        {
            bool isSupport = false;
            // The short-circuit skips the GooglePlay check once Android matched. Entries
            // supporting neither are dropped, including iOS-only ones.
            isSupport = isSupport || entry.IsSupportPlatform(LocalAdEntry.Platform.Android);
            isSupport = isSupport || entry.IsSupportPlatform(LocalAdEntry.Platform.GooglePlay);

            if(isSupport)
            {
                newAds.Add(entry);
            }
        }

        localAds = newAds.ToArray();
    }

    public bool HasLocalAd
    {
        get
        {
            return localAds.Length > 0;
        }
    }

    /// <summary>
    /// A click raises the reward before the close. A plain close raises only the close.
    /// </summary>
    public static void InvokeAdClose(bool clicked)
    {
        if(clicked && onAdReward != null)
        {
            onAdReward();
        }

        if(onAdClosed!=null)
        {
            onAdClosed();
        }
    }

    /// <summary>
    /// ShowAd
    /// </summary>
    /// <returns><c>true</c>, if ad was played, <c>false</c> otherwise.</returns>
    /// <param name="cancelIfIsNoAdVersion">If set to <c>true</c> cancel play if is no ad version.</param>
    public bool PlayAd(bool cancelIfIsNoAdVersion  =true)
    {
        if(cancelIfIsNoAdVersion && AdManager.IsNoAdVersion)
        {
            return false;
        }
        
        // Without a prefab or any surviving entry, nothing is shown.
        if(adPanelPrefab != null && localAds.Length > 0)
        {
            Canvas canvas = GameObject.FindObjectOfType<Canvas>();
            if(canvas == null)
            {
                return false;
            }
            
            // Starts at a random entry and takes the first unshown one, wrapping around. For
            // example, with three entries, a start of 1 and flags [F,T,F], entry 2 is picked.
            int index = UnityEngine.Random.Range(0, localAds.Length);
            for(int i = 0; i<localAds.Length; i++)
            {
                var candidate = (index + i) % localAds.Length;
                if(presented[candidate] == false)
                {
                    index = candidate;
                    break;
                }
            }

            // Every entry has already been shown.
            if(presented[index])
            {
                return false;
            }

            var adEntry = localAds[index];
            // Marked before the panel is created, so a failed instantiate or a missing
            // LocalAdPanel still uses up this entry.
            presented[index] = true;

            GameObject panel = GameObject.Instantiate(adPanelPrefab, canvas.transform);
            if(panel == null)
            {
                return false;
            }

            LocalAdPanel adPanel = panel.GetComponent<LocalAdPanel>();
            if(adPanel == null)
            {
                Destroy(panel);
                return false;
            }

            return adPanel.ShowPanel(adEntry);
        }

        return false;
    }
}

public static class AdManagerExtensionLocalAd
{
    public static LocalAd GetLocalAd(this AdManager admanager)
    {
        if (admanager == null)
            return null;
        return admanager.GetComponent<LocalAd>();
    }

    /// <summary>
    /// Returns false when the manager or its LocalAd component is missing, and otherwise passes the
    /// no-ad flag through to PlayAd.
    /// </summary>
    public static bool ShowLocalAd(this AdManager admanager, bool cancelIfIsNoAdVersion = true)
    {
        if (admanager == null)
            return false;
        LocalAd localAd = admanager.GetComponent<LocalAd>();
        if (localAd == null)
            return false;
        return localAd.PlayAd(cancelIfIsNoAdVersion);
    }

}
