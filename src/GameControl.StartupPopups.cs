/*
 * Shows start-up pop-ups and refreshes text after a language change. The daily login pop-up binds
 * Back to close itself, then to the quit dialog. The out-of-date and no-internet alerts save the
 * current Back handler in lastAndroidAction, which HideOutdateandNoInternet restores.
 * UpdateLocalization asks every panel, plus the world, plane and achievement lists, to reapply
 * localized text.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GameControl
{
	public void DailyLoginShow(int amout)
	{
		GameUI<GameUIDailyLogin>.Instance.Show(amout);
		CustomAndroidAction(()=>{
			DailyLoginHide();
		});
	}
	public void DailyLoginHide()
	{
		GameUI<GameUIDailyLogin>.Instance.Hide();
		CustomAndroidAction(()=>{
			AndroidQuit();
		});
	}

	public void ShowOutdate()
    {
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
		GameUI<GameUILoader>.Instance.Hide();
		// Confirming the update alert, by button or by Back, opens the store page, hides the alert
		// and quits the application.
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("SYSTEM_UPDATE"),GarnoviaLocalization.Get("SYSTEM_OKAY"),()=>{ Application.OpenURL("https://store.example/apps/details?id=com.example.retrowings"); HideOutdateandNoInternet(); Application.Quit();});
		CustomAndroidAction(()=>{Application.OpenURL("https://store.example/apps/details?id=com.example.retrowings"); HideOutdateandNoInternet(); Application.Quit();});
	}


	public void ShowNoInternet()
	{
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
		GameUI<GameUILoader>.Instance.Hide();
		GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("SYSTEM_NOINTERNET"),GarnoviaLocalization.Get("SYSTEM_OKAY"),()=>{HideOutdateandNoInternet();});
		CustomAndroidAction(()=>{HideOutdateandNoInternet();});
        // Retrying does not wait for dismissal: InternetAction starts the connectivity and version
        // checks again as soon as the alert appears.
        InternetAction();
	}

	public void HideOutdateandNoInternet()
	{
        GameUI<GameUIAlert>.Instance.Hide();
		AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
	}

	public void UpdateLocalization()
	{
		// Start calls this before MainStart so panels have localized text before the title screen
		// shows; a panel left out of this list keeps its old text.
		GameUI<GameUIStart>.Instance.UpdateLocalization();
		GameUI<GameUIWorldSelection>.Instance.UpdateLocalization();
		GameUI<GameUIPlaneSelection>.Instance.UpdateLocalization();
		GameUI<GameUIGetCoins>.Instance.UpdateLocalization();
		GameUI<GameUIAchievements>.Instance.UpdateLocalization();
		GameUI<GameUIOption>.Instance.UpdateLocalization();
		GameUI<GameUIMoreGamesButton>.Instance.UpdateLocalization();
		GameUI<GameUIMoreGames>.Instance.UpdateLocalization();
		GameUI<GameUIPause>.Instance.UpdateLocalization();
		GameUI<GameUIContinue>.Instance.UpdateLocalization();
		GameUI<GameUIResult>.Instance.UpdateLocalization();
		GameUI<GameUIFinish>.Instance.UpdateLocalization();
		GameUI<GameUIWorldSelection>.Instance.worldList.UpdateLocalization();
		GameUI<GameUIPlaneSelection>.Instance.planeList.UpdateLocalization();
		GameUI<GameUIAchievements>.Instance.achievementList.UpdateLocalization();
		GameUI<GameUIAchievementPopup>.Instance.UpdateLocalization();
		GameUI<GameUILocalization>.Instance.UpdateLocalization();
		GameUI<GameUIEveryplay>.Instance.UpdateLocalization();
		GameUI<GameUIDailyLogin>.Instance.UpdateLocalization();
		GameUI<GameUIAlert>.Instance.UpdateLocalization();
		GameUI<GameUIConfilm>.Instance.UpdateLocalization();
		GameUI<GameUILoader>.Instance.UpdateLocalization();
		GameUI<GameUIMusicSelect>.Instance.UpdateLocalization();
	}
}
