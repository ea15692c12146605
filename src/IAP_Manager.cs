/*
 * Wraps a Google in-app billing plugin: Start initializes it with the serialized key and, when the
 * device has a connection, queries ownership of a fixed list of product ids. Purchases and
 * consumption follow the same pattern: subscribe success and failure handlers on the plugin's
 * static events, send the request, and have whichever handler fires remove both subscriptions
 * before passing a success flag and a product id on. A successful purchase of any product other
 * than ids "1" and "2" is consumed right away, so it can be bought again.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAP_Manager : MonoBehaviour {

    public GameObject thanksPopUp;
    public string ID;

    void Start()
    {
        InitIAP(ID);
    }

    void InitIAP(string Key)
    {
        GoogleIAB.init(Key);
        // Init always runs, but inventory is only queried when some network is reachable.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            QueryInventory();
        }
    }

    public void QueryInventory()
    {
        // The handler is attached before the query is sent, so a quick reply cannot arrive before
        // anyone is listening.
        GoogleIABManager.queryInventorySucceededEvent += QuerySuccess;
        string[] skus = {"snowballs10k", "snowballs25k", "snowballs60k", "snowballs200k", "snowflake_generator", "supercharged_battery", "energy5" };
        GoogleIAB.queryInventory( skus );
    }

    public void QuerySuccess( List<GooglePurchase> _purchases, List<GoogleSkuInfo> _skuInfo )
    {
        // Detaching here keeps repeated queries from stacking up subscriptions to this handler.
        GoogleIABManager.queryInventorySucceededEvent -= QuerySuccess;
        foreach( GooglePurchase purchase in _purchases )
        {
            if (purchase.productId == "supercharged_battery")
            {
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                }
            }
            if ( purchase.productId == "snowflake_generator" )
            {
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                }
            }
        }
    }

    public void PurchaseItem(int id)
    {
        GoogleIABManager.purchaseSucceededEvent += PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailed;

        string purchaseID = string.Empty;
        GoogleIAB.purchaseProduct(purchaseID);
    }

    void PurchaseSuccess( object _data )
    {
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
        GooglePurchase purchase = _data as GooglePurchase;
        PurchaseHandler( true, purchase.productId );
    }

    void PurchaseFailed( object _data )
    {
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
        GooglePurchase purchase = _data as GooglePurchase;
        // On failure the plugin may pass either a purchase object or an error string; when the
        // cast gives null, that string is used as the id.
        PurchaseHandler( false, purchase != null ? purchase.productId : _data as string );
    }

    void PurchaseHandler( bool flag, string _productID )
    {
        if ( flag )
        {
            // Ids "1" and "2" are left unconsumed; every other purchased id goes straight to
            // consumption.
            switch (_productID)
            {
                case "1":
                    break;

                case "2" :
                    break;

                default:
                    ConsumeItem(_productID);
                    break;
            }
        }
    }

    public void ConsumeItem(string _productID)
    {
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailed;

        GoogleIAB.consumeProduct( _productID );
    }

    void ConsumeSuccess( GooglePurchase _purchase )
    {
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
        ConsumeHandler( true, _purchase.productId );
    }

    void ConsumeFailed( string _error )
    {
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
        ConsumeHandler( false, _error );
    }

    void ConsumeHandler( bool flag, string _productID )
    {

    }
}
