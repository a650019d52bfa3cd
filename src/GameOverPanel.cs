/*
 * Runs the end-of-round screen. ShowPanel hides the HUD, fills in the round score and the best
 * score, sets the rate and share reward marks, and tries an ad 0.2 s later. Rate and share each
 * add rateShareRewardStars to the stored money, once per visible mark. Replay reloads the current
 * scene, first saving a screenshot as the default share image when there is a new record or no
 * such image yet.
 */
using DG.Tweening;
using GoogleMobileAds.Api;
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    public Button rankButton;
    public Button replayButton;
    public Button shareButton;
    public Button rateButton;
    public GameObject newRecordLabel;
    public Text scoreText;
    public Text topScoreText;
    public GameObject moneyLabel;
    public GameObject shareRewardMark;
    public GameObject rateRewardMark;
    public bool enabledReward;
    public int rateShareRewardStars = 100;

    /// <summary>
    /// Kept in player settings so it survives the scene reload; a successful share clears it and
    /// the next new record sets it again.
    /// </summary>
    public bool IsNewRecordRewardAvailable
    {
        get
        {
            return PlayerSettingRW.GetPlayerBoolValue("IsNewRecordRewardAvailable", false);
        }

        set
        {
            PlayerSettingRW.SetPlayerValue("IsNewRecordRewardAvailable", value);
        }
    }

    /// <summary>
    /// Static, so the time of the last presented ad carries over scene reloads within one run.
    /// </summary>
    private static DateTime adTime = DateTime.Now;
    private void TryShowAd()
    {
        bool isShow = false;
        bool isOfferVideoAd = false;

        // 首次启动
        if (GameInfo.LaunchTimes == 1)
        {
            // On the first launch the video offer applies when the try count is a multiple of 5,
            // e.g. 0, 5 or 10.
            isOfferVideoAd = AdManager.Instance.GetTryShowInsertAdTimes() % 5 == 0;
            isShow = AdManager.Instance.ShowNormalInsertAd(10, 5);
        }
        else
        {
            // Later launches choose between two argument pairs by whether more than five minutes
            // have passed since the last presented ad; the video offer then applies on even try
            // counts.
            if (DateTime.Now - adTime > TimeSpan.FromMinutes(5))
            {
                isOfferVideoAd = AdManager.Instance.GetTryShowInsertAdTimes() % 2 == 0;
                isShow = AdManager.Instance.ShowNormalInsertAd(4, 2);
            }
            else
            {
                isOfferVideoAd = AdManager.Instance.GetTryShowInsertAdTimes() % 2 == 0;
                isShow = AdManager.Instance.ShowNormalInsertAd(8, 4);
            }
        }

        // Short-circuiting means a video is requested only when no interstitial was shown and the
        // offer applies; either one disables the panel and restarts the ad clock.
        if (isShow ||
            (isOfferVideoAd && TordaLin.Instance.ShowVideoAd("GameOver").IsAdPresented))
        {
            this.enabled = false;
            adTime = DateTime.Now;
        }
    }

    public void ShowPanel(bool newRecord)
    {
        if (newRecord)
        {
            IsNewRecordRewardAvailable = enabledReward;
        }
        rateRewardMark.SetActive(!RateShareHelper.Rated && enabledReward);
        shareRewardMark.SetActive(IsNewRecordRewardAvailable);
        var mainctrl = MainGameController.Instance;
        mainctrl.gameHUD.gameObject.SetActive(false);
        scoreText.text = mainctrl.gameHUD.Score.ToString();
        topScoreText.text = PlayerWarehouse.BestScoreRecord.ToString();
        newRecordLabel.gameObject.SetActive(newRecord);
        this.gameObject.SetActive(true);
        this.DelayInvoke(0.2f, () =>
        {
            TryShowAd();
        });
    }

    public void OnClickRank()
    {
        Social.Active.ShowLeaderboardUI();
    }

    public void OnClickShare()
    {
        // The mark acts as a one-shot flag: hiding it here means a second share tap subscribes
        // nothing, and OnShareCompleted unsubscribes itself.
        if (shareRewardMark.activeSelf)
        {
            shareRewardMark.SetActive(false);
            RateShareHelper.onShareCompleted += OnShareCompleted;
        }
        RateShareHelper.ShareScreenshot(GameAppConfig.GetShareScoreText(PlayerWarehouse.BestScoreRecord));
    }

    public void OnClickReplay()
    {
        // In this branch the buttons are hidden, a screenshot is captured by coroutine and stored
        // as the default share texture, and the scene reloads 1 s after that.
        if (newRecordLabel.activeSelf || !RateShareHelper.IsDefaultShareImageExists)
        {
            rateButton.gameObject.SetActive(false);
            replayButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);
            Action<Texture2D> callback = (tex) =>
            {
                RateShareHelper.SetDefaultShareTexture(tex);
                this.DelayInvoke(1f, () =>
                {
                    ReloadScene();
                });
            };
            StartCoroutine(ImageUtil.CreateScreenshotTexture2D(callback));
        }
        else
        {
            ReloadScene();
        }
    }

    private void ReloadScene()
    {
        AudioManager.StopBGM();
        SceneManager.LoadScene(this.gameObject.scene.name);
    }

    public void OnClickRate()
    {
        // The reward is granted 2 s after the first tap whether or not a rating happens; the
        // hidden mark blocks repeats until ShowPanel runs again.
        if (rateRewardMark.activeSelf)
        {
            rateRewardMark.SetActive(false);
            this.DelayInvoke(2f, () =>
            {
                ShowGotStarRewards("RateUsRewards".GetLocalizedString(), rateShareRewardStars);
            });
        }
        RateShareHelper.OpenRatePage();
    }

    /// <summary>
    /// The event is static, so it must be unsubscribed here, or a destroyed panel would still be
    /// called after a scene reload.
    /// </summary>
    private void OnDestroy()
    {
        RateShareHelper.onShareCompleted -= OnShareCompleted;
    }

    private void OnShareCompleted(bool suc, object args)
    {
        RateShareHelper.onShareCompleted -= OnShareCompleted;
        if (suc)
        {
            ShowGotStarRewards("ShareAppRewards".GetLocalizedString(), rateShareRewardStars);
            IsNewRecordRewardAvailable = false;
        }
    }

    private void ShowGotStarRewards(string title, int stars)
    {
        // Adds the stars straight to the stored balance, then pulses the money label to 1.5x and
        // back, 0.3 s each way, with its sound at the peak.
        PlayerWarehouse.PlayerMoney += stars;
        moneyLabel.transform.DOScale(Vector3.one * 1.5f, 0.3f).onComplete = () =>
        {
            AudioManager.PlayEffect(moneyLabel.GetComponent<AudioSource>());
            moneyLabel.transform.DOScale(Vector3.one, 0.3f);
        };
    }
}
