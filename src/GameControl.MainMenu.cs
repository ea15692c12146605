/*
 * Builds the title screen and moves from it into play. MainStart shows the start panel, side menu
 * and a half-dimmed background and makes Back open the quit confirmation. AndroidQuit and
 * AndroidQuitHide bind Back to each other, so Back toggles the dialog. StartGame and
 * StartGameFromWorld hide the menu, clear the background dim, show the HUD, tell NewGameManager to
 * start, and leave Back bound to Pause.
 */
using UnityEngine;

public partial class GameControl
{
    public void MainStart()
    {
        GameUI<GameUIStart>.Instance.Show();
        GameUI<GameUISideMenu>.Instance.Show();
        GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.5f);

		CustomAndroidAction(()=>{
			AndroidQuit();
		});

        ShowMoreGamesButton();
    }

    public void AndroidQuit()
    {
        GameUI<GameUIConfilm>.Instance.Show(GarnoviaLocalization.Get("QUIT_HEADER"), GarnoviaLocalization.Get("QUIT_YES"), GarnoviaLocalization.Get("QUIT_NO"), () =>{
            GameUI<GameUIConfilm>.Instance.Hide( () => {
                // Quit is called from inside the dialog's Hide callback, not directly from the Yes
                // handler.
                Application.Quit();
            });
            
        }, ()=> {AndroidQuitHide();},null);
		CustomAndroidAction(()=>{
			AndroidQuitHide();
		});
    }
    public void AndroidQuitHide()
    {
        GameUI<GameUIConfilm>.Instance.Hide();
		CustomAndroidAction(()=>{
			AndroidQuit();
		});
    }

    public void StartGame()
    {
        GameUI<GameUIStart>.Instance.Hide();
        GameUI<GameUISideMenu>.Instance.Hide();
        GameUI<GameUIMoreGamesButton>.Instance.Hide();

        GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);
        GameUI<GameUIInGame>.Instance.Show();

        Singleton<NewGameManager>.Instance.StartGame();
		CustomAndroidAction(()=>{
			Pause();
		});
    }

    public void StartGameFromWorld(WorldProperty world)
    {
		GameData gamedata = Singleton<GameData>.Instance;
		// Worlds not in GameData are ignored; all setup runs in the loader's Show callback.
		if(gamedata.ContainWorld(world.worldID)){
			GameUI<GameUILoader>.Instance.Show(()=>{
				// SetWorld runs only when the chosen world differs from the saved one, e.g.
				// picking world 2 while 2 is stored skips it, while SetGameMode and ResetGame run
				// every time.
				if(gamedata.playerData.WorldID!=world.worldID){
					gamedata.playerData.WorldID = world.worldID;
					Singleton<NewGameManager>.Instance.SetWorld();
				}

				Singleton<NewGameManager>.Instance.SetGameMode();
				Singleton<NewGameManager>.Instance.ResetGame();
				gamedata.Save();
				GameUI<GameUIWorldSelection>.Instance.Refresh();
				GameUI<GameUIStart>.Instance.Hide();
				GameUI<GameUISideMenu>.Instance.Hide();

				GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);
				GameUI<GameUIInGame>.Instance.Show();
				GameUI<GameUIWorldSelection>.Instance.Hide();
				Singleton<NewGameManager>.Instance.StartGame();

				GameUI<GameUILoader>.Instance.Hide( ()=> {
					CustomAndroidAction(()=>{
						Pause();
					});
				});
			});
			CustomAndroidAction(()=>{
			});
		}
    }
}
