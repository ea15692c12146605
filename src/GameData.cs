/*
 * Owns the live copy of the player's progress alongside the plane, world and achievement tables,
 * and offers the calls that read or change coins, stars, unlocks, status counters and achievement
 * flags. Awake sets the instance and the prefs crypto key, then Load fills playerData; Start then
 * runs CheckLogin, so any use of playerData before Awake finds it null. Changes stay in memory
 * until Save writes them through ObscuredPrefs. Callbacks from the Android billing wrapper also
 * land here, turning product ids into achievement flags, coins and unlocks before saving.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameData : Singleton<GameData> {
	public bool IsDataLoaded = false;
	public bool IsGameLoaded = false;
	/// <summary>
	/// Load replaces this object as a whole; every other member assumes it is non-null, so nothing
	/// here may run before Awake.
	/// </summary>
	public PlayerData playerData { get; private set; }
	
	[SerializeField] private PlaneData _planeData;
	public PlaneData planeData {
		get { return this._planeData; }
	}

	[SerializeField] private WorldData _worldData;
	public WorldData worldData {
		get { return this._worldData; }
	}

	[SerializeField] private AchievementData _achievementData;
	public AchievementData achievementData {
		get { return this._achievementData; }
	}

	private string encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
	
	void Awake() {
		Singleton<GameData>.Instance = this;

		
		// Stored player data is read and written with this key, so it has to be in place before
		// Load runs below.
		ObscuredPrefs.SetNewCryptoKey(encryptionKey);

		this.IsDataLoaded = false;
		this.Load();
	}

	void Start() {
		this.CheckLogin();
	}

	/// <summary>
	/// Looks first for a legacy plain PlayerPrefs record. If one exists, it is parsed as
	/// OldPlayerData, converted, written back through ObscuredPrefs and saved, and then the
	/// obscured record is read like any other. With no saved record at all, the player starts from
	/// UnobscuredPlayerData defaults, owning plane 0 and world 0.
	/// </summary>
	public void Load() {
		string json = PlayerPrefs.GetString("PlayerData");

		if (string.IsNullOrEmpty(json) == false) {
			OldPlayerData data = LitJson.JsonMapper.ToObject<OldPlayerData>(json);
			UnobscuredPlayerData targetData = data.ToUnobscuredPlayerData();

			PlayerData sourceData = targetData.Obscured();

			// DeleteAll clears every PlayerPrefs key, not only the legacy record, so the game
			// version and option keys are also removed during this conversion.
			PlayerPrefs.DeleteAll();
			ObscuredPrefs.preservePlayerPrefs = true;

			string convertedJson = LitJson.JsonMapper.ToJson(sourceData.UnObscured());
			ObscuredPrefs.SetString("PlayerData", convertedJson);
			ObscuredPrefs.Save();
		} 
		
		ObscuredPrefs.preservePlayerPrefs = true;
		// Whether the record came from the conversion above or from an earlier Save, it is read
		// back here, so both paths end in the same parsing.
		string savedJson = ObscuredPrefs.GetString("PlayerData");
		if (string.IsNullOrEmpty(savedJson) == false) {
			UnobscuredPlayerData data = LitJson.JsonMapper.ToObject<UnobscuredPlayerData>(savedJson);
			this.playerData = data.Obscured();
		} else {
			this.playerData = new UnobscuredPlayerData().Obscured();
		}

		this.IsDataLoaded = true;

		GarnoviaGameAnalytics.SubmitDesignData("Player:Coins", this.playerData.Coins);
		GarnoviaGameAnalytics.SubmitDesignData("Player:Stars", this.playerData.Stars);
		GarnoviaGameAnalytics.SubmitDesignData("Player:PlaneSelected", this.playerData.PlaneID);
		// WorldSelected is reported only when the saved WorldID matches an entry in worldData; an
		// id with no table entry sends nothing.
		foreach(WorldProperty wp in this.worldData.worldProperty) {
			if (this.playerData.WorldID == wp.worldID) {
				GarnoviaGameAnalytics.SubmitDesignData("Player:WorldSelected", wp.worldID);
				break;
			}
		}

		// The Cheater flag is reported as 1 or 0 on every load, so analytics sees players who were
		// never flagged as well.
		if(this.GetAchievement("Cheater")) {
			GarnoviaGameAnalytics.SubmitDesignData("Player:Cheater", 1);
		} else {
			GarnoviaGameAnalytics.SubmitDesignData("Player:Cheater", 0);
		}
	}

	public void Save() {
		// Serializes the UnobscuredPlayerData copy, since that is the plain-int shape LitJson
		// maps; ObscuredPrefs and PlayerPrefs are then flushed separately.
		string json = LitJson.JsonMapper.ToJson(this.playerData.UnObscured());
		ObscuredPrefs.SetString("PlayerData", json);
		
		//ObscuredPrefs needs to save manually
		ObscuredPrefs.Save();

		//Save GameData's version.
		PlayerPrefs.SetInt("GameDataVersion", 3);
		
		PlayerPrefs.Save();

	}
	
	/// <summary>
	/// Check login.
	/// Calculate the dailyLogin of player.
	/// 1. Before yesterday.
	/// DailyLogin = 1,
	/// Coins + 1,
	/// Last online timestamp = TimeStamp.Now; 
	/// 2. Yesterday online.
	/// DailyLogin++,
	/// Coins + 1,
	/// Last online timestamp = TimeStamp.Now;
	/// 3. Today online already.
	/// DailyLogin not change
	/// Coins not change,
	/// Last online timestamp = TimeStamp.Now;
	/// 4. First online.
	/// DailyLogin = 1,
	/// Last online timestamp = TimeStamp.Now;
	/// </summary>
	public void CheckLogin() {
		// Compares the stored login against the day boundaries from TimeStamp. For example, a
		// stamp from yesterday afternoon matches the second branch, so DailyLogin goes from 3 to 4
		// and one coin is added. A stamp from earlier today matches no branch, and only the
		// timestamp is refreshed below.
		long lastOnlineTimestamp = this.GetLoginTimestamp();
		// A stored stamp beyond the start of tomorrow lies ahead of the device clock. The player
		// is flagged Cheater and saved at once, and the stamp is still reset to now below.
		if(lastOnlineTimestamp > TimeStamp.Tomorrow) {
			SetAchievement("Cheater", true);
			Singleton<GameAnalyticsManager>.Instance.PlayerHacker("DailyHack");
			Save();
		} else if(lastOnlineTimestamp >= TimeStamp.Yesterday && lastOnlineTimestamp < TimeStamp.Today) {
			//yesterday
			int daily = GetStatus("DailyLogin");
			daily++;
			SetStatus("DailyLogin", daily);
			AchievementManager.Instance.UpdateLogin();
			Singleton<GameControl>.Instance.DailyLoginShow(1);
			AddCoin(1);
		} else if (lastOnlineTimestamp < TimeStamp.Yesterday && lastOnlineTimestamp > 0) {
			//Before yesterday
			AchievementManager.Instance.UpdateLogin();
			Singleton<GameControl>.Instance.DailyLoginShow(1);
			AddCoin(1);
			SetStatus("DailyLogin", 1);
		} else if (lastOnlineTimestamp == 0) {
			//first time
			SetStatus("DailyLogin", 1);
		}
		// Runs after every branch, including the cheater one; the cast is needed because
		// LastLoginTimestamp holds an int.
		SetLoginTimestamp((int)TimeStamp.Now);
		Save();
	}

	/// <summary>
	/// Mathf.Clamp with a minimum of 0 turns a negative amount into 0, so AddCoin never lowers the
	/// balance: AddCoin(-5) adds 0, while AddCoin(25) adds 25.
	/// </summary>
	public void AddCoin(int amout) {
		int coinAdd = Mathf.Clamp(amout, 0, amout);
		this.playerData.Coins += coinAdd;
	}

	/// <summary>
	/// Negative amounts also clamp to 0, and removing more than the balance floors it at 0: with 10
	/// coins, RemoveCoin(15) leaves 0 rather than -5.
	/// </summary>
	public void RemoveCoin(int amout) {
		int coinRemoved = Mathf.Clamp(amout, 0, amout);
		if (coinRemoved > this.playerData.Coins) {
			this.playerData.Coins = 0;
		} else {
			this.playerData.Coins -= coinRemoved;
		}
	}

	public void AddStar(int amout) {
		int starAdd = Mathf.Clamp(amout, 0, amout);
		this.playerData.Stars += starAdd;
	}

	/// <summary>
	/// A missing key returns defaultValue without adding an entry, while SetStatus inserts or
	/// overwrites; this is why DailyLogin reads as 0 before its first set.
	/// </summary>
	public int GetStatus(string key, int defaultValue = 0) {
		if(this.playerData.Status.ContainsKey(key) == true) {
			return this.playerData.Status[key];
		} else {
			return defaultValue;
		}
	}

	public void SetStatus(string key, int val) {
		if(this.playerData.Status.ContainsKey(key) == true) {
			this.playerData.Status[key] = val;
		} else {
			this.playerData.Status.Add(key, val);
		}
	}

	/// <summary>
	/// Follows the same lookup rule as GetStatus, applied to the boolean flags used for purchases,
	/// world clears and the Cheater marker.
	/// </summary>
	public bool GetAchievement(string key, bool defaultValue = false) {
		if(this.playerData.Achievement.ContainsKey(key) == true) {
			return this.playerData.Achievement[key];
		} else {
			return defaultValue;
		}
	}

	public void SetAchievement(string key, bool val) {
		if(this.playerData.Achievement.ContainsKey(key) == true) {
			this.playerData.Achievement[key] = val;
		} else {
			this.playerData.Achievement.Add(key, val);
		}
	}

	public bool ContainPlane (int id) {
		if(this.playerData.PlaneList.Contains(id)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds an id only once, so PlaneList never holds duplicates from repeated unlocks or restored
	/// purchases.
	/// </summary>
	public void AddPlane(int id) {
		if(this.playerData.PlaneList.Contains(id) == false) {
			this.playerData.PlaneList.Add(id);
		}
	}

	public bool ContainWorld (int id) {
		if(this.playerData.WorldList.Contains(id)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Like AddPlane, this keeps WorldList free of duplicate ids.
	/// </summary>
	public void AddWorld(int id) {
		if(this.playerData.WorldList.Contains(id) == false) {
			this.playerData.WorldList.Add(id);
		}
	}

	/// <summary>
	/// Worlds marked isComingSoon are skipped; every other world is added to WorldList and has its
	/// Cleared achievements set through AddWorldClear.
	/// </summary>
	public void UnlockAllWorldByPurchase() {
		foreach(WorldProperty wp in this.worldData.worldProperty) {
			if(wp.isComingSoon) {
				continue;
			}
			this.AddWorld(wp.worldID);
			this.AddWorldClear(wp.worldID);
		}
	}

	/// <summary>
	/// Planes that are hidden or coming soon are skipped, so buying all planes does not grant them.
	/// </summary>
	public void UnlockAllPlanesByPurchase() {
		foreach(PlaneProperty pp in this.planeData.planeProperty) {
			if(pp.isComingSoon == true || pp.isHidden == true) {
				continue;
			}
			this.AddPlane(pp.planeID);
		}
	}

	/// <summary>
	/// Marks as cleared every world whose unlockNextWorldID lists id, that is, the worlds leading
	/// to it. For example, if world 1 lists 2 among its next worlds, AddWorldClear(2) sets
	/// "Cleared" plus world 1's worldName to true.
	/// </summary>
	public void AddWorldClear(int id) {

		foreach(WorldProperty worldProperty in this.worldData.worldProperty) {
			//unlockNextWorldID =此王国的下个王国
			foreach(int nextWorldID in worldProperty.unlockNextWorldID) {
				if(nextWorldID == id) {
					Singleton<GameData>.Instance.SetAchievement("Cleared" + worldProperty.worldName, true);
				}
			}
		}
	}

	/// <summary>
	/// Linear search that returns null when no world has this id, so callers must check the result.
	/// </summary>
	public WorldProperty GetWorld(int id) {
		foreach(WorldProperty worldProperty in this.worldData.worldProperty) {
			if(worldProperty.worldID == id) {
				return worldProperty;
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the world clear string.
	/// 已获得 "id" 的王国 为了解锁 string world
	/// 回传 string world
	/// </summary>
	/// <returns>The world clear string.</returns>
	/// <param name="id">Identifier.</param>
	public string GetWorldClearString(int id) {
		// Joins with commas the localized names of every world that lists id as a next world, and
		// returns an empty string when none does. Two such worlds give "NameA,NameB" with no
		// trailing comma, because only the names after the first get a leading comma.
		string str = string.Empty;
		bool isFirst = false;
		foreach(WorldProperty worldProperty in this.worldData.worldProperty) {
			foreach(int nextWorldID in worldProperty.unlockNextWorldID) {
				if(nextWorldID == id) {
					if(isFirst == false) {
						isFirst = true;
					} else {
						str += ",";
					}
					str += GarnoviaLocalization.Get(worldProperty.worldNameKey);
				}
			}
		}
		return str;
	}

	/// <summary>
	/// The stored value is an int, widened here to long for the comparisons in CheckLogin;
	/// SetLoginTimestamp therefore takes an int.
	/// </summary>
	public long GetLoginTimestamp() {
		return this.playerData.LastLoginTimestamp; 
	}

	public void SetLoginTimestamp(int timestamp) {
		this.playerData.LastLoginTimestamp = timestamp; 
	}

	public void MonetizationQuery() {
		// The result arrives later, in QueryHandle.
		JalnovexAndroidIAP.Query(QueryHandle);
	}

	/// <summary>
	/// Reapplies owned products: either remove-ads id sets RemoveAds, and AllWorlds or AllPlanes
	/// unlock content only when their flag was not already set, so repeated queries do not redo the
	/// unlocks. A failed query changes nothing, and nothing is saved here.
	/// </summary>
	private void QueryHandle(bool isSuccess, List<GooglePurchase> items) {
		if(isSuccess) {
			GameUI<GameUIGetCoins>.Instance.Refresh();
			
			foreach(GooglePurchase item in items) {
				if(item.productId == "managedremoveads" && item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
					Singleton<GameData>.Instance.SetAchievement("RemoveAds", true);
				} else if(item.productId == "newremoveads" && item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
					Singleton<GameData>.Instance.SetAchievement("RemoveAds", true);
				} else if(item.productId == "allworld" && item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
					if(Singleton<GameData>.Instance.GetAchievement("AllWorlds") == false) {
						Singleton<GameData>.Instance.SetAchievement("AllWorlds", true);
						this.UnlockAllWorldByPurchase();
					}
				} else if(item.productId == "allplane" && item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
					if(Singleton<GameData>.Instance.GetAchievement("AllPlanes") == false) {
						Singleton<GameData>.Instance.SetAchievement("AllPlanes", true);
						this.UnlockAllPlanesByPurchase();
					}
					Singleton<GameData>.Instance.SetAchievement("AllPlanes", true);
				}
			}
		}
	}


	public void MonetizationPurchaseAndConsume(string productID) {
		JalnovexAndroidIAP.PurchaseAndConsume(productID, PurchaseAndConsumeHandle);
		
	}
	/// <summary>
	/// Handles consumable packs; each coin product adds its amount through AddCoin and refreshes
	/// the coin display. Any successful result, even for an unlisted product id, shows the success
	/// popup and saves. The coin shop is refreshed whether or not the purchase succeeded.
	/// </summary>
	public void PurchaseAndConsumeHandle(bool isSuccess, GooglePurchase item) {
		if(isSuccess) {
			Singleton<GameControl>.Instance.PopupPurchaseSuccessful();
			if(item.productId == "new25coins") {
				Singleton<GameData>.Instance.AddCoin(25);
				GameUI<GameUICoins>.Instance.UpdateCoins();
				SoundManager.PlaySFX("Accept");
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:25Coins", "USD", 99);
				Singleton<GameAnalyticsManager>.Instance.IAP("25Coins", "BuySuccess");

			} else if(item.productId == "new100coins") {
				Singleton<GameData>.Instance.AddCoin(100);
				GameUI<GameUICoins>.Instance.UpdateCoins();
				SoundManager.PlaySFX("Accept");
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:100Coins", "USD", 299);
				Singleton<GameAnalyticsManager>.Instance.IAP("100Coins", "BuySuccess");

			} else if(item.productId == "new400coins") {
				Singleton<GameData>.Instance.AddCoin(400);
				GameUI<GameUICoins>.Instance.UpdateCoins();
				SoundManager.PlaySFX("Accept");
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:400Coins", "USD", 999);
				Singleton<GameAnalyticsManager>.Instance.IAP("400Coins", "BuySuccess");

			} else if(item.productId == "newremoveads") {
				Singleton<GameData>.Instance.SetAchievement("RemoveAds", true);
				SoundManager.PlaySFX("Accept");
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:RemoveAds", "USD", 299);
				Singleton<GameAnalyticsManager>.Instance.IAP("RemoveAds", "BuySuccess");

			} else if(item.productId == "allworld") {
				Singleton<GameData>.Instance.SetAchievement("AllWorlds", true);
				this.UnlockAllWorldByPurchase();
				SoundManager.PlaySFX("Accept");
				GameUI<GameUIWorldSelection>.Instance.Refresh();
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:AllWorlds", "USD", 499);
				Singleton<GameAnalyticsManager>.Instance.IAP("AllWorlds", "BuySuccess");

			} else if(item.productId == "allplane") {
				Singleton<GameData>.Instance.SetAchievement("AllPlanes", true);
				this.UnlockAllPlanesByPurchase();
				SoundManager.PlaySFX("Accept");
				GameUI<GameUIPlaneSelection>.Instance.Refresh();
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:AllPlanes", "USD", 499);
				Singleton<GameAnalyticsManager>.Instance.IAP("AllPlanes", "BuySuccess");

			}
			Singleton<GameData>.Instance.Save();
		} else {
			Singleton<GameControl>.Instance.PopupPurchaseFailed();
		}

		GameUI<GameUIGetCoins>.Instance.Refresh();	

	}

	public void MonetizationPurchase(string productID) {
		JalnovexAndroidIAP.Purchase(productID, PurchaseHandle);
	}
	/// <summary>
	/// Follows the same flow as PurchaseAndConsumeHandle, but only for products that are not
	/// consumed. A coin product id arriving here adds nothing, yet it still shows success and
	/// saves.
	/// </summary>
	public void PurchaseHandle(bool isSuccess, GooglePurchase item) {
		if(isSuccess) {
			Singleton<GameControl>.Instance.PopupPurchaseSuccessful();
			if(item.productId == "newremoveads") {
				Singleton<GameData>.Instance.SetAchievement("RemoveAds", true);
				SoundManager.PlaySFX("Accept");
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:RemoveAds", "USD", 299);
				Singleton<GameAnalyticsManager>.Instance.IAP("RemoveAds", "BuySuccess");

			} else if(item.productId == "allworld") {
				Singleton<GameData>.Instance.SetAchievement("AllWorlds", true);
				this.UnlockAllWorldByPurchase();
				SoundManager.PlaySFX("Accept");
				GameUI<GameUIWorldSelection>.Instance.Refresh();
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:AllWorlds", "USD", 499);
				Singleton<GameAnalyticsManager>.Instance.IAP("AllWorlds", "BuySuccess");

			} else if(item.productId == "allplane") {
				Singleton<GameData>.Instance.SetAchievement("AllPlanes", true);
				this.UnlockAllPlanesByPurchase();
				SoundManager.PlaySFX("Accept");
				GameUI<GameUIPlaneSelection>.Instance.Refresh();
				GarnoviaGameAnalytics.SubmitMonetizeData("IAP:AllPlanes", "USD", 499);
				Singleton<GameAnalyticsManager>.Instance.IAP("AllPlanes", "BuySuccess");

			}
			Singleton<GameData>.Instance.Save();
		} else {
			Singleton<GameControl>.Instance.PopupPurchaseFailed();
		}
		
		GameUI<GameUIGetCoins>.Instance.Refresh();	
	}
}
