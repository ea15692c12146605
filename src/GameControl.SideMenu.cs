/*
 * Switches between the main-menu panels. Each opener checks GameUIManager.IsShowing with its
 * panel's key so repeated taps do nothing. It then hides the more-games button, sets the coin and
 * star counters for that panel, hides every other panel with one shared callback that shows the
 * target, binds Back to CloseUI and logs an analytics event. CloseUI reverses this: on the menu it
 * hides all panels and returns to MainStart, and during play it leaves the coin shop for the
 * continue offer.
 */
using UnityEngine;

public partial class GameControl
{
    public void CloseUI()
    {
        // Outside a run every menu panel is hidden back to the title. Inside a run only the coin
        // shop is hidden, the continue offer returns with a 3-second countdown, and Back then
        // surrenders.
        if(!Singleton<NewGameManager>.Instance.IsInGameplay)
        {
            // The same callback goes to all five Hide calls, so MainStart is reached through
            // whichever of those panels runs its Hide callback.
            System.Action action = () => {
                MainStart();
            };
            GameUI<GameUICoins>.Instance.Hide();
            GameUI<GameUIStars>.Instance.Hide();
            GameUI<GameUIWorldSelection>.Instance.Hide(action);
            GameUI<GameUIPlaneSelection>.Instance.Hide(action);
            GameUI<GameUIGetCoins>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);

			CustomAndroidAction(()=>{
				AndroidQuit();
			});

        } else {
            GameUI<GameUIGetCoins>.Instance.Hide(
                ()=>
                {
					GameUI<GameUIContinue>.Instance.Show(Singleton<NewGameManager>.Instance.GetNextResurrectPrice, 3f, null);
                }
            );
			CustomAndroidAction(()=>{
				Surrender();
			});
        }
    }

    public void WorldSelect()
    {
        // Skipped when the world panel is already showing, which also keeps Back and analytics
        // from being set again.
        if ( !GameUIManager.IsShowing("World") )
        {

           System.Action action = () => {
                GameUI<GameUIWorldSelection>.Instance.Show();
            };

            HideMoreGamesButton();
            GameUI<GameUICoins>.Instance.Hide();
            GameUI<GameUIStars>.Instance.Hide();

            // The start panel is hidden here too, so opening from the title screen works the same
            // as switching from another side panel.
            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIPlaneSelection>.Instance.Hide(action);
            GameUI<GameUIGetCoins>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);

            

			CustomAndroidAction(()=>{
				CloseUI();
			});


            // Logs the opening with no world argument; WorldBuy logs through the same method with
            // a world.
            Singleton<GameAnalyticsManager>.Instance.GUIWorldSelection(null, "Opened");
        }
        
    }

    public void PlaneSelect()
    {
        if ( GameUIManager.IsShowing("Plane") == false )
        {

            System.Action action = () => {
                GameUI<GameUIPlaneSelection>.Instance.Show();
            };
            

            HideMoreGamesButton();
            GameUI<GameUICoins>.Instance.Hide();
            GameUI<GameUIStars>.Instance.Hide();

            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIWorldSelection>.Instance.Hide(action);
            GameUI<GameUIGetCoins>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);
            
			CustomAndroidAction(()=>{
				CloseUI();
			});


            Singleton<GameAnalyticsManager>.Instance.GUIPlaneSelection(null, "Opened");
        }
    }

    public void GetCoin()
    {
        if ( GameUIManager.IsShowing("GetCoin") == false )
        {

            System.Action action = () => {
                GameUI<GameUIGetCoins>.Instance.Show();
                GameUI<GameUIGetCoins>.Instance.Refresh();
            };
            
            
            HideMoreGamesButton();
            // Unlike the other panels, the coin shop shows the coin counter instead of hiding it;
            // Achievements shows the star counter instead.
            GameUI<GameUICoins>.Instance.Show();
            GameUI<GameUIStars>.Instance.Hide();

            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIWorldSelection>.Instance.Hide(action);
            GameUI<GameUIPlaneSelection>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);


            
			CustomAndroidAction(()=>{
				CloseUI();
			});


            Singleton<GameAnalyticsManager>.Instance.GUIGetCoins(null, "Opened");
        }
    }
    public void Achievements()
    {
        if ( GameUIManager.IsShowing("Achievements") == false )
        {
            System.Action action = () => {
                GameUI<GameUIAchievements>.Instance.Show();
            };
            
            HideMoreGamesButton();
            GameUI<GameUICoins>.Instance.Hide();
            GameUI<GameUIStars>.Instance.Show();

            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIWorldSelection>.Instance.Hide(action);
            GameUI<GameUIPlaneSelection>.Instance.Hide(action);
            GameUI<GameUIGetCoins>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);

			CustomAndroidAction(()=>{
				CloseUI();
			});


            // Logged without the panel and action arguments the other openers pass.
            Singleton<GameAnalyticsManager>.Instance.GUIAchievements();
        }
    }
    public void Option()
    {
        if ( GameUIManager.IsShowing("Option") == false )
        {
    
            System.Action action = () => {
                GameUI<GameUIOption>.Instance.Show();
            };
            
            HideMoreGamesButton();
            GameUI<GameUICoins>.Instance.Hide();
            GameUI<GameUIStars>.Instance.Hide();

            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIWorldSelection>.Instance.Hide(action);
            GameUI<GameUIPlaneSelection>.Instance.Hide(action);
            GameUI<GameUIGetCoins>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);

			CustomAndroidAction(()=>{
				CloseUI();
			});


            Singleton<GameAnalyticsManager>.Instance.GUIOption(null, "Opened");
        }
    }
}
