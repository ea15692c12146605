/*
 * Handles how a run ends and what follows: the result screen after surrendering, the finish screen
 * after completing a world, restarting or leaving from either, moving to the next world, and
 * Facebook sharing with its loader and alert dialogs. Exits and restarts share one pattern: hide
 * the current panel, set the background fully opaque, and do the NewGameManager work and show the
 * next panel inside Hide's callback. Share dialogs save the current Back handler in
 * lastAndroidAction and restore it when closed, so Back returns to the screen beneath.
 */
using System;
using UnityEngine;

public partial class GameControl
{
    /// <summary>
    /// Reached from Surrender through the continue panel's Hide callback.
    /// </summary>
    public void Result()
    {
        
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIResult>.Instance.Show(Singleton<NewGameManager>.Instance.LastDistance, Singleton<NewGameManager>.Instance.BestDistance);
        Singleton<NewGameManager>.Instance.OnPlayerSurrender();
        Singleton<NewGameManager>.Instance.UpdateStatus();
		EveryplayShow();
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.5f);

		CustomAndroidAction(()=>{
			ExitGameFromResult();
		});

    }

    public void ExitGameFromResult()
	{
        GameUI<GameUIResult>.Instance.Hide(
			()=>{
                Singleton<NewGameManager>.Instance.ExitFromGame();
                MainStart();
            }
		);
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 1.0f);
		EveryplayHide();
    }
    public void RestartGameFromResult()
    {
        GameUI<GameUIResult>.Instance.Hide(
			()=>{
                // Uses RestartGameFromFinish, the same reset the finish screen's restart calls.
                Singleton<NewGameManager>.Instance.RestartGameFromFinish();
				GameUI<GameUIInGame>.Instance.Show();
                GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);
            }
		);

		EveryplayHide();
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 1.0f);

		CustomAndroidAction(()=>{
			Pause();
		});
    }


    public void EnterFinish()
	{
		GameUI<GameUIInGame>.Instance.Hide();
		// Binds Back to a handler that only plays the click sound, so Back does nothing until
		// ShowFinish rebinds it.
		CustomAndroidAction(null);
	}
	public void ShowFinish()
    {
        GameUI<GameUIFinish>.Instance.Show(Singleton<NewGameManager>.Instance.worldProperty);
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.5f);

        CustomAndroidAction(() => {
            ExitGameFromFinish();
        });

		EveryplayShow();
    }
    public void ExitGameFromFinish()
	{
        GameUI<GameUIFinish>.Instance.Hide(
			()=>{
                Singleton<NewGameManager>.Instance.ExitFromGame();
                MainStart();
            }
		);
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 1.0f);
		EveryplayHide();
    }
    public void RestartGameFromFinish()
    {
        GameUI<GameUIFinish>.Instance.Hide(
			()=>{
                Singleton<NewGameManager>.Instance.RestartGameFromFinish();
				GameUI<GameUIInGame>.Instance.Show();
                GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);
            }
		);
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 1.0f);

		CustomAndroidAction(()=>{
			Pause();
		});

		EveryplayHide();
    }


	public void RestartGameAndNextWorld(){
        
		GameData gamedata = Singleton<GameData>.Instance;
		// Only the first entry of unlockNextWorldID is used, and it is looked up before any panel
		// changes.
		WorldProperty worldProperty = gamedata.GetWorld(Singleton<NewGameManager>.Instance.worldProperty.unlockNextWorldID[0]);

		GameUI<GameUIFinish>.Instance.Hide();
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 1.0f);
		// Inside the loader callback the saved world is switched, then SetWorld, SetGameMode,
		// ResetGame and StartGame run in that order, as in StartGameFromWorld, before the HUD
		// appears and Back is bound to Pause.
		GameUI<GameUILoader>.Instance.Show( ()=> {
			gamedata.playerData.WorldID = worldProperty.worldID;
			Singleton<NewGameManager>.Instance.SetWorld();
			Singleton<NewGameManager>.Instance.SetGameMode();
			Singleton<NewGameManager>.Instance.ResetGame();
			Singleton<NewGameManager>.Instance.StartGame();
			GameUI<GameUIInGame>.Instance.Show();
			GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);
			GameUI<GameUILoader>.Instance.Hide();
			CustomAndroidAction(()=>{
				Pause();
			});
		});
		// Until the loader callback rebinds it, Back only plays the click sound.
		CustomAndroidAction(()=>{
		});

		EveryplayHide();
	}

	/// <summary>
	/// Builds a feed post whose header fills the localized FACEBOOK_SHARE_RESULT format with the
	/// last distance as first argument and the current world's localized name as second, then hands
	/// actionCallback to ShareAction.
	/// </summary>
	public void FacebookShareEndlessResult(Action<bool> actionCallback)
	{
		WorldProperty worldProperty = Singleton<NewGameManager>.Instance.worldProperty;
		string worldName = GarnoviaLocalization.Get(worldProperty.worldNameKey);
        JalnovexFacebook.FacebookFeed feed = new JalnovexFacebook.FacebookFeed();
        feed.url = "https://store.example/apps/details?id=com.example.retrowings";
		feed.header = string.Format(GarnoviaLocalization.Get("FACEBOOK_SHARE_RESULT"),Singleton<NewGameManager>.Instance.LastDistance,worldName);
		feed.caption = GarnoviaLocalization.Get("FACEBOOK_SHARE_RESULT_DESC");
		feed.description = "Retro Wings : Flappy Wings Aces";
        feed.picture = "https://cdn.example/shares/retry_wings.png";
		JalnovexFacebook.Instance.ShareAction(feed,actionCallback);
	}
	/// <summary>
	/// Same as the result share, but formats the best distance with FACEBOOK_SHARE_BEST.
	/// </summary>
	public void FacebookShareEndlessBestScore(Action<bool> actionCallback)
	{
		WorldProperty worldProperty = Singleton<NewGameManager>.Instance.worldProperty;
		string worldName = GarnoviaLocalization.Get(worldProperty.worldNameKey);
		JalnovexFacebook.FacebookFeed feed = new JalnovexFacebook.FacebookFeed();
		feed.url = "https://store.example/apps/details?id=com.example.retrowings";
		feed.header = string.Format(GarnoviaLocalization.Get("FACEBOOK_SHARE_BEST"),Singleton<NewGameManager>.Instance.BestDistance,worldName);
		feed.caption = GarnoviaLocalization.Get("FACEBOOK_SHARE_RESULT_DESC");
		feed.description = "Retro Wings : Flappy Wings Aces";
		feed.picture = "https://cdn.example/shares/retry_wings.png";
		JalnovexFacebook.Instance.ShareAction(feed,actionCallback);
	}

	public void FacebookShareNewLevel(Action<bool> actionCallback)
	{
		WorldProperty worldProperty = Singleton<NewGameManager>.Instance.worldProperty;
		// Localizes the name of every world this one unlocks and joins them with commas, e.g. two
		// unlocked worlds give "A, B"; that list is the second format argument after the current
		// world's name.
		string[] nextWorld = new string[worldProperty.unlockNextWorldID.Length];
		for (int i = 0; i < nextWorld.Length; i++)
		{
			string nextWorldNameKey = Singleton<GameData>.Instance.GetWorld(worldProperty.unlockNextWorldID[i]).worldNameKey;
			nextWorld[i] = GarnoviaLocalization.Get(nextWorldNameKey);
		}
        string nextWorldName = string.Join(", ", nextWorld);
		string worldName = GarnoviaLocalization.Get(worldProperty.worldNameKey);
		JalnovexFacebook.FacebookFeed feed = new JalnovexFacebook.FacebookFeed();
		feed.url = "https://store.example/apps/details?id=com.example.retrowings";
		feed.header = string.Format(GarnoviaLocalization.Get("FACEBOOK_SHARE_NEWLEVEL"),worldName,nextWorldName);
		feed.caption = GarnoviaLocalization.Get("FACEBOOK_SHARE_RESULT_DESC");
		feed.description = "Retro Wings : Flappy Wings Aces";
		feed.picture = "https://cdn.example/shares/retry_wings.png";
		JalnovexFacebook.Instance.ShareAction(feed,actionCallback);
    }

	public void EveryplayShow()
	{
		
	}
	public void EveryplayHide()
	{
		GameUI<GameUIEveryplay>.Instance.Hide();
	}
	public void EveryplayWatch()
	{
		
	}
	public void EveryplayShare()
	{
		
	}

	/// <summary>
	/// Saves the current Back handler, makes Back only click while the loader shows, and runs
	/// callback from the loader's Show callback; EndShareLoading restores the handler.
	/// </summary>
	public void ShareLoading(Action callback)
	{
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
		CustomAndroidAction(()=>{});
		GameUI<GameUILoader>.Instance.Show(()=>{callback();});
	}

	public void EndShareLoading()
	{
        AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
		GameUI<GameUILoader>.Instance.Hide();
		HideShareDialog();
	}

	public void ShowSuccessShareDialog()
	{
        // Records the Back handler in effect before this alert, so HideShareDialog can put it back
        // whether the alert is closed by its button or by Back.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
		GameUI<GameUILoader>.Instance.Hide();
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("FACEBOOK_SHARE_SUCCESS"),GarnoviaLocalization.Get("SYSTEM_OKAY"),()=>{HideShareDialog();});
		CustomAndroidAction(()=>{HideShareDialog();});
	}

	public void ShowCanceledShareDialog()
	{
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
		GameUI<GameUILoader>.Instance.Hide();
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("FACEBOOK_SHARE_CANCELED"),GarnoviaLocalization.Get("SYSTEM_OKAY"),()=>{HideShareDialog();});
		CustomAndroidAction(()=>{HideShareDialog();});
	}

	public void HideShareDialog()
	{
        GameUI<GameUIAlert>.Instance.Hide();
        // Restores whichever Back handler ShareLoading or a Show dialog saved last.
        AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
	}
}
