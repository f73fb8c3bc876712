/*
 * Sells and checks the four non-consumable store products that unlock a music channel and a
 * cooking channel, through Unity IAP, and keeps a single persistent instance across scenes. The
 * instance accessor finds or spawns the component, Start calls UnityPurchasing.Initialize with the
 * four product IDs, and OnInitialized stores the controller and extension provider in static
 * fields that the buy, restore, lookup and confirm calls rely on. A buy request stores one caller
 * callback, picks the single or pack product depending on whether the other channel is owned, and
 * the store answers later through ProcessPurchase or OnPurchaseFailed. Those handlers set the
 * Engine flags and invoke that callback, while IsChannelPurchased reads ownership from receipts.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the controller stored by OnInitialized stays set for any later Purchaser
    /// instance, and Start skips initialization when it is already present.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Set only in OnInitialized on iPhone and macOS players, the same platforms on which
    /// RestorePurchases uses it.
    /// </summary>
    private IAppleExtensions m_AppleExtensions;
    private bool m_IsGooglePlayStoreSelected;
    private Product m_purchasedProduct;

    /// <summary>
    /// Filled from each product passed to ProcessPurchase and written to the logs there.
    /// </summary>
    private string m_LastTransationID;
    private string m_LastReceipt;

    /// <summary>
    /// The case labels in GetLocalizedPriceProductByKey and GetProductIdByKey repeat these values
    /// as literals, because non-const statics cannot be case labels, so renaming an ID means
    /// changing those labels too.
    /// </summary>
    public static string kProductIDNonConsumableMusic = "nonconsumable_music";
    public static string kProductIDNonConsumableCooking = "nonconsumable_cocina";
    public static string kProductIDNonConsumableMusicPack = "nonconsumable_music_pack";
    public static string kProductIDNonConsumableCookingPack = "nonconsumable_cocina_pack";

    /// <summary>
    /// Set true when a purchase is started in BuyProductID and back to false in ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    private bool m_PurchaseInProgress;

    public delegate void NonConsumablePurchased_Callback(bool purchased_ok);
    /// <summary>
    /// Holds one callback at a time: a second buy call before the store answers replaces it, so
    /// only the latest caller is notified.
    /// </summary>
    private NonConsumablePurchased_Callback _callbackNonConsumable;

    /// <summary>
    /// Never reassigned in this class, so ProcessPurchase returns Complete. With false it would
    /// return Pending, and the purchases would stay open until ConfirmPendingPurchase.
    /// </summary>
    private bool consumePurchase = true;
    private static Purchaser _instance;

    static public Purchaser instance
    {
        get
        {
            // An existing Purchaser in the scene is reused first. Otherwise the prefab is
            // instantiated, and its Awake sets _instance before GetComponent assigns the same
            // component again.
            if (_instance == null)
            {
                // First we try to find if IAPPurchaser exist.
                _instance = FindObjectOfType<Purchaser>();
                // if not we instantiate it in that way it only will call Awake here.
                if (_instance == null)
                {
                    // Requires a prefab at this path inside a Resources folder that carries a
                    // Purchaser component.
                    GameObject t_gameObject = Instantiate(Resources.Load("Prefabs/IAPs/IAPPurchaser", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
                    _instance = t_gameObject.GetComponent<Purchaser>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Called before the duplicate check, so the first instance survives scene loads while any
        // later copy is destroyed and the first one stays in _instance.
        DontDestroyOnLoad(gameObject);
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Start()
    {
        // Skips the setup when an earlier instance has already received the static controller.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        Debug.Log("InitializePurchasing");

        // Guards direct callers too, since InitializePurchasing is public.
        if (IsInitialized())
        {
            return;
        }

        var t_Module = StandardPurchasingModule.Instance();
        var t_Builder = ConfigurationBuilder.Instance(t_Module);

        // Here you need create a product for each product in stored.
        t_Builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // True only on Android builds whose standard module targets Google Play.
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android &&
                    t_Module.androidStore == AndroidStore.GooglePlay;

        Debug.Log("InitializePurchasing module & builder");

        // All four are registered as NonConsumable, which is the type OnPurchaseFailed checks
        // before reporting failure to the callback.
        t_Builder.AddProduct(kProductIDNonConsumableMusic, ProductType.NonConsumable);
        t_Builder.AddProduct(kProductIDNonConsumableCooking, ProductType.NonConsumable);
        t_Builder.AddProduct(kProductIDNonConsumableMusicPack, ProductType.NonConsumable);
        t_Builder.AddProduct(kProductIDNonConsumableCookingPack, ProductType.NonConsumable);

        Debug.Log("InitializePurchasing Products");

        Debug.Log("InitializePurchasing Initialize START");
        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
        // Until OnInitialized has run, buy calls take the "Not initialized" path.
        UnityPurchasing.Initialize(this, t_Builder);
        Debug.Log("InitializePurchasing Initialize ENDS");
    }

    private bool IsInitialized()
    {
        if (m_StoreController != null && m_StoreExtensionProvider != null)
        {
            Debug.Log("IsInitialized true");
        }
        else
        {
            Debug.Log("IsInitialized false");
        }

        // Both references are set together in OnInitialized, so either being null means
        // initialization has not succeeded yet.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNonConsumableMusic(NonConsumablePurchased_Callback _callback)
    {
        _callbackNonConsumable = _callback;
        // Example: if the cooking channel is already owned, the music pack ID is bought instead of
        // the single music ID. The Engine flag is set by ProcessPurchase and IsChannelPurchased.
        if (!Engine.CookingChannelPurchased)
        {
            BuyProductID(kProductIDNonConsumableMusic);
        }
        else
        {
            BuyProductID(kProductIDNonConsumableMusicPack);
        }
    }

    public void BuyNonConsumableCooking(NonConsumablePurchased_Callback _callback)
    {
        // Mirror of BuyNonConsumableMusic: owning music switches the request to the cooking pack.
        _callbackNonConsumable = _callback;
        if (!Engine.MusicChannelPurchased)
        {
            BuyProductID(kProductIDNonConsumableCooking);
        }
        else
        {
            BuyProductID(kProductIDNonConsumableCookingPack);
        }
    }

    /// <summary>
    /// Has three outcomes. Before initialization the callback gets false at once. A product that is
    /// unknown or not available is only logged, with no callback. Otherwise the purchase starts and
    /// the answer comes asynchronously.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing
            // system's products collection.
            Product product = GetProduct(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ...
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                OnScreenLog.Add(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed
                // asynchronously.
                m_PurchaseInProgress = true;

                // The result returns through ProcessPurchase on success or OnPurchaseFailed on
                // failure, both of which use the stored callback.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                OnScreenLog.Add("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            OnScreenLog.Add("BuyProductID FAIL. Not initialized.");
            // The callback may be null if BuyProductID runs without a buy method having stored
            // one.
            if (_callbackNonConsumable != null)
            {
                _callbackNonConsumable(false);
            }
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            OnScreenLog.Add("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_AppleExtensions;
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // result only reports how the restore request ended; each restored product arrives
                // separately in ProcessPurchase, which sets the Engine flag and calls whatever
                // callback is currently stored.
                OnScreenLog.Add("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            // Android and other players reach this branch and only log it.
            OnScreenLog.Add("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");
        OnScreenLog.Add("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Sets the callback handler for the OnDeferred purchase event.
            m_AppleExtensions = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // On Apple players, deferred purchases are routed to OnDeferred, which only logs the
            // product ID, so no callback fires for them.
            m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        }
    }

    public bool IsChannelPurchased(ChannelDAO.ChannelType channel)
    {
        // Either the single or the pack product counts as ownership. Example: a receipt only on
        // nonconsumable_music_pack still returns true and sets Engine.MusicChannelPurchased. The
        // flag is only ever set to true here, never cleared.
        if (channel == ChannelDAO.ChannelType.Music)
        {
            bool pack = IsPurchased(kProductIDNonConsumableMusic);
            bool Mpack = IsPurchased(kProductIDNonConsumableMusicPack);
            if (pack || Mpack)
            {
                Engine.MusicChannelPurchased = true;
                OnScreenLog.Add("MusicChannel Active");
                Debug.Log("MusicChannel Active");
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (channel == ChannelDAO.ChannelType.Cocina)
        {
            bool pack = IsPurchased(kProductIDNonConsumableCooking);
            bool Cpack = IsPurchased(kProductIDNonConsumableCookingPack);
            if (pack || Cpack)
            {
                Engine.CookingChannelPurchased = true;
                OnScreenLog.Add("CookingChannel Active");
                Debug.Log("CookingChannel Active");
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    public bool IsPurchased(string productID)
    {
        // Dereferences m_StoreController without a check, so it must only be called after
        // OnInitialized. WithID gives null for an ID not in the catalog.
        Product item = m_StoreController.products.WithID(productID);

        // A receipt on the product is what marks it as owned here, so an unknown ID or a product
        // without a receipt reads as not purchased.
        if (item != null && item.hasReceipt)
        {
            return true;
        }

        return false;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        OnScreenLog.Add("OnInitializeFailed InitializationFailureReason:" + error);
        // Reasons other than the three listed only get the generic log lines above.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                {
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    OnScreenLog.Add("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                }
            case InitializationFailureReason.PurchasingUnavailable:
                {
                    Debug.Log("Billing disabled!");
                    OnScreenLog.Add("Billing disabled!");
                    break;
                }
            case InitializationFailureReason.NoProductsAvailable:
                {
                    Debug.Log("No products available for purchase!");
                    OnScreenLog.Add("No products available for purchase!");
                    break;
                }
        }
    }

    /// <summary>
    /// Only logs the product; the purchase still finishes later through ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Stores the purchased product, transaction ID and receipt, then clears the in-progress
        // flag before dispatching on the product ID.
        m_purchasedProduct = args.purchasedProduct;

        m_LastTransationID = args.purchasedProduct.transactionID;
        m_LastReceipt = args.purchasedProduct.receipt;

        m_PurchaseInProgress = false;
        Debug.Log("ProcessPurchase: PASS. m_LastTransationID: " + m_LastTransationID);
        OnScreenLog.Add("ProcessPurchase: PASS. m_LastTransationID: " + m_LastTransationID);
        Debug.Log("ProcessPurchase: PASS. m_LastReceipt: " + m_LastReceipt);
        OnScreenLog.Add("ProcessPurchase: PASS. m_LastReceipt: " + m_LastReceipt);
        // Ordinal, case-sensitive comparison against the registered IDs. Single and pack unlock
        // the same channel, so either ID sets the music flag and reports success to the callback.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableMusic, System.StringComparison.Ordinal) ||
           String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableMusicPack, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            OnScreenLog.Add(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            Engine.MusicChannelPurchased = true;

            if (_callbackNonConsumable != null)
            {
                _callbackNonConsumable(true);
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableCooking, System.StringComparison.Ordinal) ||
                  String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumableCookingPack, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            OnScreenLog.Add(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Same handling for the cooking products: either ID sets the cooking flag and reports
            // success.
            Engine.CookingChannelPurchased = true;

            if (_callbackNonConsumable != null)
            {
                _callbackNonConsumable(true);
            }
        }
        else
        {
            // An unrecognized ID sets no flag and fires no callback, but it is still returned as
            // Complete below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            OnScreenLog.Add(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells the store the purchase is finished; Pending would keep it open until
        // ConfirmPendingPurchase is called for it.
        return consumePurchase ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// In here, if we get any error on the purchase of a non-consumable, we report
    /// it as not purchased to the pending callback.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
        product.definition.storeSpecificId, failureReason));
        OnScreenLog.Add(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
        product.definition.storeSpecificId, failureReason));

        // All four registered products are NonConsumable, so any failure among them reports false
        // to the stored callback.
        if ((product.definition.type == ProductType.NonConsumable) &&
            _callbackNonConsumable != null)
        {
            _callbackNonConsumable(false);
        }

        // Cleared after the callback so the flag is reset whether or not a callback was present.
        m_PurchaseInProgress = false;
    }

    public bool HasProductInCatalog(string productID)
    {
        // Linear scan over the whole catalog; like IsPurchased, it requires an initialized
        // controller.
        foreach (var product in m_StoreController.products.all)
        {
            if (product.definition.id == productID)
            {
                return true;
            }
        }
        return false;
    }

    public Product GetProduct(string productID)
    {
        Debug.Log("GetProduct " + productID);
        if (m_StoreController != null)
        {
            var products = m_StoreController.products;
            // An empty catalog returns null after the error log, just as a missing ID or an
            // uninitialized store does, so callers can't tell these cases apart.
            if (products.all.Length > 0)
            {
                return m_StoreController.products.WithID(productID);
            }
            else
            {
                Debug.LogError("No products on the Store!!! -------------------------------------------------------------------------- ");
            }
        }

        return null;
    }

    public string GetLocalizedPriceProductByKey(string key)
    {
        Debug.Log("GetLocalizedPriceProductByKey: " + key);
        // Returned unchanged when the key matches no case or the product lookup gives null.
        // Example: GetLocalizedPriceProductByKey("nonconsumable_music") before initialization gets
        // null from GetProduct and returns this default.
        string localizedPrice = "€";
        switch (key)
        {
            case "nonconsumable_music":
                Product productMusic = GetProduct(kProductIDNonConsumableMusic);
                if (productMusic != null)
                {
                    localizedPrice = productMusic.metadata.localizedPriceString;
                    Debug.Log("GetLocalizedPriceProductByKey localizedPrice productMusic " + localizedPrice);
                }
                else
                {
                    Debug.LogError("Product Music NULL!!! ------------------------------------------------------------------");
                }
                break;
            case "nonconsumable_cocina":
                Product productCocina = GetProduct(kProductIDNonConsumableCooking);
                if (productCocina != null)
                {
                    localizedPrice = productCocina.metadata.localizedPriceString;
                    Debug.Log("GetLocalizedPriceProductByKey localizedPrice productCocina " + localizedPrice);
                }
                else
                {
                    Debug.LogError("Product Cocina NULL!!! ------------------------------------------------------------------");
                }
                break;
            case "nonconsumable_music_pack":
                Product productMusicPack = GetProduct(kProductIDNonConsumableMusicPack);
                if (productMusicPack != null)
                {
                    localizedPrice = productMusicPack.metadata.localizedPriceString;
                    Debug.Log("GetLocalizedPriceProductByKey localizedPrice productMusicPack " + localizedPrice);
                }
                else
                {
                    Debug.LogError("Product MusicPack NULL!!! ------------------------------------------------------------------");
                }
                break;
            case "nonconsumable_cocina_pack":
                Product productCookingPack = GetProduct(kProductIDNonConsumableCookingPack);
                if (productCookingPack != null)
                {
                    localizedPrice = productCookingPack.metadata.localizedPriceString;
                    Debug.Log("GetLocalizedPriceProductByKey localizedPrice CocinaPack " + localizedPrice);
                }
                else
                {
                    Debug.LogError("Product CocinaPack NULL!!! ------------------------------------------------------------------");
                }
                break;

        }
        return localizedPrice;
    }

    public string GetProductIdByKey(string key)
    {
        // An unmatched key returns the empty string, not null.
        string productId = string.Empty;
        switch (key)
        {
            case "nonconsumable_music":
                productId = kProductIDNonConsumableMusic;
                break;
            case "nonconsumable_cocina":
                productId = kProductIDNonConsumableCooking;
                break;
            case "nonconsumable_music_pack":
                productId = kProductIDNonConsumableMusicPack;
                break;
            case "nonconsumable_cocina_pack":
                productId = kProductIDNonConsumableCookingPack;
                break;
        }
        return productId;
    }

    public void ConfirmPendingPurchase(string[] idProducts)
    {
        foreach (var id in idProducts)
        {
            // Requires initialization like IsPurchased. IDs not in the catalog are skipped with a
            // warning and the loop continues with the next ID.
            Product product = m_StoreController.products.WithID(id);

            if (product != null)
            {
                OnScreenLog.Add("Confirming purchase of " + product.definition.id);
                Debug.Log("Confirming purchase of " + product.definition.id);

                // Completes a purchase that ProcessPurchase left Pending. While consumePurchase
                // stays true, purchases handled by this class are already completed.
                m_StoreController.ConfirmPendingPurchase(product);
            }
            else
            {
                Debug.LogWarning("Product null on ConfirmPendingPurchase!!!! id: " + id);
            }
        }
    }
}
