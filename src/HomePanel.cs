/*
 * Runs the start screen. Start refreshes the skin badge, hides the HUD and prepares game sprites,
 * then either starts a game 0.5 s later when autoStart was set or tries a startup video 0.2 s
 * later. StartGame acts only while GameController is in PrepareThings; it counts the round,
 * destroys the panel and calls Play. The static fields outlive scene reloads, so autoStart is a
 * one-shot request for the next load.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomePanel : MonoBehaviour
{
    public static bool autoStart = false;
    public static int startedGames = 0;

    public GameObject tipsPanelPrefab;
    public GameObject startButton;
    public GameObject topButtons;
    public GameObject bottomButtons;
    public GameObject ballzButton;
    [SerializeField] private Button godmodeButton;
    [SerializeField] private GodModePanel godModePanel;
    [SerializeField] private bool openBallz = true;

    /// <summary>
    /// Stored in player settings; setting it also shows the Badge child under ballzButton with the
    /// number when it is positive, and hides it at zero or below.
    /// </summary>
    public int BallzBadgeNumber
    {
        get
        {
            return PlayerSettingRW.GetPlayerIntValue("HomeBallzBadge", 0);
        }
        set
        {
            PlayerSettingRW.SetPlayerValue("HomeBallzBadge", value);

            var badge = ballzButton.transform.Find("Badge");
            if (value > 0)
            {
                badge.gameObject.SetActive(true);
                badge.Find("Text").GetComponent<Text>().text = value.ToString();
            }
            else
            {
                badge.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The debug button and panel are destroyed on every load.
    /// </summary>
    private void Awake()
    {
        godmodeButton.gameObject.SetActive(false);
        Destroy(godModePanel.gameObject);
        Destroy(godmodeButton.gameObject);
    }

    private void Start()
    {
        UpdateSkinBadge();
        startButton.SetActive(!autoStart);
        topButtons.SetActive(!autoStart);
        bottomButtons.SetActive(!autoStart);

        var mainctrl = MainGameController.Instance;
        mainctrl.gameHUD.gameObject.SetActive(false);
        mainctrl.PrepareGameSprites();

        if (autoStart)
        {
            this.DelayInvoke(0.5f, StartGame);
        }
        else
        {
            this.DelayInvoke(0.2f, TryShowOpeningAd);
        }

        autoStart = false;
    }

    private void TryShowOpeningAd()
    {
        TordaLinVideoAd adVideo;
        // When a startup video is shown, the banner is closed and OnTordaLinEvent restores it once
        // the ad closes; otherwise the banner appears only after the first launch.
        if (AdManager.Instance.GetTordaLin().ShowStartupVideoAd(out adVideo))
        {
            AdManager.Instance.CloseAdmobBanner();
            adVideo.OnTordaLinEvent += OnTordaLinEvent;
        }
        else if (GameInfo.LaunchTimes > 1)
        {
            AdManager.Instance.ShowAdmobBanner(AdPosition.Bottom);
        }
    }

    private void OnTordaLinEvent(object sender, TordaLinEventArgs args)
    {
        if (args.AdsEventType == TordaLinEventArgs.EventType.OnCloseAd)
        {
            (sender as TordaLinVideoAd).OnTordaLinEvent -= OnTordaLinEvent;
            AdManager.Instance.ShowAdmobBanner(AdPosition.Bottom);
        }
    }

    private void UpdateSkinBadge()
    {
        var mainctrl = MainGameController.Instance;
        var badgeBalls = SkinValueTaskFinishedChecker.GetValueTaskFinishedSkins(mainctrl.skinPanel.BallSkins);
        var badgeStages = SkinValueTaskFinishedChecker.GetValueTaskFinishedSkins(mainctrl.skinPanel.StageSkins);
        // Counts the ball and stage skins whose value task is finished, e.g. 2 balls and 1 stage
        // give 3.
        BallzBadgeNumber = badgeBalls.Length + badgeStages.Length;
        if (openBallz && (GameInfo.LaunchTimes > 1 || PlayerWarehouse.TotalGamePlayRounds > 0))
        {
            ballzButton.SetActive(true);
            // On the first launch after exactly one round, a badge of 1 is set even when no tasks
            // are finished.
            if (BallzBadgeNumber <= 0 && GameInfo.LaunchTimes == 1 && PlayerWarehouse.TotalGamePlayRounds == 1)
            {
                BallzBadgeNumber = 1;
            }
        }
        else
        {
            ballzButton.SetActive(false);
        }
    }

    public void OnClickSkinPanel()
    {
        MainGameController.Instance.skinPanel.ShowPanel(() =>
        {
            UpdateSkinBadge();
            if (GameInfo.LaunchTimes > 1)
            {
                AdManager.Instance.ShowAdmobBanner(AdPosition.Bottom);
            }
        });
        // The banner closes while the skin panel is open; the close callback refreshes the badge
        // and restores the banner after the first launch.
        AdManager.Instance.CloseAdmobBanner();
    }

    public void StartGame()
    {
        if (GameController.Instance.State == GameController.GameState.PrepareThings)
        {
            HomePanel.startedGames++;
            this.enabled = false;
            // Destroy takes effect at the end of the frame, so the lines below still run.
            Destroy(this.gameObject);
            PlayerWarehouse.TotalGamePlayRounds++;
            if (startedGames == 1 && GameInfo.LaunchTimes == 1)
            {
                MainGameController.Instance.Play();
            }
            else
            {
                MainGameController.Instance.Play();
            }
        }
    }
}
