// Stand-in for the app store's billing service (UnityEngine.Purchasing): it answers unpaid unless a test sets paymentsAccepted.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public class IDs : Dictionary<string, string> { }

	public class StandardPurchasingModule { public static StandardPurchasingModule Instance() => new StandardPurchasingModule(); }

	public class ConfigurationBuilder {
		internal List<string> ids = new List<string>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) => AddProduct(id, type);
	}

	public class ProductDefinition {
		public string id, storeSpecificId;
		public override string ToString() => id;
	}

	public class Product {
		public ProductDefinition definition;
		public bool availableToPurchase = true, hasReceipt;
		public string transactionID;
	}

	public class ProductCollection {
		internal Dictionary<string, Product> all = new Dictionary<string, Product>();
		public Product WithID(string id) => all.TryGetValue(id, out var p) ? p : null;
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; }
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }
	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public static class UnityPurchasing {
		public static bool paymentsAccepted;
		static ProductCollection products = new ProductCollection();
		static int transactions;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			foreach (var id in builder.ids)
				if (!products.all.ContainsKey(id)) products.all[id] = new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } };
			var store = new Store { listener = listener };
			// Initialization succeeds within this call, whereas Unity reports it later from the
			// store.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions {
			public IStoreListener listener;
			public ProductCollection products => UnityPurchasing.products;
			public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
			/// <summary>
			/// Restoring always reports success and replays no purchase.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback) => callback(true);
			public void InitiatePurchase(Product product) {
				// Purchases fail as declined unless paymentsAccepted is set. Otherwise each one
				// succeeds at once with a numbered transaction ID, and the listener's result is
				// ignored.
				if (!paymentsAccepted) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				product.hasReceipt = true;
				product.transactionID = "transaction" + ++transactions;
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
