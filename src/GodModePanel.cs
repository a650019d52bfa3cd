/*
 * Debug actions: closing the panel, unlocking skins, granting 100 money and testing screenshot
 * sharing with the default share text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GodModePanel : MonoBehaviour
{
    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlocks every active skin item under both the ball and stage lists; GetComponentsInChildren
    /// skips inactive ones.
    /// </summary>
    public void UnlockAllSkins()
    {
        var skins = MainGameController.Instance.skinPanel.ballsContent.GetComponentsInChildren<GameSkinItemBase>();
        foreach (var skin in skins)
        {
            skin.SkinLockState = GameSkinItemBase.LockState.Unlocked;
        }
        skins = MainGameController.Instance.skinPanel.stagesContent.GetComponentsInChildren<GameSkinItemBase>();
        foreach (var skin in skins)
        {
            skin.SkinLockState = GameSkinItemBase.LockState.Unlocked;
        }
    }

    public void AddMoney100()
    {
        // Writes straight to the stored balance and bypasses GameHUD, so the round's money display
        // does not change.
        PlayerWarehouse.PlayerMoney += 100;
    }

    public void TestShareScreenshot()
    {
        RateShareHelper.ShareScreenshot(GameAppConfig.shareText);
    }
}
