/*
 * Hooks the BTGameDelegate lifecycle. At launch it starts audio, the notification center, rating,
 * player assets and social sign-in. A first launch toggles music and sound after half a second.
 * When the main scene starts, a rate prompt may appear, and background music is muted while
 * interstitial ads show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameAppDelegate: BTGameDelegate
{
    [SerializeField]
    int tryShowRateAlertAtLaunchTime = 4;

    protected override void OnGameWillLaunch()
    {
        Debug.Log(string.Format("Screen:{0}x{1}", Screen.width, Screen.height));
        AudioManager.Init();
        UNotificationCenter.Init();
        // Must follow UNotificationCenter.Init, or the call logs an error and returns null.
        UNotificationCenter.AddUMessageReceiver<IOSStoreKitUMessageReceiver>();
        RateShareHelper.Init(GameAppConfig.iOSAppId);
        PlayerAssetsCenter.Init();
        SocialPlatformCenter.Init();
        SocialPlatformGamePlayExtension.ActivateGoogleGamePlay(SocialPlatformCenter.Instance);
        SocialPlatformCenter.SignIn();
    }
    protected override void OnGameDidLaunched()
    {
        
    }

    protected override void OnFirstLaunch()
    {
        this.DelayInvoke(0.5f, delegate 
        {
            AudioManager.ToggleMusic();
            AudioManager.ToogleSound();
        });
        AnalyticsHelper.LogEvent("FirstLaunch");
    }

    protected override void OnMainGameSceneStarted()
    {
        // With the default 4, the prompt is tried on launches 4, 8, 12 and so on.
        if (GameInfo.LaunchTimes % tryShowRateAlertAtLaunchTime == 0)
        {
            RateShareHelper.TryShowRateAlert(GameAppConfig.RateAlertMessage);
        }

        AdManager.Instance.GetInsertTypeAdHub().onInsertTypeAdShown += delegate (InsertTypeAdHub sender, object adSender)
        {
            AudioManager.MuteBGM();
        };

        AdManager.Instance.GetInsertTypeAdHub().onInsertTypeAdClosed += delegate (InsertTypeAdHub sender, object adSender)
        {
            AudioManager.UnmuteBGM();
        };
    }

}
