/*
 * Holds the shared plumbing the other GameControl parts use: registering the singleton, wrapping
 * Back handlers, wiring the video-ad cache event, and the start-up sequence. Start localizes
 * panels, plays the chosen music track, shows the title screen, and checks network and version
 * before waiting frame by frame for the notification controller and the ad service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameControl : Singleton<GameControl>
{
	public void CustomAndroidAction(Action action)
	{
		AndroidManager.Instance.actionEscapeButton = () => {
			// Presses during a UI animation are ignored, and a null action still plays the click
			// sound, which is how loaders make Back inert.
			if(GameUIManager.IsAnimating) return;
			SoundManager.PlaySFX("Button");
            if(action!=null)
				action();
		};
	}

	public void AttachEvent()
	{
        JalnovexChartboost.Instance.ActionCacheVideoAds = () =>{

			GameUI<GameUIGetCoins>.Instance.Refresh();
		};

	}

    private Action lastAndroidAction;

	public void InternetAction()
	{
		NetworkAbility.Instance.Check((isConnected)=>{
			Debug.Log(string.Format("NetworkAbility|isConnected: {0}",isConnected.ToString()));
			if(isConnected)
			{
				// Products are queried again only when connected and the list is null or empty.
				if(JalnovexAndroidIAP.Instance.availableItemList==null)
					Singleton<GameData>.Instance.MonetizationQuery();
				else if(JalnovexAndroidIAP.Instance.availableItemList.Count == 0)
					Singleton<GameData>.Instance.MonetizationQuery();
			}
			GameUI<GameUIGetCoins>.Instance.Refresh();
		});
		VersionControl.Instance.Load("https://updates.example/retro-wings/version.txt",(isSuccess)=>{
			Debug.Log(string.Format("VersionControl|isSuccess: {0}|VersionControl.text: {1}",isSuccess.ToString(),VersionControl.text));
			if(isSuccess)
			{
				// Text at or below 13 marks the build as current; e.g. "14" sets isLatest false
				// and shows the update alert, while a failed load leaves isLatest unchanged.
				if(Convert.ToInt16(VersionControl.text)<=Convert.ToInt16("13"))
				{
					VersionControl.isLatest = true;
				}
				else
				{
					VersionControl.isLatest = false;
					ShowOutdate();
				}
		    }
			Debug.Log(string.Format("VersionControl|VersionControl.isLatest: {0}",VersionControl.isLatest.ToString()));

			GameUI<GameUIGetCoins>.Instance.Refresh();
		});
	}


	IEnumerator Start () {

        UpdateLocalization();

		SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);

		MainStart();
		AttachEvent();
		InternetAction();

		while(!GarnoviaNotificationController.Instance.isInit){
			yield return new WaitForEndOfFrame();
		}

		GarnoviaNotificationController.Instance.ClearAllNotification();
		GarnoviaNotificationController.Instance.ResetNotificationDuration();

		while(!JalnovexChartboost.Instance.isInit){
			yield return new WaitForEndOfFrame();
		}
		JalnovexChartboost.Instance.ForceCache();


	}

	void Awake()
	{
		// Assigned in Awake so code reading Singleton<GameControl>.Instance during Start finds
		// this object.
		Singleton<GameControl>.Instance = this;
	}
}
