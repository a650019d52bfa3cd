/*
 * Hides the no-ads purchase buttons and closes the banner at Start when AdManager already reports
 * the no-ads version. It does the same after a completed purchase whose product id equals
 * IAPIdNoAds, which also sets that flag.
 */
using UnityEngine;

using UnityEngine.Purchasing;
public class InAppPurchaseNoAds : IAPListener {
	[SerializeField]
	GameObject[] NOAdsIAPButtons;
	[SerializeField]
	string IAPIdNoAds;
	public InAppPurchaseNoAds() {
		dontDestroyOnLoad = false;
	}
	void SetNoAdsIAPButtonActive(bool ac) {
		foreach (var btn in NOAdsIAPButtons) {
			if (btn != null) {
				btn.SetActive (ac);
			}
		}
	}
	void Start() {
		if (AdManager.IsNoAdVersion) {
			SetNoAdsIAPButtonActive (false);
			AdManager.Instance.CloseAdmobBanner ();
		}
		onPurchaseComplete.AddListener (OnIAPPurchaseCompleted);
		onPurchaseFailed.AddListener (OnIAPPurchaseFailed);
	}
	void OnIAPPurchaseCompleted(Product product) {
		if (product.definition.id == IAPIdNoAds) {
			AdManager.IsNoAdVersion = true;
			// The buttons are hidden half a second later, through a coroutine on this behaviour.
			this.DelayInvoke (0.5f, () => {
				this.SetNoAdsIAPButtonActive(false);
			});
			AdManager.Instance.CloseAdmobBanner ();
		}
	}
	void OnIAPPurchaseFailed(Product product,PurchaseFailureReason reason) {
		Debug.Log ("IAP Purchase Fail:" + reason);
	}
}
