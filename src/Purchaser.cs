/*
 * Sells four consumable gold packs through Unity IAP. Start registers the products once, and
 * UnityPurchasing then calls OnInitialized or OnInitializeFailed. The controller and extension
 * provider are static, so a reloaded scene reuses them. A BuyX call only starts a purchase; gold
 * is granted later in ProcessPurchase, which matches the product id and calls GameManager.AddGold.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : Singleton<Purchaser>
, IStoreListener
{
    public static string PRODUCT_5000_GOLD = "co.drasato.bantaula2.5000coins";
    public static string PRODUCT_16000_GOLD = "co.drasato.bantaula2.16000coins";
    public static string PRODUCT_28000_GOLD = "co.drasato.bantaula2.28000coins";
    public static string PRODUCT_60000_GOLD = "co.drasato.bantaula2.60000coins";

    /// <summary>
    /// Both stay null until OnInitialized runs; if initialization fails they remain null and every
    /// purchase logs that the store is not initialized.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    private void Start()
    {
        // Skips setup when an earlier instance already received a controller.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Products must be added before Initialize, and their ids must match the store's entries.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PRODUCT_5000_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_16000_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_28000_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_60000_GOLD, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy5000Gold()
    {
        BuyProductID(PRODUCT_5000_GOLD);
    }
    public void Buy16000Gold()
    {
        BuyProductID(PRODUCT_16000_GOLD);
    }
    public void Buy28000Gold()
    {
        BuyProductID(PRODUCT_28000_GOLD);
    }
    public void Buy60000Gold()
    {
        BuyProductID(PRODUCT_60000_GOLD);
    }

    /// <summary>
    /// Checks that the store is ready and the product is available, and logs instead of throwing
    /// when either is missing.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // This call is asynchronous: the result arrives later in ProcessPurchase or
                // OnPurchaseFailed.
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

        // Restore runs only on Apple platforms; on other platforms it just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Restored purchases come back through ProcessPurchase; this callback only reports
            // whether the request went through.
            apple.RestoreTransactions((result) =>
            {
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
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// The ordinal comparison needs the exact id. Returning Complete tells the store the purchase
    /// is settled, even for unknown ids, so gold must already be credited before this returns.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_5000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            GameManager.Instance.AddGold(5000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_16000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            GameManager.Instance.AddGold(16000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_28000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            GameManager.Instance.AddGold(28000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_60000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            GameManager.Instance.AddGold(60000);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id, which can differ from the generic id used elsewhere in this
        // class.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
