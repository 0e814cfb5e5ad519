/*
 * Sells and restores one non-consumable remove-ads product through Unity IAP, kept as a single
 * instance that persists across scenes. Start initializes purchasing unless a store controller
 * already exists. OnInitialized then stores the controller and extensions in static fields, and
 * buying does nothing until both are set. A completed purchase arrives in ProcessPurchase, which
 * writes the ADSREMOVED player preference that AdsManager.adsBought reads and tears down the
 * current banner and interstitial.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class AdRemover : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems

    public static AdRemover instance;

    public string iOSRemoveAdsId = "iOS remove ads id here ";
    public string androidRemoveAdsId = "Android remove ads id here ";
    string REMOVE_ADS = "";
    void Awake()
    {

        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }

        else if (instance != this)
            Destroy(this.gameObject);

    }
    void Start()
    {
        // REMOVE_ADS must be set before InitializePurchasing runs, because the same string
        // registers the product and is later matched in ProcessPurchase.
        REMOVE_ADS = androidRemoveAdsId;
        if (m_StoreController == null)
            InitializePurchasing();

    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
            return;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(REMOVE_ADS, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {

        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(int buttonId)
    {


    }
    public void BuyNonConsumable()
    {

        BuyProductID(REMOVE_ADS);
    }
    void BuyProductID(string productId)
    {

        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // A purchase starts only when the store knows the id and reports it as
                // purchasable; otherwise the call does nothing.
                if (product != null && product.availableToPurchase)
                {
                    m_StoreController.InitiatePurchase(product);
                }

            }

        }
        catch (Exception)
        {

        }
    }


    public void RestorePurchases()
    {

        if (!IsInitialized())
        {

            return;
        }


        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {

            // Restore is requested only on Apple platforms, and restored purchases come back
            // through ProcessPurchase like new ones.
            m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
            {




            });
        }


    }
    

    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {


        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;


    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {



        // The ordinal comparison means only an exact match of the id unlocks ad removal.
        if (String.Equals(args.purchasedProduct.definition.id, REMOVE_ADS, StringComparison.Ordinal))
        {

            PlayerPrefs.SetInt("ADSREMOVED", 1);
            AdsManager.instance.HideBanner();
            AdsManager.instance.DestroyBanner();
            AdsManager.instance.DestroyInterstital();

        }

        // Complete tells the store the purchase has been processed, so it is not delivered again.
        return PurchaseProcessingResult.Complete;


    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

    }

}
