/*
 * Connects Unity IAP to the game. Start loads the product catalog and initializes purchasing with
 * this listener, and OnInitialized keeps the controller in statics. BuyItem stores one success and
 * one failure callback, then starts the purchase. ProcessPurchase records the receipt and calls
 * the success callback; OnPurchaseFailed calls the failure callback. Both clear the two callbacks,
 * so a stored pair fires at most once.
 */
using System;
using ZenveRix;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class ShopUnityListener : MonoBehaviour, IStoreListener {
    // The Unity Purchasing system.
    private ProductCatalog catalog;

    // Store controller.
    protected static IStoreController sController = null;
    // Store extensions.
    protected static IExtensionProvider sExtensions;

    public delegate void PurchaseFailed(Product i, PurchaseFailureReason p);
    public delegate void PurchaseSuccess(PurchaseEventArgs i);

    static PurchaseFailed onFailed;
    static PurchaseSuccess onSuccess;

    private void Start()
    {
        catalog = ProductCatalog.LoadDefaultCatalog();
        var module = StandardPurchasingModule.Instance();
        // In the editor's fake store, StandardUser mode shows a buy/cancel dialog instead of
        // approving every purchase.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
        // Registers the catalog's products with the builder before initialization.
        IAPConfigurationHelper.PopulateConfigurationBuilder(ref builder, catalog);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Kept static so the static BuyItem can reach them; they stay null until initialization
        // succeeds.
        sController = controller;
        sExtensions = extensions;
    }


    public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason error) {
        // Purchasing has failed to initialize. Check Console for details.

        Debug.LogError("IAP Error 初始化失败");
    }


    public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
        if(onFailed != null)
            onFailed (i,p);
        onFailed = null;
        onSuccess = null;
        Debug.Log("IAP 购买失败：" + p);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Stores the product id, receipt and store-specific id as JSON before the game callback
        // runs.
        JSONClass json = new JSONClass();
        json.Add("id", e.purchasedProduct.definition.id);
        json.Add("receipt", e.purchasedProduct.receipt);
        json.Add("storeSpecificId", e.purchasedProduct.definition.storeSpecificId);
        ZenveRix.LocalString<ShopData, ED_ShopData>.instance.AddProduct(json.ToString());

        if(onSuccess != null)
            onSuccess(e);//购买成功了
        onSuccess = null;
        onFailed=null;
        // Complete tells IAP the purchase is finished, so it is not delivered again on the next
        // start.
        return PurchaseProcessingResult.Complete;
    }

    public static void BuyItem(String id, PurchaseSuccess success, PurchaseFailed failed)
    {
        // Before initialization, the purchase is only logged and neither callback is called.
        if (sController != null)
        {
            // Overwrites any callbacks still waiting from an earlier call.
            onFailed = failed;
            onSuccess = success;
            sController.InitiatePurchase(id);
        }
        else
        {
            Debug.LogError("Buy Failed");
        }
    }

    #region Debug
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion


}
