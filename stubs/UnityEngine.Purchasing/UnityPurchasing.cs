// Stand-in for Unity IAP (not the real library): an unpaid store. Initializing answers at once with the
// builder's products; a purchase is declined unless a test approves purchases; restoring restores nothing.
using System;

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason { NoProductsAvailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum PurchaseProcessingResult { Complete }

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}

	public static class UnityPurchasing
	{
		// Only a test sets this: then purchases are approved and answered through ProcessPurchase.
		internal static bool approvePurchases;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, new ProductCollection(builder.products));
			if (store.products.Count == 0)
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else
				listener.OnInitialized(store, store);
		}

		internal static void Reset() { approvePurchases = false; }

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;

			internal Store(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product)
			{
				if (approvePurchases)
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				else
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T ? (T)(object)this : default(T);
			}

			/// <summary>
			/// The callback always gets true, though no product goes through ProcessPurchase; Unity
			/// IAP instead replays each restored purchase through the listener's ProcessPurchase.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback)
			{
				if (callback != null)
					callback(true);
			}
		}
	}
}
