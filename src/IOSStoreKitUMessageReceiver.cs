/*
 * Each handler receives a JSON string and parses it with JsonUtility into an IOSStoreKitUMessage
 * carrying appId. It then passes the message to IOSStoreKit.PostEvent with the matching event:
 * load failed or succeeded, presented, dismissed or unsupported.
 */
using System;
using UnityEngine;
using static UnityMessageReceiver;
using Object = System.Object;
using Type = System.Type;

public class IOSStoreKitUMessageReceiver : MonoBehaviour {
	public class IOSStoreKitUMessage : MessageBase {
		/// <summary>
		/// Filled from the JSON field of the same name; stays null when the JSON lacks it.
		/// </summary>
		public string appId;
	}

	void OnLoadAppProductFailed(string json) {
		IOSStoreKitUMessage m = JsonUtility.FromJson<IOSStoreKitUMessage> (json);
        IOSStoreKit.PostEvent(IOSStoreKit.ProductViewControllerEvent.LoadFailed, m);
	}
	/// <summary>
	/// 成功加载应用信息的回调
	/// </summary>
	void OnLoadAppProductSuccess(string json) {
		IOSStoreKitUMessage m = JsonUtility.FromJson<IOSStoreKitUMessage> (json);
		IOSStoreKit.PostEvent(IOSStoreKit.ProductViewControllerEvent.LoadSuccess, m);
	}
	/// <summary>
	/// 成功弹窗
	/// </summary>
	void OnShowAppProductVCSuccess(string json) {
		IOSStoreKitUMessage m = JsonUtility.FromJson<IOSStoreKitUMessage> (json);
        IOSStoreKit.PostEvent(IOSStoreKit.ProductViewControllerEvent.Presented, m);
	}
	/// <summary>
	/// 弹出窗口关闭
	/// </summary>
	void OnAppProductVCDismissed(string json) {
		IOSStoreKitUMessage m = JsonUtility.FromJson<IOSStoreKitUMessage> (json);
        IOSStoreKit.PostEvent(IOSStoreKit.ProductViewControllerEvent.Dismissed, m);
	}
	void OnAppProductVCUnsupported(string json) {
		IOSStoreKitUMessage m = JsonUtility.FromJson<IOSStoreKitUMessage> (json);
        IOSStoreKit.PostEvent(IOSStoreKit.ProductViewControllerEvent.Unsupport, m);
	}
}
