/*
 * A panel that displays one local ad entry's image and, when closed, destroys itself and reports
 * through LocalAd's static events. A click on the panel counts as rewarded and opens the entry's
 * store page, or its URL when no package id is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalAdPanel : MonoBehaviour
{
    public Image adImageView;

    private LocalAdEntry adEntry;

    public void OnClickClose()
    {
        ClosePanel(false);
    }

    void ClosePanel(bool clicked)
    {
        // Destroy takes effect at the end of the frame, so InvokeAdClose and the rest of
        // OnClickPanel still run on a live object.
        Destroy(gameObject);
        LocalAd.InvokeAdClose(clicked);
    }

    public void OnClickPanel()
    {
        if (adEntry != null)
        {
            ClosePanel(true);

            // A package id takes priority over the URL. An entry with neither still closes and
            // rewards without opening anything.
            if (!string.IsNullOrEmpty(adEntry.androidPkgId))
            {
                AndroidMarketHelper.ShowAppProductDetailPageWithPackageName(adEntry.androidPkgId);
                AnalyticsHelper.LogEvent("OpenLocalAd", "marketPkg", adEntry.androidPkgId);
            }
            else if(!string.IsNullOrEmpty(adEntry.url))
            {
                Application.OpenURL(adEntry.url);
                AnalyticsHelper.LogEvent("OpenLocalAd", "url", adEntry.url);
            }
        }
        else
        {
            Debug.Log("No URL Ad");
        }
    }

    public bool ShowPanel(LocalAdEntry adEntry)
    {
        this.adEntry = adEntry;
        // The sprite covers the whole texture with a centred pivot. Because of this, a null
        // adImage would throw here.
        adImageView.sprite = Sprite.Create(adEntry.adImage, new Rect(0, 0, adEntry.adImage.width, adEntry.adImage.height), Vector2.one * 0.5f);
        adImageView.preserveAspect = true;

        gameObject.SetActive(true);
        AnalyticsHelper.LogEvent("ShowLocalAd");
        // Always true once reached, so PlayAd's result reflects only the earlier checks.
        return true;
    }
}
