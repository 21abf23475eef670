using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

/*
 * This is a little bit of a monster script, but here is what it does:
 *
 * - Creates a singleton so the store manager hangs around from scene to scene.
 *
 * - It inititalizes the application to be able to perform the underlying store functions.
 *
 * - Then presents many methods as hooks to call in associated GUI elements.
 */


public class IAPManager : MonoBehaviour, IStoreListener
{
    // Besides the Singleton, the only thing you probably want to tweak is the shopItems class in the Inspector.

    //MY ADDITION
    public ButtonTouchHandler touchHandler;
    internal Refreshable refreshDelegate;

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    [SerializeField]
    public ShopItemClass[] shopItems;

    private bool _gotHereThroughRestore = false;

	private static IAPManager _instance;

	/// <summary>
	/// Lazily loads the "Store Manager" prefab from Resources and keeps the clone across scene
	/// loads; the returned instance is the clone's component, not this object.
	/// </summary>
	internal static IAPManager Instance
	{
		get {
			if (_instance == null) {
				GameObject StoreManager = (Resources.Load ("Store Manager") as GameObject);

				GameObject go = Instantiate(StoreManager);

				_instance = go.GetComponent<IAPManager>();
				DontDestroyOnLoad (go);
			}

			return _instance;
		}
	}

	void Start()
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null) 
		{
			InitializePurchasing ();
		} else 
		{
			SetLocalizedPrices ();
		}
	}

	public void InitializePurchasing() 
	{
		// Guards against building and initializing the store twice.
		if (IsInitialized()) 
		{ 
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		for (int i = 0; i < shopItems.Length; i++) 
		{
			// The same appleID serves as the product ID for both Apple and Google Play, so each
			// shopItems entry needs one ID valid in both stores.
			builder.AddProduct(shopItems[i].appleID, shopItems[i].type, new IDs {
				{ shopItems[i].appleID, AppleAppStore.Name },
				{ shopItems[i].appleID, GooglePlay.Name },
			});
		}

		UnityPurchasing.Initialize(this, builder);

	}

    
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProduct(ShopItem item) 
	{
		GoogleAnalytics.Client.SendEventHit("Shop", "Shop item pressed", item.ToString());

        // Ads and restore bypass the product lookup, because neither corresponds to a store
        // product.
        if (item == ShopItem.WatchAnAd) 
		{
			if (Advertisement.IsReady("rewardedVideoZone"))
				Advertisement.Show("rewardedVideoZone", new ShowOptions() { resultCallback = HandleShowResult });
			return;
		}

        if (item == ShopItem.Restore) 
		{
			RestorePurchases();
			return;
		}

        string itemID = string.Empty;

        // No break, so if several entries share an item, the last one's ID is used.
        for (int i = 0; i < shopItems.Length; i++)
        {
            if (shopItems[i].item == item)
            {
                itemID = shopItems[i].appleID;
            }
        }

        // If Purchasing has been initialized ...
        if (IsInitialized()) 
		{ 
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(itemID);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase) 
			{
				Debug.Log (string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.

                //MY ADDITION
                touchHandler.enabled = false;

				// Touch input stays disabled until ProcessPurchase or OnPurchaseFailed re-enables
				// it.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else 
			{
				GoogleAnalytics.Client.SendEventHit("Shop", "Purchase Error", "Product not available");
				// ... report the product look-up failure situation  
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else 
		{
			GoogleAnalytics.Client.SendEventHit("Shop", "Purchase Error", "Store not initialized");
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		}
            
    }

    /// <summary>
    /// Requires m_StoreController to be set, and every appleID to exist in its product list.
    /// </summary>
    void SetLocalizedPrices()
	{
		for (int i = 0; i < shopItems.Length; i++) 
		{
			shopItems [i].localizedPrice = m_StoreController.products.WithID (shopItems [i].appleID).metadata.localizedPriceString;	
		}
	}
    
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            _gotHereThroughRestore = true;
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            //MY ADDITION
            touchHandler.enabled = false;

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => 
			{
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

				if(!result)
				{
					IOSNativePopUpManager.showMessage("Error", "Restoration failed");
				}

                //MY ADDITION
                touchHandler.enabled = true;
			});
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Prices are only known once the store has initialized, so they are filled in here rather
        // than in Start.
        SetLocalizedPrices();
    }


    public void OnInitializeFailed (InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
        

    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
    {
        for (int i = 0; i < shopItems.Length; i++) 
		{
            // Ordinal comparison, so IDs must match exactly, including case; every matching entry
            // is granted.
            if (String.Equals(args.purchasedProduct.definition.id, shopItems[i].appleID, StringComparison.Ordinal))
			{
                // The item has been successfully purchased, grant it to the player.
                HandlePurchase(shopItems[i].item);
            }
        }
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 

        //MY ADDITION
        touchHandler.enabled = true;

        return PurchaseProcessingResult.Complete;
	}


    private void HandlePurchase(ShopItem item)
	{
        GoogleAnalytics.Client.SendEventHit("Shop", "Purchase", item.ToString());

		// Items with no case here are still counted in analytics and refresh the shop, but grant
		// nothing.
		switch (item) 
		{
			case ShopItem.RemoveAds:
			if (_gotHereThroughRestore) 
			{
				Debug.Log ("Invoked after restore!");
				IOSNativePopUpManager.showMessage("Success", "Restore Completed");
				_gotHereThroughRestore = false;
			}
			PlayerPrefs.SetInt ("PAYTOWIN", 1337);
			break;
			case ShopItem.GloryPoints20:
			ApplicationManager.GloryPoints += 20;
			break;
			case ShopItem.GloryPoints50:
			ApplicationManager.GloryPoints += 50;
			break;
			case ShopItem.GloryPoints100:
			ApplicationManager.GloryPoints += 100;
			break;
			case ShopItem.GloryPoints200:
			ApplicationManager.GloryPoints += 200;
			break;
		}
        // Runs after every grant so the shop reflects the new points or ad state.
        RefreshShop();
	}

    private void RefreshShop()
    {
        // The refresh target is optional; with none set, grants still apply.
        if (refreshDelegate != null)
        {
            refreshDelegate.Refresh();
        }
    }


    public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
    {
        GoogleAnalytics.Client.SendEventHit("Shop", "Purchase Error", failureReason.ToString());
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        //MY ADDITION
        touchHandler.enabled = true;
    }

    private void HandleShowResult(ShowResult result) 
	{
		switch (result) 
		{
			// Only a fully watched ad awards points; a skipped ad is logged the same way as a
			// failed one.
			case ShowResult.Finished:
			ApplicationManager.GloryPoints += Const.GloryPointAwards.AdWatched;
			RefreshShop();
			break;
			case ShowResult.Skipped:
			case ShowResult.Failed:
			{
				Debug.LogError ("The ad failed to be shown.");
				break;
			}
		}

        //MY ADDITION
        touchHandler.enabled = true;
    }

    /// <summary>
    /// Serializable so entries can be edited in the Inspector; localizedPrice is overwritten at
    /// runtime from the store metadata.
    /// </summary>
    [Serializable]
	public class ShopItemClass 
	{
	    public ShopItem item;
	    public ProductType type;
    	public string appleID;
    	public string localizedPrice;
    }
}
