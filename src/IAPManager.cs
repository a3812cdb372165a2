using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP, on the Singleton object. A bought or restored "mm_noads"
/// saves the no-ads flag and dispatches EventName.NoAds, which BuyAdView waits for.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public const string productNoAds = "mm_noads";

    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    void Start()
    {
        if (IsInitialized())
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(productNoAds, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Starts the purchase; the result arrives in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }
        Product product = m_StoreController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not purchasing product: " + productId);
        }
    }

    /// <summary>
    /// Asks the store to restore earlier purchases; each one found comes back through
    /// ProcessPurchase.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((bool result) =>
        {
            Debug.Log("RestorePurchases result: " + result);
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed: " + error);
    }

    /// <summary>
    /// The flag is saved here too, so a restore made outside BuyAdView still removes the ads.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, productNoAds, StringComparison.Ordinal))
        {
            Singleton.Instance.m_GameDataMgr.m_IsNoAds = true;
            Singleton.Instance.m_EventMgr.DisEvent(EventName.NoAds);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + " " + failureReason);
    }
}
