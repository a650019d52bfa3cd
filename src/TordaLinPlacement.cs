/*
 * Serializable data for placements, ad content, store links and the link button, filled from the
 * JSON ad list; the extension methods read only the Android fields of a link.
 */
using System;
using UnityEngine;

[System.Serializable]
public abstract class TordaLinPlacement
{
    public string PlacementId;
    public abstract TordaLinAdContent GetAdContent();
}

[System.Serializable]
public class TordaLinAdContent
{
    public string ContentId;
    public TordaLinLink Link;
}

[System.Serializable]
public class VideoAdPlacement : TordaLinPlacement
{
    /// <summary>
    /// Not public, so JsonUtility skips it; GetPlacement in the ad client fills it at run time.
    /// </summary>
    internal VideoAdContent AdContent;

    public override TordaLinAdContent GetAdContent()
    {
        return AdContent;
    }
}

[System.Serializable]
public class VideoAdContent : TordaLinAdContent
{
    public TordaLinLinkButton LinkButton;
    public bool VideoLoop;
    public string VideoLocalUrl;
    public string ImageLocalUrl;
}

[System.Serializable]
public class TordaLinLink
{
    public string Url;
    public string AndroidPackageId;
    public string IOSUrlScheme;
    public string IOSAppId;
    public string IOSPackageId;
}

[System.Serializable]
public class TordaLinLinkButton
{
    public string ButtonColor;
    public string TextTerm;
    public string TextColor;
}

public static class TordaLinLinkExtension
{
    public static string GetAppIdentifier(this TordaLinLink link)
    {
        // This package id is what the ad client compares with Application.identifier to skip ads
        // for the app itself.
        return link.AndroidPackageId;
    }
    public static void Open(this TordaLinLink link)
    {
        AndroidMarketHelper.ShowAppProductDetailPageWithPackageName(link.AndroidPackageId);
    }
}
