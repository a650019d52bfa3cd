/*
 * Shows the startup video ad only when enabled, the show mark is zero and the placement is loaded;
 * otherwise it returns false and videoAd is null.
 */
using UnityEngine;

public partial class TordaLinScript : MonoBehaviour
{
	public bool ShowStartupVideoAd(out TordaLinVideoAd videoAd)
	{
		videoAd = null;
		if (tryShowStartupVideoAdIfLoaded && startupVideoAdShowMark == 0
			&& TordaLin.Instance.VideoAdsProvider.IsAdLoaded(startupVideoAdPlacement))
		{
			startupVideoAdShowMark++;
			return ShowTordaLinVideoAd(startupVideoAdPlacement, out videoAd);
		}
		return false;
	}
}
