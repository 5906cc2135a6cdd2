/*
 * Connects the game's purchasable items to Unity IAP. On initialization it registers every gem
 * pack as a consumable product and three specific timer task packs as non-consumable products,
 * then starts UnityPurchasing. The store controller and extension provider arrive asynchronously
 * in OnInitialized, and BuyProductID and RestorePurchases do nothing until both are set. A
 * finished purchase comes back through ProcessPurchase. The receipt is checked with
 * CrossPlatformValidator, each decoded receipt is reported to ServerConnector, and a valid
 * purchase raises EcommercePurchaseEvent and unlocks the matching item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : SingletonGameObject<IAPManager>, IStoreListener
{
    /// <summary>
    /// Holds every product known to the store controller; it stays null until OnInitialized runs.
    /// </summary>
    public static Product[] Products { get; private set; }

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Every item registered as a product, searched by commonKey when a purchase must be unlocked.
    /// It is static and only grows, so if InitData runs again, items are added again and the lookup
    /// matches the first copy.
    /// </summary>
    private static List<IIAPItem> m_items = new List<IIAPItem>();

    protected override void InitData()
    {
        base.InitData();
        // Both product groups must be added before Initialize, because the store only knows the
        // products in the builder at that point.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        AddGemsToBuilder(builder);
        AddTimerTaskPacksToBuilder(builder);
        UnityPurchasing.Initialize(this, builder);
    }

    private void AddGemsToBuilder(ConfigurationBuilder builder)
    {
        foreach (var gemsPack in Balance.Instance.GemsPacksDictionary.Values)
        {
            m_items.Add(gemsPack);
            // commonKey is the cross-store product id that Unity IAP reports back in
            // ProcessPurchase; the IDs map ties it to the separate Google Play and App Store
            // product keys.
            builder.AddProduct(gemsPack.commonKey, ProductType.Consumable, new IDs()
            {
                { gemsPack.googlePlayKey, GooglePlay.Name },
                { gemsPack.appleAppStoreKey, AppleAppStore.Name},
            });
        }
    }

    private void AddTimerTaskPacksToBuilder(ConfigurationBuilder builder)
    {
        // These three keys are read with the dictionary indexer, so initialization throws
        // KeyNotFoundException if Balance lacks any of them.
        TaskPack[] timerPacks = 
        {
            Balance.Instance.TaskPackDictionary["SuperGold"],
            Balance.Instance.TaskPackDictionary["SuperPlatinum"],
            Balance.Instance.TaskPackDictionary["SuperDiamond"],
        };

        foreach (var tp in timerPacks)
        {
            m_items.Add(tp);
            builder.AddProduct(tp.commonKey, ProductType.NonConsumable, new IDs()
            {
                { tp.googlePlayKey, GooglePlay.Name },
                { tp.appleAppStoreKey, AppleAppStore.Name },
            });
        }
    }

    public static bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so this reads false before then and
        // also after OnInitializeFailed.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public static void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The purchase runs asynchronously; its result comes back through ProcessPurchase
                // or OnPurchaseFailed, not through this method.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Restored transactions are delivered through ProcessPurchase; the callback only
            // reports whether the restore request itself finished.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        Products = m_StoreController.products.all;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Only an IAPSecurityException from validation marks the purchase invalid; any other
        // exception escapes this method.
        var validPurchase = true;

        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            var result = validator.Validate(args.purchasedProduct.receipt);

            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);

                GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;

                if (google != null)
                {
                    // Each decoded receipt is also sent to the server; Apple receipts pass fixed
                    // strings in place of a package name and purchase token.
                    ServerConnector.Instance.CheckIAP(google.packageName, google.productID, google.purchaseToken);
                }
                else if (apple != null)
                {
                    ServerConnector.Instance.CheckIAP("iOSpackageName", apple.productID, "iOSpurchaseToken");

                }
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase)
        {
            EventManager.EcommercePurchaseEvent.SafeInvoke(args);
            UnlockPurchaseByID(args.purchasedProduct.definition.id);
        }

        // Complete is returned for invalid receipts as well, so Unity IAP treats the transaction
        // as finished either way.
        return PurchaseProcessingResult.Complete;
    }

    private void UnlockPurchaseByID(string id)
    {
        // Matches the reported product id against commonKey with ordinal, case-sensitive
        // comparison.
        var iapItem = m_items.FirstOrDefault(x => string.Equals(id, x.commonKey, System.StringComparison.Ordinal));

        // An item that is already bought is not unlocked again, so replayed or restored
        // transactions cannot grant it twice. Such a case goes to the same "Unrecognized product"
        // log as an unknown id.
        if (iapItem != null && !iapItem.IsAlreadyBought)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", id));
            iapItem.Bought();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", id));
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
