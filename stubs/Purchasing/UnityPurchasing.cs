// Stand-in for Unity IAP billing: every purchase is declined (unpaid); only a test's own call completes one.
using System;

namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}

	public interface IStoreController
	{
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider { }

	public static class UnityPurchasing
	{
		static IStoreListener listener;
		/// <summary>The product asked for and not answered yet.</summary>
		static string pending;

		/// <summary>Initialisation succeeds at once.</summary>
		public static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder)
		{
			Debug.Log("IAP stand-in: initialized");
			listener = storeListener;
			var controller = new StoreController();
			storeListener.OnInitialized(controller, controller);
		}

		/// <summary>
		/// Test hook, called by tests only: the listener is told the product was bought, and a pending
		/// purchase of it is no longer declined.
		/// </summary>
		public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
		{
			Debug.Log("IAP stand-in: test completes purchase of " + productId);
			if (pending == productId)
			{
				pending = null;
			}
			return listener.ProcessPurchase(new PurchaseEventArgs(new Product(productId, "test-receipt:" + productId)));
		}

		/// <summary>The store answers on the next frame, and answers unpaid.</summary>
		class StoreController : IStoreController, IExtensionProvider
		{
			public void InitiatePurchase(string productId)
			{
				Debug.Log("IAP stand-in: purchase of " + productId + " asked");
				pending = productId;
				StoreAnswer.NextFrame(Decline);
			}

			static void Decline()
			{
				if (pending == null)
				{
					return;
				}
				var productId = pending;
				pending = null;
				Debug.Log("IAP stand-in: purchase of " + productId + " declined (no billing)");
				listener.OnPurchaseFailed(new Product(productId, null), PurchaseFailureReason.PaymentDeclined);
			}
		}
	}

	/// <summary>Hidden object that runs an action in its first Update, then goes away.</summary>
	internal class StoreAnswer : MonoBehaviour
	{
		Action action;

		public static void NextFrame(Action action)
		{
			var go = new GameObject("IAP stand-in");
			DontDestroyOnLoad(go);
			go.AddComponent<StoreAnswer>().action = action;
		}

		void Update()
		{
			Destroy(gameObject);
			action();
		}
	}
}
