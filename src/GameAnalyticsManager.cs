/*
 * Turns game events into analytics design events by building colon-separated event ids and sending
 * them through GarnoviaGameAnalytics.SubmitDesignData. Each method matches its string selectors
 * against fixed literals, and an unmatched selector sends nothing. Most events carry a value of 1,
 * so they count occurrences; only PlayerWorldPlayed sends measured values. Plane and world names
 * are appended into ids, which makes each event id specific to that plane or world.
 */
using UnityEngine;

public class GameAnalyticsManager : Singleton<GameAnalyticsManager> {

	// Use this for initialization
	void Awake () 
	{
		// Registers this component as the shared instance, so callers reach it through
		// Singleton<GameAnalyticsManager>.Instance.
		Singleton<GameAnalyticsManager>.Instance = this;
	}

	public void PlayerPlaneUsed(PlaneProperty plane)
	{
		// For a plane whose planeName is Jet, this sends the id Player:PlaneUse:Jet with a value
		// of 1.
		GarnoviaGameAnalytics.SubmitDesignData("Player:PlaneUse:"+plane.planeName, 1);
	}
	/// <summary>
	/// Only the from values Coins and Stars produce an event; any other source is dropped without a
	/// call.
	/// </summary>
	public void PlayerPlaneUnlocked(PlaneProperty plane, string from)
	{
		if(from == "Coins")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:PlaneUnlocked:"+plane.planeName+":CoinsUnlocked", 1);
		}
		
		if(from == "Stars")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:PlaneUnlocked:"+plane.planeName+":StarsUnlocked", 1);
		}
	}
	/// <summary>
	/// Sends five events under one world prefix, each carrying the given number rather than 1.
	/// GameManager passes deaths minus one as the resurrect count and 1 as the play count.
	/// </summary>
	public void PlayerWorldPlayed(WorldProperty world, int _coinCollected, int _distance, int _playDuration, int _resurrectCount, int _playCount)
	{
		GarnoviaGameAnalytics.SubmitDesignData("Player:WorldPlayed:"+world.worldName+":CoinsCollected", _coinCollected);
		GarnoviaGameAnalytics.SubmitDesignData("Player:WorldPlayed:"+world.worldName+":Distance", _distance);
		GarnoviaGameAnalytics.SubmitDesignData("Player:WorldPlayed:"+world.worldName+":PlayDuration", _playDuration);
		GarnoviaGameAnalytics.SubmitDesignData("Player:WorldPlayed:"+world.worldName+":ResurrectCount", _resurrectCount);
		GarnoviaGameAnalytics.SubmitDesignData("Player:WorldPlayed:"+world.worldName+":PlayCount", _playCount);
		
	}
	/// <summary>
	/// Only the from values Coins and Play are recognised. GameManager sends Play when finishing a
	/// world unlocks the next ones.
	/// </summary>
	public void PlayerWorldUnlocked(WorldProperty world, string from)
	{
		if(from == "Coins")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:WorldUnlocked:"+world.worldName+":CoinsUnlocked", 1);
		}

		if(from == "Play")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:WorldUnlocked:"+world.worldName+":PlayUnlocked", 1);
		}
	}
	/// <summary>
	/// Star counts outside 1 to 3 send nothing, and each matched count gets its own id suffix.
	/// </summary>
	public void PlayerAchievements(string achieveName, int star)
	{
		if(star==1)
		{	
			GarnoviaGameAnalytics.SubmitDesignData("Player:Achievements:"+achieveName+":1star", 1);
		}
		
		if(star==2)
		{	
			GarnoviaGameAnalytics.SubmitDesignData("Player:Achievements:"+achieveName+":2star", 1);
		}
		
		if(star==3)
		{	
			GarnoviaGameAnalytics.SubmitDesignData("Player:Achievements:"+achieveName+":3star", 1);
		}
	}
	/// <summary>
	/// The type must match one of four literal names exactly; otherwise no event is sent.
	/// </summary>
	public void PlayerHacker(string type)
	{
		if(type == "DailyHack")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:Hacker:DailyHack", 1);
		}
		
		if(type == "MemoryHack")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:Hacker:MemoryHack", 1);
		}

		if(type == "SaveDataHack")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:Hacker:SaveDataHack", 1);
		}
		
		if(type == "InjectionHack")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:Hacker:InjectionHack", 1);
		}
		
	}
	/// <summary>
	/// Each of the three share types maps to a fixed id that has no extra detail appended.
	/// </summary>
	public void PlayerShare(string type)
	{
		if(type == "Normal")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:FacebookShare:Normal", 1);
		}
		
		if(type == "BestScore")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:FacebookShare:BestScore", 1);
		}
		
		if(type == "Cleared")
		{
			GarnoviaGameAnalytics.SubmitDesignData("Player:FacebookShare:Cleared", 1);
		}
	}
	
	/// <summary>
	/// The type chain is exclusive, while within a type the two log checks are independent. An
	/// unknown type or log, or a Buy log on FreeCoins, sends nothing.
	/// </summary>
	public void IAP(string type, string log)
	{
		if(type == "FreeCoins")
		{
			if(log == "WatchSuccess") GarnoviaGameAnalytics.SubmitDesignData("IAP:FreeCoins:WatchSuccess", 1);
			if(log == "WatchCancel") GarnoviaGameAnalytics.SubmitDesignData("IAP:FreeCoins:WatchCancel", 1);
		}
		
		else if(type == "25Coins")
		{
			if(log == "BuySuccess") GarnoviaGameAnalytics.SubmitDesignData("IAP:25Coins:BuySuccess", 1);
			if(log == "BuyCancel") GarnoviaGameAnalytics.SubmitDesignData("IAP:25Coins:BuyCancel", 1);
		}
		
		else if(type == "100Coins")
		{
			if(log == "BuySuccess") GarnoviaGameAnalytics.SubmitDesignData("IAP:100Coins:BuySuccess", 1);
			if(log == "BuyCancel") GarnoviaGameAnalytics.SubmitDesignData("IAP:100Coins:BuyCancel", 1);
		}
		
		else if(type == "400Coins")
		{
			if(log == "BuySuccess") GarnoviaGameAnalytics.SubmitDesignData("IAP:400Coins:BuySuccess", 1);
			if(log == "BuyCancel") GarnoviaGameAnalytics.SubmitDesignData("IAP:400Coins:BuyCancel", 1);
		}
		
		else if(type == "RemoveAds")
		{
			if(log == "BuySuccess") GarnoviaGameAnalytics.SubmitDesignData("IAP:RemoveAds:BuySuccess", 1);
			if(log == "BuyCancel") GarnoviaGameAnalytics.SubmitDesignData("IAP:RemoveAds:BuyCancel", 1);
		}
		
		else if(type == "AllPlanes")
		{
			if(log == "BuySuccess") GarnoviaGameAnalytics.SubmitDesignData("IAP:AllPlanes:BuySuccess", 1);
			if(log == "BuyCancel") GarnoviaGameAnalytics.SubmitDesignData("IAP:AllPlanes:BuyCancel", 1);
		}
		
		else if(type == "AllWorlds")
		{
			if(log == "BuySuccess") GarnoviaGameAnalytics.SubmitDesignData("IAP:AllWorlds:BuySuccess", 1);
			if(log == "BuyCancel") GarnoviaGameAnalytics.SubmitDesignData("IAP:AllWorlds:BuyCancel", 1);
		}
	}
	
	/// <summary>
	/// world is only dereferenced for the two unlock types, so Opened can be reported with a null
	/// world.
	/// </summary>
	public void GUIWorldSelection(WorldProperty world, string type)
	{
		if(type == "Opened") 				GarnoviaGameAnalytics.SubmitDesignData("GUI:WorldSelection:Opened", 1);
		if(type == "UnlockClicked") 		GarnoviaGameAnalytics.SubmitDesignData("GUI:WorldSelection:UnlockClicked:"+world.worldName, 1);
		if(type == "UnlockCanceled") 		GarnoviaGameAnalytics.SubmitDesignData("GUI:WorldSelection:UnlockCanceled:"+world.worldName, 1);
	}
	
	/// <summary>
	/// plane is only read for the unlock types, so passing null with Opened does not dereference
	/// it.
	/// </summary>
	public void GUIPlaneSelection(PlaneProperty plane, string type)
	{
		if(type == "Opened") 				GarnoviaGameAnalytics.SubmitDesignData("GUI:PlaneSelection:Opened", 1);
		if(type == "UnlockClicked") 		GarnoviaGameAnalytics.SubmitDesignData("GUI:PlaneSelection:UnlockClicked:"+plane.planeName, 1);
		if(type == "UnlockCanceled") 		GarnoviaGameAnalytics.SubmitDesignData("GUI:PlaneSelection:UnlockCanceled:"+plane.planeName, 1);
	}
	
	/// <summary>
	/// item is ignored for Opened and is only checked for the two buy types, against the same seven
	/// product names.
	/// </summary>
	public void GUIGetCoins(string item, string type)
	{
		if(type == "Opened") 				GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:Opened", 1);
		if(type == "BuyClicked")
		{
			if(item == "FreeCoins") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyClicked:FreeCoins", 1);
			if(item == "25Coins") 				GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyClicked:25Coins", 1);
			if(item == "100Coins") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyClicked:100Coins", 1);
			if(item == "400Coins") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyClicked:400Coins", 1);
			if(item == "RemoveAds") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyClicked:RemoveAds", 1);
			if(item == "AllPlanes") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyClicked:AllPlanes", 1);
			if(item == "AllWorlds") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyClicked:AllWorlds", 1);
		}
		
		if(type == "BuyCanceled")
		{
			if(item == "FreeCoins") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyCanceled:FreeCoins", 1);
			if(item == "25Coins") 				GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyCanceled:25Coins", 1);
			if(item == "100Coins") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyCanceled:100Coins", 1);
			if(item == "400Coins") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyCanceled:400Coins", 1);
			if(item == "RemoveAds") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyCanceled:RemoveAds", 1);
			if(item == "AllPlanes") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyCanceled:AllPlanes", 1);
			if(item == "AllWorlds") 			GarnoviaGameAnalytics.SubmitDesignData("GUI:GetCoins:BuyCanceled:AllWorlds", 1);
		}
	}
	
	public void GUIAchievements()
	{
		GarnoviaGameAnalytics.SubmitDesignData("GUI:Achievements:Opened", 1);
	}
	
	/// <summary>
	/// For Opened the item is ignored. For each setting type, only the listed item values are sent.
	/// </summary>
	public void GUIOption(string item, string type)
	{
		if(type == "Opened") 				GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:Opened", 1);
		if(type == "BGM")
		{
			if(item == "On") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:BGM:On", 1);
			if(item == "Off") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:BGM:Off", 1);
		}
		
		if(type == "SFX")
		{
			if(item == "On") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:SFX:On", 1);
			if(item == "Off") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:SFX:Off", 1);
		}
		
		if(type == "Everyplay")
		{
			if(item == "On") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:Everyplay:On", 1);
			if(item == "Off") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:Everyplay:Off", 1);
		}
		
		if(type == "Language")
		{
			if(item == "EN") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:Language:EN", 1);
			if(item == "TH") 					GarnoviaGameAnalytics.SubmitDesignData("GUI:Option:Language:TH", 1);
		}
	}
}
