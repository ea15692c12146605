using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Wraps Google Play billing (GoogleIAB). Each call subscribes to the GoogleIABManager events it
/// waits for and removes them when one of them answers, so every call is reported once. Each kind
/// of call keeps one pending callback.
/// </summary>
public class JalnovexAndroidIAP : MonoBehaviour
{
    [SerializeField]
    private string publicKey = "";

    // Coin packs are bought and consumed at once, so they can be bought again.
    private static readonly string[] consumableItems = { "new25coins", "new100coins", "new400coins" };
    // Managed items stay owned and are restored by every query.
    private static readonly string[] nonConsumableItems = { "newremoveads", "managedremoveads", "allworld", "allplane" };

    /// <summary>
    /// The products the store lists, from the last successful query; null until then.
    /// </summary>
    public List<GoogleSkuInfo> availableItemList;

    private bool isInit;
    private Action<bool, List<GooglePurchase>> queryCallback;
    private Action<bool, GooglePurchase> purchaseCallback;
    private bool isConsumeAfterPurchase;
    private string purchaseProductId;

    private static JalnovexAndroidIAP _instance = null;
    public static JalnovexAndroidIAP Instance {
        get { return RequestInstance(); }
        set { _instance = value; }
    }

    private static JalnovexAndroidIAP RequestInstance()
    {
        if (_instance == null)
        {
            GameObject containObject = new GameObject { name = "JalnovexAndroidIAP" };
            _instance = containObject.AddComponent<JalnovexAndroidIAP>();
            DontDestroyOnLoad(containObject);
        }

        return _instance;
    }

    void Awake()
    {
        if (!_instance)
            _instance = this;
    }

    private void Initialize()
    {
        // Billing is set up once, by the first call that needs it.
        if (isInit)
        {
            return;
        }
        Debug.Log("JalnovexAndroidIAP|Initialize");
        GoogleIAB.init(publicKey);
        isInit = true;
    }

    #region Query
    /// <summary>
    /// Query the store for the game's products.
    /// </summary>
    /// <param name="callback">Callback function: is query success or not, and the purchases the player owns</param>
    public static void Query(Action<bool, List<GooglePurchase>> callback)
    {
        Instance.QueryInventory(callback);
    }

    private void QueryInventory(Action<bool, List<GooglePurchase>> callback)
    {
        Debug.Log("JalnovexAndroidIAP|Query");
        Initialize();
        queryCallback = callback;

        List<string> skus = new List<string>(consumableItems);
        skus.AddRange(nonConsumableItems);

        GoogleIABManager.queryInventorySucceededEvent += QuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent += QueryFailed;
        GoogleIAB.queryInventory(skus.ToArray());
    }

    private void QuerySuccess(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos)
    {
        GoogleIABManager.queryInventorySucceededEvent -= QuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent -= QueryFailed;

        availableItemList = skuInfos != null ? new List<GoogleSkuInfo>(skuInfos) : new List<GoogleSkuInfo>();
        Debug.Log("JalnovexAndroidIAP|QuerySuccess|availableItemList.Count: " + availableItemList.Count);

        Action<bool, List<GooglePurchase>> callback = queryCallback;
        queryCallback = null;
        if (callback != null)
        {
            callback(true, purchases != null ? purchases : new List<GooglePurchase>());
        }
    }

    private void QueryFailed(string error)
    {
        GoogleIABManager.queryInventorySucceededEvent -= QuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent -= QueryFailed;
        // The last known product list is kept.
        Debug.Log("JalnovexAndroidIAP|QueryFailed|error: " + error);

        Action<bool, List<GooglePurchase>> callback = queryCallback;
        queryCallback = null;
        if (callback != null)
        {
            callback(false, new List<GooglePurchase>());
        }
    }
    #endregion

    #region Purchase
    /// <summary>
    /// Buy a managed item, which stays owned.
    /// </summary>
    /// <param name="productId">product id</param>
    /// <param name="callback">Callback function: is purchase success or not, and the purchase (only on success)</param>
    public static void Purchase(string productId, Action<bool, GooglePurchase> callback)
    {
        Instance.PurchaseItem(productId, false, callback);
    }

    /// <summary>
    /// Buy an item and consume it at once, so it can be bought again. The callback reports
    /// success only after the consume succeeded.
    /// </summary>
    /// <param name="productId">product id</param>
    /// <param name="callback">Callback function: is purchase and consume success or not, and the purchase (only on success)</param>
    public static void PurchaseAndConsume(string productId, Action<bool, GooglePurchase> callback)
    {
        Instance.PurchaseItem(productId, true, callback);
    }

    private void PurchaseItem(string productId, bool consume, Action<bool, GooglePurchase> callback)
    {
        Debug.Log("JalnovexAndroidIAP|Purchase" + "|productId: " + productId + "|consume: " + consume);
        Initialize();
        purchaseCallback = callback;
        purchaseProductId = productId;
        isConsumeAfterPurchase = consume;

        GoogleIABManager.purchaseSucceededEvent += PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
        GoogleIAB.purchaseProduct(productId);
    }

    private void PurchaseSuccess(GooglePurchase purchase)
    {
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;

        Debug.Log("JalnovexAndroidIAP|PurchaseSuccess" + "|productId: " + purchase.productId);
        if (isConsumeAfterPurchase)
        {
            ConsumeItem(purchase);
        }
        else
        {
            PurchaseHandler(true, purchase);
        }
    }

    private void PurchaseFailed(string error)
    {
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
        Debug.Log("JalnovexAndroidIAP|PurchaseFailed" + "|productId: " + purchaseProductId + "|error: " + error);
        PurchaseHandler(false, null);
    }

    private void ConsumeItem(GooglePurchase purchase)
    {
        Debug.Log("JalnovexAndroidIAP|Consume" + "|productId: " + purchase.productId);

        GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailed;
        GoogleIAB.consumeProduct(purchase.productId);
    }

    private void ConsumeSuccess(GooglePurchase purchase)
    {
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;

        Debug.Log("JalnovexAndroidIAP|ConsumeSuccess" + "|productId: " + purchase.productId);
        PurchaseHandler(true, purchase);
    }

    private void ConsumeFailed(string error)
    {
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
        Debug.Log("JalnovexAndroidIAP|ConsumeFailed" + "|productId: " + purchaseProductId + "|error: " + error);
        PurchaseHandler(false, null);
    }

    private void PurchaseHandler(bool isSuccess, GooglePurchase purchase)
    {
        // The pending call is cleared first, so the callback may start another purchase.
        Action<bool, GooglePurchase> callback = purchaseCallback;
        purchaseCallback = null;
        purchaseProductId = null;
        isConsumeAfterPurchase = false;
        if (callback != null)
        {
            callback(isSuccess, purchase);
        }
    }
    #endregion

    /// <summary>
    /// Whether the store listed the item in the last successful query.
    /// </summary>
    public static bool IsItemAvailable(string productId)
    {
        // Asking does not create the billing object; without one nothing has been listed yet.
        if (_instance == null || _instance.availableItemList == null)
        {
            return false;
        }
        return _instance.availableItemList.Exists(item => item != null && item.productId == productId);
    }
}
