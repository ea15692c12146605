// Stand-in for the Google Play in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo): Google Play cannot be had, so there is no store and no payment. The purchase
// check stays in force: every purchase answers failed ("unpaid"); only a test's own call may make
// it answer paid (GoogleIAB.answersPaid, set by nothing in the game, the stand-ins or the start).
// A query lists each product id asked for and the purchases the account owns (none unless a test
// bought one). Every call answers synchronously through GoogleIABManager's events and is logged.
using UnityEngine;
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
    /// <summary>
    /// Test-only switch: when true, a purchase answers paid. Nothing outside the tests sets it.
    /// </summary>
    public static bool answersPaid = false;

    /// <summary>The purchases the account owns (paid and not consumed), in purchase order.</summary>
    public static List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

    /// <summary>True once init has been called.</summary>
    public static bool isInitialized { get; private set; }

    /// <summary>Test-only: forget init, the owned purchases and the paid switch.</summary>
    public static void Reset()
    {
        answersPaid = false;
        ownedPurchases.Clear();
        isInitialized = false;
        Debug.Log("GoogleIAB|Reset");
    }

    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB|init|publicKey length: " + (publicKey == null ? 0 : publicKey.Length));
        isInitialized = true;
    }

    /// <summary>
    /// Answers queryInventorySucceededEvent with the owned purchases and a GoogleSkuInfo for each
    /// product id asked for; before init, queryInventoryFailedEvent.
    /// </summary>
    public static void queryInventory(string[] skus)
    {
        Debug.Log("GoogleIAB|queryInventory|skus: " + (skus == null ? "" : string.Join(",", skus)));
        if (!isInitialized)
        {
            Fail("queryInventory", "billing not initialized", GoogleIABManager.RaiseQueryInventoryFailed);
            return;
        }

        List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
        if (skus != null)
        {
            foreach (string sku in skus)
            {
                if (string.IsNullOrEmpty(sku)) continue;
                if (skuInfos.Exists(info => info.productId == sku)) continue;
                skuInfos.Add(new GoogleSkuInfo(sku));
            }
        }
        List<GooglePurchase> purchases = new List<GooglePurchase>(ownedPurchases);
        Debug.Log("GoogleIAB|queryInventory|succeeded|skus: " + skuInfos.Count + "|owned: " + Describe(purchases));
        GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos);
    }

    /// <summary>
    /// Answers purchaseFailedEvent ("unpaid") unless a test set answersPaid; a paid purchase is
    /// recorded as owned and answers purchaseSucceededEvent.
    /// </summary>
    public static void purchaseProduct(string productId)
    {
        Debug.Log("GoogleIAB|purchaseProduct|productId: " + productId);
        if (!isInitialized)
        {
            Fail("purchaseProduct", "billing not initialized", GoogleIABManager.RaisePurchaseFailed);
            return;
        }
        if (string.IsNullOrEmpty(productId))
        {
            Fail("purchaseProduct", "unknown product", GoogleIABManager.RaisePurchaseFailed);
            return;
        }
        if (FindOwned(productId) != null)
        {
            Fail("purchaseProduct", "item already owned: " + productId, GoogleIABManager.RaisePurchaseFailed);
            return;
        }
        if (!answersPaid)
        {
            Fail("purchaseProduct", "unpaid", GoogleIABManager.RaisePurchaseFailed);
            return;
        }

        GooglePurchase purchase = new GooglePurchase(productId, GooglePurchase.GooglePurchaseState.Purchased);
        ownedPurchases.Add(purchase);
        Debug.Log("GoogleIAB|purchaseProduct|succeeded|" + purchase);
        GoogleIABManager.RaisePurchaseSucceeded(purchase);
    }

    /// <summary>
    /// Consumes an owned product (it is no longer owned) and answers consumePurchaseSucceededEvent;
    /// a product not owned answers consumePurchaseFailedEvent.
    /// </summary>
    public static void consumeProduct(string productId)
    {
        Debug.Log("GoogleIAB|consumeProduct|productId: " + productId);
        if (!isInitialized)
        {
            Fail("consumeProduct", "billing not initialized", GoogleIABManager.RaiseConsumePurchaseFailed);
            return;
        }
        GooglePurchase purchase = FindOwned(productId);
        if (purchase == null)
        {
            Fail("consumeProduct", "item not owned: " + productId, GoogleIABManager.RaiseConsumePurchaseFailed);
            return;
        }

        ownedPurchases.Remove(purchase);
        Debug.Log("GoogleIAB|consumeProduct|succeeded|" + purchase);
        GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
    }

    private static GooglePurchase FindOwned(string productId)
    {
        return ownedPurchases.Find(p => p != null && p.productId == productId);
    }

    private static void Fail(string call, string error, Action<string> raise)
    {
        Debug.Log("GoogleIAB|" + call + "|failed|error: " + error);
        raise(error);
    }

    private static string Describe(List<GooglePurchase> purchases)
    {
        List<string> names = new List<string>();
        foreach (GooglePurchase purchase in purchases)
        {
            names.Add(purchase.productId);
        }
        return names.Count == 0 ? "none" : string.Join(",", names);
    }
}

/// <summary>The billing plugin's answers, raised during the GoogleIAB call that caused them.</summary>
public static class GoogleIABManager
{
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler = queryInventorySucceededEvent;
        if (handler != null) handler(purchases, skus);
    }

    internal static void RaiseQueryInventoryFailed(string error)
    {
        Action<string> handler = queryInventoryFailedEvent;
        if (handler != null) handler(error);
    }

    internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
    {
        Action<GooglePurchase> handler = purchaseSucceededEvent;
        if (handler != null) handler(purchase);
    }

    internal static void RaisePurchaseFailed(string error)
    {
        Action<string> handler = purchaseFailedEvent;
        if (handler != null) handler(error);
    }

    internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        Action<GooglePurchase> handler = consumePurchaseSucceededEvent;
        if (handler != null) handler(purchase);
    }

    internal static void RaiseConsumePurchaseFailed(string error)
    {
        Action<string> handler = consumePurchaseFailedEvent;
        if (handler != null) handler(error);
    }
}

/// <summary>A purchase the account made.</summary>
public class GooglePurchase
{
    public enum GooglePurchaseState
    {
        Purchased,
        Canceled,
        Refunded
    }

    public string productId { get; private set; }
    public GooglePurchaseState purchaseState { get; private set; }

    internal GooglePurchase(string productId, GooglePurchaseState purchaseState)
    {
        this.productId = productId;
        this.purchaseState = purchaseState;
    }

    public override string ToString()
    {
        return "GooglePurchase(" + productId + ", " + purchaseState + ")";
    }
}

/// <summary>
/// A product the store lists. Without a store there is no title or price to give: the title is
/// the product id and the price is empty (the game shows its own fixed prices).
/// </summary>
public class GoogleSkuInfo
{
    public string productId { get; private set; }
    public string title { get; private set; }
    public string price { get; private set; }

    internal GoogleSkuInfo(string productId)
    {
        this.productId = productId;
        this.title = productId;
        this.price = string.Empty;
    }
}
