/*
 * Static App Store helpers and a relay for product view events. ShowAppReview,
 * ShowAppProductViewController and PreloadAppProduct only log a message, and CanOpenAppUrlScheme
 * always returns false. ShowAppProduct opens the app's store page from its id.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using static UnityMessageReceiver;
public class IOSStoreKit {
	public enum ProductViewControllerEvent{
		LoadFailed,
		LoadSuccess,
		Presented,
		Dismissed,
		Unsupport}
	;

	public delegate void OnProductViewControllerEvent(ProductViewControllerEvent e, string appId);
	public static event OnProductViewControllerEvent onProductViewControllerEvent;

	public static void ShowAppReview() {
		Debug.Log ("IOSStoreKit:Dummy ShowAppReview");
	}
    /// <summary>
    /// Forwards an event from IOSStoreKitUMessageReceiver, with the message's appId, to
    /// onProductViewControllerEvent; it does nothing when there are no subscribers.
    /// </summary>
    internal static void PostEvent(ProductViewControllerEvent e, IOSStoreKitUMessageReceiver.IOSStoreKitUMessage m) {
   		if (onProductViewControllerEvent != null) {
    		onProductViewControllerEvent(e, m.appId);
   		}
  	}
	public static void ShowAppProduct(string appId) {
		Application.OpenURL ("https://itunes.apple.com/app/id" + appId);
	}
	public static void ShowAppProductViewController(string appId,bool withPreload = false) {
		Debug.Log ("IOSStoreKit:Dummy Show AppProduct View Controller");
	}
	public static void PreloadAppProduct(string appId) {
		Debug.Log ("IOSStoreKit:Dummy PreloadAppProduct");
	}

	/// <summary>
	/// 检查URL scheme是否可用
	/// Check URl Scheme is usable or Not
	/// </summary>
	/// <returns><c>true</c>, 可用/usable, <c>false</c>不可用/unusable.</returns>
	/// <param name="urlScheme">URL schema</param>
	public static bool CanOpenAppUrlScheme(string urlScheme) {
		Debug.Log ("IOSStoreKit:Dummy CanOpenAppUrlScheme->False");
		return false;
	}

	/// <summary>
	/// Can Open A Url Scheme In An Other App.
	/// </summary>
	/// <param name="urlScheme">URL schema</param>
	public static void OpenAppWithURLScheme(string urlScheme) {
		if (Regex.IsMatch (urlScheme, "^[\\w]+://")) {
			Application.OpenURL (urlScheme);
		} else {
			Application.OpenURL (urlScheme + "://");
		}
	}
}
