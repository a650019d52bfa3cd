/*
 * Runs the ad panel: setting VideoAd loads the video path, cover image, looping and link button
 * from the placement's content. Animation events are expected to call OnShowAnimFinished, which
 * enables Update to count down the close button, and OnCloseAnimFinished, which opens the link if
 * it was clicked and tears the panel down. Both buttons stop the video, raise the close event and
 * start the Close animation; the link button raises the open event first.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using UnityEngine.Video;

public class TordaLinVideoAdCanvas : MonoBehaviour
{
    private TordaLinVideoAd videoAd;
    /// <summary>
    /// Update shows the whole seconds left: 3 until it drops below 3, then 2, then 1, and it
    /// unlocks the button once the value is under 1, about 2 seconds after the show animation ends.
    /// </summary>
    private float closeButtonTiming = 3.0f;
    [SerializeField]
    private Transform adPanel;
    [SerializeField]
    private VideoPlayer videoPlayer;
    [SerializeField]
    private Image soundOffImage;
    [SerializeField]
    private Image soundOnImage;
    [SerializeField]
    private RenderTexture adVideoRenderTexture;
    [SerializeField]
    private Image adImage;
    [SerializeField]
    private Button linkButton;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Text closeTimingText;
    [SerializeField]
    private Image closeMark;
    /// <summary>
    /// Set only by the link button and read when the close animation ends, to decide whether to
    /// open the store link.
    /// </summary>
    private bool isClickedUrl = false;

    public TordaLinVideoAd VideoAd
    {
        get{
            return videoAd;
        }
        set{
            this.videoAd = value;
            RefreshAdPanel();
        }
    }

    void Awake()
    {
        ResetCloseButton();
        // Disabled so the countdown in Update starts only when OnShowAnimFinished enables it.
        this.enabled = false;
        videoPlayer.loopPointReached += this.OnVideoPlayerLoopPointReached;
        ResetAdImage();
        ResetVideoPlayer();
    }

    void OnVideoPlayerLoopPointReached(VideoPlayer source)
    {
        // With looping off, the cover image starts fading back in half a second after the video
        // ends and takes another half second to appear.
        if (!source.isLooping)
        {
            StartCoroutine(ShowdImage(0.5f, 0.5f));
        }
    }

    void RefreshAdPanel()
    {
        this.isClickedUrl = false;
        // Assumes the placement and a VideoAdContent are set; ShowVideoAd only builds the panel
        // after the ad reports loaded.
        var content = this.videoAd.AdPlacement.GetAdContent() as VideoAdContent;
        SetVideoClip(content.VideoLocalUrl);
        SetAdImage(content.ImageLocalUrl);
        SetVideoLooping(content.VideoLoop);
        // Without LinkButton data, the prefab's own button text and colours stay.
        if (content.LinkButton != null)
        {
            SetLinkButtonTerm(content.LinkButton.TextTerm);
            SetLinkButtonColor(content.LinkButton.ButtonColor);
            SetLinkButtonTextColor(content.LinkButton.TextColor);
        }
    }

    void SetLinkButtonTerm(string textTerm)
    {
        if (!string.IsNullOrEmpty(textTerm))
        {
            linkButton.GetComponentInChildren<Localize>().SetTerm(textTerm);
        }
    }

    void SetLinkButtonColor(string colorHexString)
    {
        Color color = Color.white;
        // An unparsable string leaves the button's current colour as it is.
        if (ColorUtility.TryParseHtmlString(colorHexString, out color))
        {
            linkButton.GetComponent<Image>().color = color;
        }
    }

    void SetLinkButtonTextColor(string colorHexString)
    {
        Color color = Color.white;
        if (ColorUtility.TryParseHtmlString(colorHexString, out color))
        {
            linkButton.GetComponentInChildren<Text>().color = color;
        }
    }

    void SetVideoLooping(bool isLooping)
    {
        this.videoPlayer.isLooping = isLooping;
    }

    void SetVideoClip(string clipLocalUrl)
    {
        // A missing file leaves the player inactive, as Awake set it.
        if (!string.IsNullOrEmpty(clipLocalUrl) && File.Exists(clipLocalUrl))
        {
            videoPlayer.url = clipLocalUrl;
            videoPlayer.gameObject.SetActive(true);
        }
    }

    void RefreshSoundButton()
    {
        // Volume 0 counts as muted; OnClickSoundButton toggles between 0 and 1.
        if (videoPlayer.GetComponent<AudioSource>().volume > 0)
        {
            soundOffImage.gameObject.SetActive(false);
            soundOnImage.gameObject.SetActive(true);
            StartCoroutine(DoSoundImageColor(soundOnImage));
        }
        else
        {
            soundOffImage.gameObject.SetActive(true);
            soundOnImage.gameObject.SetActive(false);
            StartCoroutine(DoSoundImageColor(soundOffImage));
        }
    }

    /// <summary>
    /// Shows the icon fully opaque for one second, then fades it to 10% alpha over half a second.
    /// </summary>
    IEnumerator DoSoundImageColor(Image soundImage)
    {
        var endColor = soundImage.color;
        endColor.a = 1.0f;
        soundImage.color = endColor;
        yield return new WaitForSeconds(1.0f);

        endColor.a = 0.1f;
        soundImage.DOColor(endColor, 0.5f);
    }

    void ResetCloseButton()
    {
        closeTimingText.text = ((int)this.closeButtonTiming).ToString();
        closeButton.interactable = false;
        closeTimingText.gameObject.SetActive(true);
        closeMark.gameObject.SetActive(false);
    }

    void ResetVideoPlayer()
    {
        videoPlayer.Stop();
        videoPlayer.gameObject.SetActive(false);
    }

    void SetAdImage(string imageLocalUrl)
    {
        if (!string.IsNullOrEmpty(imageLocalUrl) && File.Exists(imageLocalUrl))
        {
            // LoadImage replaces the 1×1 placeholder with the image's own size, so the sprite
            // rectangle covers the whole picture.
            Texture2D texture2D = new Texture2D(1, 1);
            adImage.preserveAspect = false;
            texture2D.LoadImage(File.ReadAllBytes(imageLocalUrl));
            adImage.sprite = Sprite.Create(texture2D, new Rect(0.0f, 0.0f, texture2D.width, texture2D.height), Vector2.one * 0.5f);
            adImage.gameObject.SetActive(true);
        }
    }

    IEnumerator HideAdImage(float delay, float disappearDuration, TweenCallback onComplete = null)
    {
        yield return new WaitForSeconds(delay);
        // Tinting to Color.clear fades the image to transparent; ShowdImage tints it back to
        // white.
        adImage.DOColor(Color.clear, disappearDuration).onComplete = onComplete;
    }

    IEnumerator ShowdImage(float delay, float appearDuration, TweenCallback onComplete = null)
    {
        yield return new WaitForSeconds(delay);
        adImage.DOColor(Color.white, appearDuration).onComplete = onComplete;
    }

    void ResetAdImage()
    {
        this.adImage.sprite = null;
        this.adImage.gameObject.SetActive(false);
    }

    public void OnClickSoundButton()
    {
        AudioSource audio = videoPlayer.GetComponent<AudioSource>();
        audio.volume = audio.volume > 0 ? 0 : 1.0f;
        RefreshSoundButton();
    }

    public void OnClickOpenUrl()
    {
        isClickedUrl = true;
        this.VideoAd.OnOpenAdLink();
        // Close runs after the open event so the store opens only when the close animation ends.
        OnClickClose();
    }

    public void OnClickClose()
    {
        videoPlayer.Stop();
        // The provider saves the show record and picks the next content on this event.
        this.VideoAd.OnAdClose();
        GetComponent<Animator>().SetTrigger("Close");
        // Hidden so this button cannot raise the close event twice during the animation.
        closeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called from the show animation: starts the countdown, plays the video at 1.5 s and fades the
    /// image out at 2 s, so the video is already playing under it. Without a video the image stays.
    /// </summary>
    void OnShowAnimFinished()
    {
        this.enabled = true;
        if (videoPlayer.gameObject.activeSelf)
        {
            StartCoroutine(HideAdImage(2.0f, 0.5f));
        }
        StartCoroutine(PlayVideo(1.5f));
    }

    IEnumerator PlayVideo(float delay)
    {
        yield return new WaitForSeconds(delay);
        videoPlayer.Play();
        RefreshSoundButton();
    }

    /// <summary>
    /// Opens the link, releases the shared render texture and the cover image, unsubscribes the ad
    /// and destroys the panel; nothing may use this panel afterwards.
    /// </summary>
    void OnCloseAnimFinished()
    {
        if (isClickedUrl)
        {
            VideoAd.AdPlacement.GetAdContent().Link.Open();
        }
        // Release frees the texture's GPU memory; the cover texture and sprite are destroyed
        // because SetAdImage created them at run time.
        adVideoRenderTexture.Release();
        if (adImage.sprite != null)
        {
            Destroy(adImage.sprite.texture);
            Destroy(adImage.sprite);
        }
        // Unsubscribes from the provider before the panel object goes away.
        this.VideoAd.Destory();
        Destroy(this.gameObject);
    }

    void Update()
    {
        if (closeButtonTiming >= 1.0f)
        {
            closeTimingText.text = ((int)closeButtonTiming).ToString();
            this.closeButtonTiming -= Time.deltaTime;
        }
        else
        {
            closeButton.interactable = true;
            closeTimingText.gameObject.SetActive(false);
            closeMark.gameObject.SetActive(true);
            // Stops counting once the button is unlocked.
            this.enabled = false;
        }
    }

    /// <summary>
    /// Needs a prefab named TordaLinVideoAd under a Resources folder; Instantiate throws on a null
    /// prefab.
    /// </summary>
    internal static TordaLinVideoAdCanvas ShowAdPanel(TordaLinVideoAd videoAd)
    {
        var prefab = Resources.Load<GameObject>("TordaLinVideoAd");
        var obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        var canvas = obj.GetComponent<TordaLinVideoAdCanvas>();
        // Setting a component's name renames its GameObject.
        canvas.name = "TordaLinVideoAd";
        // The setter fills the panel straight away, before any animation event.
        canvas.VideoAd = videoAd;
        return canvas;
    }
}
