// Stand-in for Unity IAP's codeless parts (UnityEngine.Purchasing): the store always answers unpaid; nothing here completes a purchase.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// A click reports PaymentDeclined at once, first to every enabled IAPListener and then to the
	/// button's own event. No purchase reaches a store, so onPurchaseComplete fires only when code
	/// invokes it directly.
	/// </summary>
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public class ProductDefinition
	{
		public string id { get; private set; }

		public ProductDefinition(string id)
		{
			this.id = id;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }

		public Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	internal static class StoreStandIn
	{
		internal static List<IAPListener> listeners = new List<IAPListener>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () => listeners.Clear();
		}

		internal static void Purchase(IAPButton button)
		{
			var product = new Product(new ProductDefinition(button.productId));
			var reason = PurchaseFailureReason.PaymentDeclined;
			Debug.Log("[iap] purchase " + button.productId + ": " + reason);
			foreach (var listener in listeners.ToArray())
			{
				listener.OnPurchaseFailed(product, reason);
			}
			button.onPurchaseFailed.Invoke(product, reason);
		}
	}

	public class IAPListener : MonoBehaviour
	{
		[Serializable]
		public class OnPurchaseCompletedEvent : UnityEvent<Product>
		{
		}

		[Serializable]
		public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
		{
		}

		public bool dontDestroyOnLoad = true;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

		void OnEnable()
		{
			if (dontDestroyOnLoad)
			{
				DontDestroyOnLoad(gameObject);
			}
			StoreStandIn.listeners.Add(this);
		}

		void OnDisable()
		{
			StoreStandIn.listeners.Remove(this);
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			onPurchaseFailed.Invoke(product, reason);
		}
	}

	public class IAPButton : MonoBehaviour
	{
		[Serializable]
		public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
		{
		}

		public string productId;
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

		void Start()
		{
			GetComponent<Button>().onClick.AddListener(() => StoreStandIn.Purchase(this));
		}
	}
}
