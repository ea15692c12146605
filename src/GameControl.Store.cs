/*
 * Runs purchases and the monetization UI. World and plane unlocks show a buy panel; confirming
 * marks the item owned in GameData, takes its coin price, records the spend for achievements,
 * refreshes the selection list and saves. Real-money items show the loader, start a purchase
 * inside its callback and leave Back inert until a PopupPurchase alert reports the outcome. The ad
 * helpers link ad display to UI animation calls, and a rewarded video grants one coin. Each alert
 * binds Back to close itself, then to CloseUI.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public partial class GameControl
{
    public void WorldBuy(WorldProperty world)
    {
        GameUI<GameUICoins>.Instance.Show();
        GameUI<GameUIBuyWorld>.Instance.Show(world);
		CustomAndroidAction(()=>{
			WorldBuyClose(world);
		});
        Singleton<GameAnalyticsManager>.Instance.GUIWorldSelection(world,"UnlockClicked");

    }
    public void WorldBuyButton(WorldProperty world)
    {
        GameUI<GameUICoins>.Instance.Hide();
        GameUI<GameUIBuyWorld>.Instance.Hide();
		// AddWorldClear is called for bought worlds too; PlaneBuyButton has no matching step.
		Singleton<GameData>.Instance.AddWorld(world.worldID);
		Singleton<GameData>.Instance.AddWorldClear(world.worldID);
        // The world's unlockCoins price is deducted and the same amount is passed to
        // AchievementManager.UpdateBuy, e.g. a 300-coin world removes 300 and reports 300.
        Singleton<GameData>.Instance.RemoveCoin(world.unlockCoins);
        AchievementManager.Instance.UpdateBuy(world.unlockCoins);
        GameUI<GameUIWorldSelection>.Instance.Refresh();
        // Save runs after AddWorld, AddWorldClear and RemoveCoin, so all three changes are stored
        // by one call.
        Singleton<GameData>.Instance.Save();
        
		CustomAndroidAction(()=>{
			CloseUI();
		});
        Singleton<GameAnalyticsManager>.Instance.PlayerWorldUnlocked(world, "Coins");

    }

    /// <summary>
    /// Leaves the world panel for the coin shop; Back then goes through CloseUI, which on the menu
    /// returns to the title screen rather than the world list.
    /// </summary>
    public void GetMoreCoinFromWorld()
    {
        GameUI<GameUIBuyWorld>.Instance.Hide();
        GameUI<GameUIWorldSelection>.Instance.Hide(
            () =>
            {
                GameUI<GameUIGetCoins>.Instance.Show();
                GameUI<GameUIGetCoins>.Instance.Refresh();
            }
        );
		CustomAndroidAction(()=>{
			CloseUI();
		});
    }

    /// <summary>
    /// Cancelling keeps the world list open, closes only the buy panel and coin counter, and
    /// records the cancel in analytics.
    /// </summary>
    public void WorldBuyClose(WorldProperty world)
    {
        GameUI<GameUICoins>.Instance.Hide();
        GameUI<GameUIBuyWorld>.Instance.Hide();
        
		CustomAndroidAction(()=>{
			CloseUI();
		});
        Singleton<GameAnalyticsManager>.Instance.GUIWorldSelection(world,"UnlockCanceled");
    }



    public void PlaneBuy(PlaneProperty plane)
    {
        GameUI<GameUICoins>.Instance.Show();
        GameUI<GameUIStars>.Instance.Show();
        // Planes show both the coin and star counters while the buy panel is open.
        GameUI<GameUIBuyPlane>.Instance.Show(plane);
        
		CustomAndroidAction(()=>{
			PlaneBuyClose(plane);
		});
        Singleton<GameAnalyticsManager>.Instance.GUIPlaneSelection(plane,"UnlockClicked");
    }
    public void PlaneBuyButton(PlaneProperty plane)
    {

        GameUI<GameUICoins>.Instance.Hide();
        GameUI<GameUIStars>.Instance.Hide();
        GameUI<GameUIBuyPlane>.Instance.Hide();
        Singleton<GameData>.Instance.AddPlane(plane.planeID);
        Singleton<GameData>.Instance.RemoveCoin(plane.unlockCoins);
        AchievementManager.Instance.UpdateBuy(plane.unlockCoins);
        GameUI<GameUIPlaneSelection>.Instance.Refresh();
        Singleton<GameData>.Instance.Save();
        
		CustomAndroidAction(()=>{
			CloseUI();
		});
        Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUnlocked(plane, "Coins");

    }

    public void GetMoreCoinFromPlane()
    {
        GameUI<GameUIStars>.Instance.Hide();
        GameUI<GameUIBuyPlane>.Instance.Hide();
        GameUI<GameUIPlaneSelection>.Instance.Hide(
            () =>
            {
                GameUI<GameUIGetCoins>.Instance.Show();
                GameUI<GameUIGetCoins>.Instance.Refresh();
            }
        );
		CustomAndroidAction(()=>{
			CloseUI();
		});
    }
    public void PlaneBuyClose(PlaneProperty plane)
    {
        GameUI<GameUICoins>.Instance.Hide();
        GameUI<GameUIStars>.Instance.Hide();
        GameUI<GameUIBuyPlane>.Instance.Hide();
        
		CustomAndroidAction(()=>{
			CloseUI();
		});
        Singleton<GameAnalyticsManager>.Instance.GUIPlaneSelection(plane,"UnlockCanceled");
    }

    public void Localization()
    {
        GameUI<GameUILocalization>.Instance.Show();
		CustomAndroidAction(()=>{
			LocalizationClose();
		});
    }
    public void LocalizationClose()
    {
        GameUI<GameUILocalization>.Instance.Hide();
        
		CustomAndroidAction(()=>{
			CloseUI();
		});
    }

	public void ChartboostsShowAdsInGame(Action callback = null)
	{
        // Players who hold the RemoveAds achievement skip the ad but still get callback.
        if(Singleton<GameData>.Instance.GetAchievement("RemoveAds", false))
        {
            if(callback!=null)
                callback();
            return;
        }

		// ShowEvent and HideEvent are assigned again on every call, linking the ad's appearance to
		// GameUIManager.StartAnimate and its dismissal to StopAnimate.
		JalnovexChartboost.Instance.ShowEvent = ()=>{
			GameUIManager.StartAnimate();
		};
		JalnovexChartboost.Instance.HideEvent = ()=>{
			GameUIManager.StopAnimate();
		};
		// callback runs whatever isSuccess reports, so the caller continues after a failed ad too.
		JalnovexChartboost.Instance.ShowAds((isSuccess)=>{

			if(callback!=null)
				callback();
		});
	}

	public void ChartboostShowVideoAds()
	{
		// Music pauses with no fade (0 seconds) before the video.
		SoundManager.PauseBGM(0f);
		GameUI<GameUILoader>.Instance.Show();
		JalnovexChartboost.Instance.ShowEvent = ()=>{
			GameUIManager.StartAnimate();
		};
		JalnovexChartboost.Instance.HideEvent = ()=>{
			GameUIManager.StopAnimate();
		};
		// The first callback undoes the music pause and loader and logs a cancel when isSuccess is
		// false; the second is where the reward happens, adding one coin, saving and updating the
		// counter.
		JalnovexChartboost.Instance.ShowVideoAds((isSuccess)=>{
			SoundManager.UnpauseBGM();
			GameUI<GameUIGetCoins>.Instance.Refresh();
			GameUI<GameUILoader>.Instance.Hide();
			if(!isSuccess){
				Singleton<GameAnalyticsManager>.Instance.IAP("FreeCoins","WatchCancel");
				Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("FreeCoins","BuyCanceled");
			}
		},()=>{
			Singleton<GameAnalyticsManager>.Instance.IAP("FreeCoins","WatchSuccess");
			Singleton<GameData>.Instance.AddCoin(1);
			Singleton<GameData>.Instance.Save();
			GameUI<GameUICoins>.Instance.UpdateCoins();
		});
	}


	public void NoAds()
	{
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("STORE_PURCHASE_NOCOIN"),GarnoviaLocalization.Get("DAILYLOGIN_DONE"),()=>{NoBuyCoinsHide();});
		CustomAndroidAction(()=>{NoBuyCoinsHide();});
		// Also calls ForceCache, the same call Start makes once the ad service is initialized.
		JalnovexChartboost.Instance.ForceCache();
	}

	public void NoBuy()
	{
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("STORE_PURCHASE_NOBUY"),GarnoviaLocalization.Get("DAILYLOGIN_DONE"),()=>{NoBuyCoinsHide();});
		CustomAndroidAction(()=>{NoBuyCoinsHide();});
		// Also reruns InternetAction, which queries products again when the store list is missing
		// or empty.
		InternetAction();
	}
	public void AlreadyBuy()
	{
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("STORE_PURCHASE_ALREADYBUY"),GarnoviaLocalization.Get("DAILYLOGIN_DONE"),()=>{NoBuyCoinsHide();});
		CustomAndroidAction(()=>{NoBuyCoinsHide();});
	}
	public void NoBuyCoinsHide()
	{
		GameUI<GameUIAlert>.Instance.Hide();
		CustomAndroidAction(()=>{
			CloseUI();
		});

	}


	public void GetFreeCoins()
	{
        ChartboostShowVideoAds();
		Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("FreeCoins","BuyClicked");

	}

	public void Get25Coins()
	{
		GameUI<GameUILoader>.Instance.Show(()=>{
			// Coin packs use MonetizationPurchaseAndConsume; remove-ads and the all-world and
			// all-plane bundles use MonetizationPurchase.
			Singleton<GameData>.Instance.MonetizationPurchaseAndConsume("new25coins");
			Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("25Coins","BuyClicked");
		});
		// Back is bound to a handler that only plays the click sound, so it cannot close the
		// loader while the purchase is pending; PopupPurchaseSuccessful or PopupPurchaseFailed
		// rebinds it.
		CustomAndroidAction(null);
	}
	public void Get100Coins()
	{
		GameUI<GameUILoader>.Instance.Show(()=>{
			Singleton<GameData>.Instance.MonetizationPurchaseAndConsume("new100coins");
			Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("100Coins","BuyClicked");
		});
		CustomAndroidAction(null);
	}
	public void Get400Coins()
	{
		GameUI<GameUILoader>.Instance.Show(()=>{
			Singleton<GameData>.Instance.MonetizationPurchaseAndConsume("new400coins");
			Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("400Coins","BuyClicked");
		});

		CustomAndroidAction(null);
	}
	public void GetRemoveAdsCoins()
	{
		GameUI<GameUILoader>.Instance.Show(()=>{
			Singleton<GameData>.Instance.MonetizationPurchase("newremoveads");
			Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("RemoveAds","BuyClicked");
		});

		CustomAndroidAction(null);
	}
	public void GetAllWorld()
	{
		GameUI<GameUILoader>.Instance.Show(()=>{
			Singleton<GameData>.Instance.MonetizationPurchase("allworld");
			Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("AllWorlds","BuyClicked");
		});
		CustomAndroidAction(null);
	}
	public void GetAllPlane()
	{
		GameUI<GameUILoader>.Instance.Show(()=>{
			Singleton<GameData>.Instance.MonetizationPurchase("allplane");
			Singleton<GameAnalyticsManager>.Instance.GUIGetCoins("AllPlanes","BuyClicked");
		});
	
		CustomAndroidAction(null);
	}



	public void PopupPurchaseSuccessful()
	{
		GameUI<GameUILoader>.Instance.Hide();
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("STORE_PURCHASE_SUCCESS"),GarnoviaLocalization.Get("DAILYLOGIN_DONE"),()=>{PopupPurchaseClose();});
		CustomAndroidAction(()=>{PopupPurchaseClose();});
	}
	public void PopupPurchaseFailed()
	{
		GameUI<GameUILoader>.Instance.Hide();
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("STORE_PURCHASE_FAILED"),GarnoviaLocalization.Get("DAILYLOGIN_DONE"),()=>{PopupPurchaseClose();});
		CustomAndroidAction(()=>{PopupPurchaseClose();});
	}
	/// <summary>
	/// Both purchase outcomes end here, with Back then leading to CloseUI.
	/// </summary>
	public void PopupPurchaseClose()
	{
		GameUI<GameUIAlert>.Instance.Hide();
		CustomAndroidAction(()=>{
			CloseUI();
		});
	}
}
