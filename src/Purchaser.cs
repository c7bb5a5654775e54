/*
 * Connects the game to Unity IAP. Start publishes the serialized indicator to a static field and
 * starts initialization once, because the controller and extension provider are static and shared
 * by every instance. The buy methods map game choices to product ids, show the purchase panel and
 * hand off to the store. The store answers asynchronously through OnInitialized, ProcessPurchase
 * or OnPurchaseFailed, which grant rewards through option and hide or swap the indicator panels.
 * OnInitialized replays receipts the store already holds into option.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener {
    [SerializeField]
    PurchaseIndicatorScreen dimScreenIndicator;
    /// <summary>
    /// Static so store callbacks reach the indicator set by the most recent Start. The helpers
    /// below dereference it, so Start must run before any purchase or callback.
    /// </summary>
    static PurchaseIndicatorScreen staticDimScreenIndicator;

    void Start() {
        staticDimScreenIndicator = dimScreenIndicator;
        this.initialize();
    }

    /// <summary>
    /// Skips setup when a controller already exists, which makes the restore callback's call a
    /// no-op after a successful initialization.
    /// </summary>
    private void initialize() {
        if (m_StoreController == null) {
            InitializePurchasing();
        }
    }


	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these identifiers in purchasing methods like InitiatePurchase
    public static string kProductIDConsumable_0 = "com.jallatix.gladiatorrising.donation_0"; 
    /// <summary>
    /// Consumable ids 0 to 2 line up with the indexes BuyConsumable accepts and with the donation
    /// index passed to option.
    /// </summary>
    public static string kProductIDConsumable_1 = "com.jallatix.gladiatorrising.donation_1"; 
    public static string kProductIDConsumable_2 = "com.jallatix.gladiatorrising.donation_2"; 
    public static string kProductIDNonConsumable    = "com.jallatix.gladiatorrising.removeads0";  


    /// <summary>
    /// This is only a general handle; InitializePurchasing binds the store-specific names below to
    /// it.
    /// </summary>
    public static string kProductIDSubscription     = "subscription";   

    // Apple App Store-specific product identifier for the subscription product.
	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    /// <summary>
    /// Receives every grant: ads removal, donation index and receipt id. It must be assigned in the
    /// scene, because the callbacks call it without a check.
    /// </summary>
    public Option option;


	public void InitializePurchasing() 
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.
		builder.AddProduct (kProductIDConsumable_0, ProductType.Consumable);
        builder.AddProduct (kProductIDConsumable_1, ProductType.Consumable);
        builder.AddProduct (kProductIDConsumable_2, ProductType.Consumable);
		// Continue adding the non-consumable product.
		builder.AddProduct (kProductIDNonConsumable, ProductType.NonConsumable);
		// And finish adding the subscription product. Notice this uses store-specific IDs, illustrating
		// if the Product ID was configured differently between Apple and Google stores. Also note that
		// one uses the general kProductIDSubscription handle inside the game - the store-specific IDs 
		// must only be referenced here. 
		builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
			{ kProductNameAppleSubscription, AppleAppStore.Name },
			{ kProductNameGooglePlaySubscription, GooglePlay.Name },
		});

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder);
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	/// <summary>
	/// Ids outside 0 to 2 fall through silently: no purchase starts and the indicator is left
	/// untouched.
	/// </summary>
	public void BuyConsumable(int id)
	{
		switch (id) {
		case 0:
			BuyProductID (kProductIDConsumable_0);
			break;
		case 1:
			BuyProductID (kProductIDConsumable_1);
			break;
		case 2:
			BuyProductID (kProductIDConsumable_2);
			break;
		default:
			break;
		}
	}


	public void BuyNonConsumable()
	{
		BuyProductID (kProductIDNonConsumable);
	}


	/// <summary>
	/// ProcessPurchase only logs this product and grants nothing for it.
	/// </summary>
	public void BuySubscription()
	{
		BuyProductID(kProductIDSubscription);
	}


	/// <summary>
	/// Only a found, purchasable product shows the panel and starts a purchase. Every other path
	/// falls through to hideDimScreen, so a purchase that never started does not leave the panel
	/// showing.
	/// </summary>
	void BuyProductID(string productId)
	{
        if (IsInitialized()) {
            Product product = m_StoreController.products.WithID(productId);
            // WithID returns null for an id the controller was not configured with, so the null
            // check covers ids missing from the builder.
            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asynchronously: '{0}'", product.definition.id));
                // The panel is shown before InitiatePurchase because the store's answer,
                // ProcessPurchase or OnPurchaseFailed, is what hides it again.
                showPurchaseScreen();
                // The purchase is granted in ProcessPurchase once the store confirms it.
                m_StoreController.InitiatePurchase(product);
                return;
            }
            Debug.Log(string.Format("BuyProductID: FAIL. Product not found or not available for purchase: '{0}'", productId));
        } else {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
        hideDimScreen();
    }


	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		Debug.Log ("RESTORE PURCHASES");
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer) {
			// ... begin restoring purchases
			Debug.Log ("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases
				// are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // Calls initialize after the restore response, which only starts setup when no
                // controller is stored yet.
                initialize();
			});
		} else {
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

        // Each product is looked up on every initialization so that receipts the store already
        // holds are replayed into option.
        Product productNonConsumable = controller.products.WithID(kProductIDNonConsumable);     // remove ads
        Product productConsumable0 = controller.products.WithID(kProductIDConsumable_0);  
        Product productConsumable1 = controller.products.WithID(kProductIDConsumable_1);  
        Product productConsumable2 = controller.products.WithID(kProductIDConsumable_2);
        
        // Each product with a receipt removes ads, calls checkForDonation with a fixed index and
        // passes its transaction id. Several products can match in one run, each calling
        // updateReceipt in turn.
        if (productNonConsumable != null && productNonConsumable.hasReceipt)
        {
            Debug.Log("You already bought:" + productNonConsumable.definition);
            option.removeAds();
            option.checkForDonation(0);
            option.updateReceipt(productNonConsumable.transactionID);
        }

        if (productConsumable0 != null && productConsumable0.hasReceipt) {
			Debug.Log ("You already bought:" + productConsumable0.definition + " receipt" + productConsumable0.definition);
            option.removeAds();
            option.checkForDonation(0);
            option.updateReceipt(productConsumable0.transactionID);
		}  
        if (productConsumable1 != null && productConsumable1.hasReceipt) {
			Debug.Log ("You already bought:" + productConsumable1.definition + " receipt" + productConsumable1.definition);
            option.removeAds();
            option.checkForDonation(1);
            option.updateReceipt(productConsumable1.transactionID);
		}  
        if (productConsumable2 != null && productConsumable2.hasReceipt) {
			Debug.Log ("You already bought:" + productConsumable2.definition + " receipt" + productConsumable2.definition);
            option.removeAds();
            option.checkForDonation(2);
            option.updateReceipt(productConsumable2.transactionID);
		}
        // Called once after all receipt checks, whether or not any product matched.
        option.setUpDebugText();

    }


    public void OnInitializeFailed(InitializationFailureReason error) {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


	/// <summary>
	/// Ids are compared ordinally. Consumables both remove ads and add the donation of their index,
	/// the non-consumable only removes ads, and the subscription and unknown ids are only logged.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_0, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            option.removeAds();
            option.purchaseDonation(0);
		} else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_1, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            option.removeAds();
            option.purchaseDonation(1);
		} else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_2, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            option.removeAds();
            option.purchaseDonation(2);
		// Or ... a non-consumable product has been purchased by this user.
		} else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            option.removeAds();
        // Or ... a subscription product has been purchased by this user.
		} else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		// Or ... an unknown product has been purchased by this user.
		} else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
        // The indicator is hidden for every outcome, recognised or not.
        hideDimScreen();
		// Complete tells Unity IAP the transaction is finished and need not be delivered again,
		// even for an unrecognised id.
		return PurchaseProcessingResult.Complete;
	}


	/// <summary>
	/// The hide trigger runs first, then showErrorScreen also deactivates the purchase panel if it
	/// is still active before showing the error panel.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        hideDimScreen();
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        showErrorScreen();
	}

    /// <summary>
    /// All three helpers go through the static indicator, so they need Start to have run on some
    /// Purchaser.
    /// </summary>
    void showPurchaseScreen() {
        Debug.Log("SHOW DIM SCREEN");
        staticDimScreenIndicator.check();
        staticDimScreenIndicator.showPurchaseScreen();
    }

    void hideDimScreen() {
        Debug.Log("HIDE DIM SCREEN");
        staticDimScreenIndicator.check();
        staticDimScreenIndicator.hidePurchaseScreen();
	}


    /// <summary>
    /// Calls GameStatus.playError before showing the error panel.
    /// </summary>
    void showErrorScreen() {
        GameStatus.playError();
        staticDimScreenIndicator.showErrorScreen();
    }


}
