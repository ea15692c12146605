/*
 * Coin store panel offering free coins through a rewarded video, three coin packs and three
 * one-time unlocks: remove ads, all worlds and all planes. Refresh decides which offers are
 * usable, UpdateLocalization fills the texts and displayed prices, and each button plays a sound
 * and forwards to one GameControl method. Show and Hide share the usual isAnimate gate, which
 * OnAnimationCallback releases after running the callback passed to the latest Show or Hide.
 * Closing goes to CloseUI or to ContinueReturn depending on NewGameManager.IsInGameplay.
 */
using UnityEngine;

public class GameUIGetCoins : MonoBehaviour
{
	[SerializeField]
	private Animator anim;

	/// <summary>
	/// Holds the callback from the latest Show or Hide; when it is null nothing extra runs after
	/// the animation.
	/// </summary>
	private System.Action animationCallback;
	
	private bool isAnimate;

	[SerializeField]
	private UIButton buttonGetFreeCoin;

	[SerializeField]
	private UIButton buttonGet25Coin;

	[SerializeField]
	private UIButton buttonGet100Coin;

	[SerializeField]
	private UIButton buttonGet400Coin;

	[SerializeField]
	private UIButton buttonGetRemoveAds;

	[SerializeField]
	private UIButton buttonUnlockAllWorlds;

	[SerializeField]
	private UIButton buttonUnlockAllPlanes;


	/// <summary>
	/// Each widgetNo object is an overlay that is active exactly when the matching button is
	/// disabled; every branch of Refresh sets the pair together.
	/// </summary>
	[SerializeField]
	private GameObject widgetNoFreeCoin;

	[SerializeField]
	private GameObject widgetNo25Coin;

	[SerializeField]
	private GameObject widgetNo100Coin;

	[SerializeField]
	private GameObject widgetNo400Coin;

	[SerializeField]
	private GameObject widgetNoRemoveAds;

	[SerializeField]
	private GameObject widgetNoUnlockAllWorlds;

	[SerializeField]
	private GameObject widgetNoUnlockAllPlanes;

	
	[SerializeField]
	private LocalizationKey LCK_Header;


	[SerializeField]
	private LocalizationKey LCK_Get1Coin;

	[SerializeField]
	private LocalizationKey LCK_Get1CoinButton;


	[SerializeField]
	private LocalizationKey LCK_Get25Coin;

	[SerializeField]
	private LocalizationKey LCK_Get25CoinButton;


	[SerializeField]
	private LocalizationKey LCK_Get100Coin;

	[SerializeField]
	private LocalizationKey LCK_Get100CoinButton;


	[SerializeField]
	private LocalizationKey LCK_Get400Coin;

	[SerializeField]
	private LocalizationKey LCK_Get400CoinButton;


	[SerializeField]
	private LocalizationKey LCK_RemoveAds;

	[SerializeField]
	private LocalizationKey LCK_RemoveAdsButton;


	[SerializeField]
	private LocalizationKey LCK_UnlockAllWorlds;
	
	[SerializeField]
	private LocalizationKey LCK_UnlockAllWorldsButton;


	[SerializeField]
	private LocalizationKey LCK_UnlockAllPlanes;

	[SerializeField]
	private LocalizationKey LCK_UnlockAllPlanesButton;


	/// <summary>
	/// Section headers for the one-time items and for the coin packs.
	/// </summary>
	[SerializeField]
	private LocalizationKey LCK_HeaderItemManaged;

	[SerializeField]
	private LocalizationKey LCK_HeaderItemCoins;


	private void Awake()
	{
		GameUI<GameUIGetCoins>.Instance = this;
	}

	/// <summary>
	/// Show does not call Refresh, so button states reflect whenever Refresh last ran.
	/// </summary>
	public void Show(System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsShowing("GetCoin"))
			return;
		isAnimate = true;

		animationCallback = callback;
		
		GameUIManager.Show("GetCoin");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowGetCoin");
	}

	public void Hide(System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (!GameUIManager.IsShowing("GetCoin"))
			return;
		isAnimate = true;

		animationCallback = callback;

		GameUIManager.Hide("GetCoin");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideGetCoin");
	}

	public void OnAnimationCallback()
	{
		if (!isAnimate)
			return;
		// The flag is cleared before the callback, so the callback may open or close the panel
		// again.
		isAnimate = false;

		if (animationCallback != null)
			animationCallback();
		GameUIManager.StopAnimate();
	}
	
	public void Refresh()
	{
		// Both flags are read once, so every offer below is judged against the same network and
		// version state.
		bool isConnectedToInternet = NetworkAbility.isNetworkAvailable;
		bool isLatest = VersionControl.isLatest;

		// The free coin offer depends only on a video ad being cached, not on the network or
		// version checks.
		if (JalnovexChartboost.Instance.isCacheVideoAds)
		{
			buttonGetFreeCoin.isEnabled = true;
			widgetNoFreeCoin.SetActive(false);
		}
		else
		{
			buttonGetFreeCoin.isEnabled = false;
			widgetNoFreeCoin.SetActive(true);
		}

		// A coin pack is enabled only when all three hold: the store lists the item, a network
		// connection exists and the app is the latest version. Any one failing disables the pack.
		if (JalnovexAndroidIAP.IsItemAvailable("new25coins") && isConnectedToInternet && isLatest)
		{
			buttonGet25Coin.isEnabled = true;
			widgetNo25Coin.SetActive(false);
		}
		else
		{
			buttonGet25Coin.isEnabled = false;
			widgetNo25Coin.SetActive(true);
		}

		if (JalnovexAndroidIAP.IsItemAvailable("new100coins") && isConnectedToInternet && isLatest)
		{
			buttonGet100Coin.isEnabled = true;
			widgetNo100Coin.SetActive(false);
		}
		else
		{
			buttonGet100Coin.isEnabled = false;
			widgetNo100Coin.SetActive(true);
		}

		if (JalnovexAndroidIAP.IsItemAvailable("new400coins") && isConnectedToInternet && isLatest)
		{
			buttonGet400Coin.isEnabled = true;
			widgetNo400Coin.SetActive(false);
		}
		else
		{
			buttonGet400Coin.isEnabled = false;
			widgetNo400Coin.SetActive(true);
		}

		// Ownership is checked first, so an item the player already owns stays disabled even when
		// the store lists it.
		if (Singleton<GameData>.Instance.GetAchievement("RemoveAds") == true)
		{
			buttonGetRemoveAds.isEnabled = false;
			widgetNoRemoveAds.SetActive(true);
		}
		else if ((JalnovexAndroidIAP.IsItemAvailable("newremoveads") || JalnovexAndroidIAP.IsItemAvailable("managedremoveads"))
		         && isConnectedToInternet && isLatest)
		{
			// Remove ads counts as available when either of its two product IDs is listed.
			buttonGetRemoveAds.isEnabled = true;
			widgetNoRemoveAds.SetActive(false);
		}
		else
		{
			buttonGetRemoveAds.isEnabled = false;
			widgetNoRemoveAds.SetActive(true);
		}

		// Same three-way order as remove ads: owned, then purchasable, otherwise unavailable.
		if (Singleton<GameData>.Instance.GetAchievement("AllWorlds") == true)
		{
			buttonUnlockAllWorlds.isEnabled = false;
			widgetNoUnlockAllWorlds.SetActive(true);
		}
		else if (JalnovexAndroidIAP.IsItemAvailable("allworld") && isConnectedToInternet && isLatest)
		{
			buttonUnlockAllWorlds.isEnabled = true;
			widgetNoUnlockAllWorlds.SetActive(false);
		}
		else
		{
			buttonUnlockAllWorlds.isEnabled = false;
			widgetNoUnlockAllWorlds.SetActive(true);
		}

		if (Singleton<GameData>.Instance.GetAchievement("AllPlanes") == true)
		{
			buttonUnlockAllPlanes.isEnabled = false;
			widgetNoUnlockAllPlanes.SetActive(true);
		}
		else if (JalnovexAndroidIAP.IsItemAvailable("allplane") && isConnectedToInternet && isLatest)
		{
			buttonUnlockAllPlanes.isEnabled = true;
			widgetNoUnlockAllPlanes.SetActive(false);
		}
		else
		{
			buttonUnlockAllPlanes.isEnabled = false;
			widgetNoUnlockAllPlanes.SetActive(true);
		}
	}

	/// <summary>
	/// Prices are fixed strings passed into the text, not read from the store, so a store price
	/// change needs a matching edit here.
	/// </summary>
	public void UpdateLocalization()
	{
		LCK_Header.Set("STORE_HEADER");
		LCK_Get1Coin.Set("STORE_FREE", "1");
		LCK_Get1CoinButton.Set("STORE_BUTTON_FREE");
		// Each coin pack line reuses an achievement progress key, with the pack size as its
		// argument.
		LCK_Get25Coin.Set("ACHIEVE_TOTALCOINS_PROGRESS", "25");
		LCK_Get25CoinButton.Set("STORE_BUTTON_PAY1", "0.99");
		LCK_Get100Coin.Set("ACHIEVE_TOTALCOINS_PROGRESS", "100");
		LCK_Get100CoinButton.Set("STORE_BUTTON_PAY1", "2.99");
		LCK_Get400Coin.Set("ACHIEVE_TOTALCOINS_PROGRESS", "400");
		LCK_Get400CoinButton.Set("STORE_BUTTON_PAY1", "9.99");
		LCK_RemoveAds.Set("STORE_REMOVEAD");
		LCK_RemoveAdsButton.Set("STORE_BUTTON_PAY1", "2.99");
		LCK_UnlockAllPlanes.Set("STORE_ALLPLANES");
		LCK_UnlockAllPlanesButton.Set("STORE_BUTTON_PAY1", "4.99");
		LCK_UnlockAllWorlds.Set("STORE_ALLWORLD");
		LCK_UnlockAllWorldsButton.Set("STORE_BUTTON_PAY1", "4.99");
		LCK_HeaderItemManaged.Set("STORE_ITEM_MANAGED");
		LCK_HeaderItemCoins.Set("COINS");
	}

	#region Button Listener
	/// <summary>
	/// Outside gameplay the store closes through CloseUI; during gameplay ContinueReturn is used
	/// instead.
	/// </summary>
	public void OnButtonClosePressed()
	{
		// Every handler in this region starts with these two guards, so no press is acted on while
		// this panel or any other is animating.
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Button");
		if (!Singleton<NewGameManager>.Instance.IsInGameplay)
			Singleton<GameControl>.Instance.CloseUI();
		else
			Singleton<GameControl>.Instance.ContinueReturn();
	}


	//Free Coins

	public void OnButtonGetFreeCoinPressed()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");

		// Whether a video is ready is checked only by Refresh through the button's enabled state;
		// this call does not check it.
		Singleton<GameControl>.Instance.GetFreeCoins();
	}
	
	//Remove Ads

	public void OnButtonNoAdsPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");

		Singleton<GameControl>.Instance.NoAds();
	}
	
	
	//Buying coin

	public void OnButtonNoBuyCoinsPressed()
	{	
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX ("Accept");

		// Without a network connection the player gets the no-internet message instead of NoBuy.
		if (NetworkAbility.isNetworkAvailable)
		{
			Singleton<GameControl>.Instance.NoBuy();
		}
		else
		{
			Singleton<GameControl>.Instance.ShowNoInternet();
		}
	}

	//Buying no ads

	public void OnButtonNoBuyRemoveAdsPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX ("Accept");
		// Checks run in order: an owned item reports AlreadyBuy, and otherwise the network state
		// decides between NoBuy and ShowNoInternet.
		if (Singleton<GameData>.Instance.GetAchievement("RemoveAds") == true)
		{
			Singleton<GameControl>.Instance.AlreadyBuy();
		}
		else if (NetworkAbility.isNetworkAvailable)
			Singleton<GameControl>.Instance.NoBuy();
		else
			Singleton<GameControl>.Instance.ShowNoInternet();
	}
	
	//Buying all planes

	public void OnButtonNoBuyAllPlanesPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX ("Accept");
		// Same order as the remove-ads handler, keyed on the AllPlanes achievement.
		if (Singleton<GameData>.Instance.GetAchievement("AllPlanes") == true)
		{
			Singleton<GameControl>.Instance.AlreadyBuy();
		}
			
		else if (NetworkAbility.isNetworkAvailable)
			Singleton<GameControl>.Instance.NoBuy();
		else
			Singleton<GameControl>.Instance.ShowNoInternet();
	}
	
	//Buying all worlds
	public void OnButtonNoBuyAllWorldsPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		//if already has all world tell player they already has them
		if (Singleton<GameData>.Instance.GetAchievement("AllWorlds") == true)
		{
			Singleton<GameControl>.Instance.AlreadyBuy();
		}
			
		else if (NetworkAbility.isNetworkAvailable)
			Singleton<GameControl>.Instance.NoBuy();
		else
			Singleton<GameControl>.Instance.ShowNoInternet();
	}

	//Get 25 coins

	public void OnButtonGet25CoinPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		// This panel makes no availability check of its own here; only Refresh disabling the
		// button keeps unusable packs from being pressed.
		Singleton<GameControl>.Instance.Get25Coins();
	}
	
	//Get 100 coins

	public void OnButtonGet100CoinPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		
		Singleton<GameControl>.Instance.Get100Coins();
	}
	
	//Get 400 coins

	public void OnButtonGet400CoinPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		
		Singleton<GameControl>.Instance.Get400Coins();
	}
	
	//Get remove ADS coins

	public void OnButtonGetRemoveAdsPressed()
	{			
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		
		// Forwards the remove-ads purchase; ownership is checked here only through the button
		// state that Refresh set.
		Singleton<GameControl>.Instance.GetRemoveAdsCoins();		
	}
	
	//Get all world

	public void OnButtonAllWorldPressed()
	{	
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		
		// As with remove ads, ownership of all worlds is checked only through Refresh's button
		// state.
		Singleton<GameControl>.Instance.GetAllWorld();	
	}
	
	//Get all plane

	public void OnButtonAllPlanePressed()
	{	
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		
		// Ownership of all planes is checked only through the button state that Refresh set.
		Singleton<GameControl>.Instance.GetAllPlane();	
	}

	#endregion
}
