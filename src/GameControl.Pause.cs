/*
 * Moves the run between playing and paused. Pause and PauseWhenHide swap the HUD for the pause
 * panel and coin counter, dim the background, pause music, set NewGameManager.IsPaused and bind
 * Back to Resume. Resume undoes each step and binds Back to Pause, so Back toggles. Restart and
 * exit hide the pause panel, set the background fully opaque, and do the game reset inside the
 * Hide callback.
 */
using UnityEngine;

public partial class GameControl
{
    public void Pause()
    {
        // Pausing is skipped after game over or when already paused; PauseWhenHide has neither
        // guard.
        if(Singleton<NewGameManager>.Instance.IsGameOver) return;
        if(Singleton<NewGameManager>.Instance.IsPaused) return;
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIPause>.Instance.Show();
        GameUI<GameUICoins>.Instance.Show();
        GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.5f);

        SoundManager.PauseBGM(0.2f);
        Singleton<NewGameManager>.Instance.IsPaused = true;

		CustomAndroidAction(()=>{
			Resume();
		});
    }

	public void PauseWhenHide()
	{
		GameUI<GameUIInGame>.Instance.Hide();
		GameUI<GameUIPause>.Instance.Show();
		GameUI<GameUICoins>.Instance.Show();
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.5f);

		SoundManager.PauseBGM(0.2f);
		Singleton<NewGameManager>.Instance.IsPaused = true;

		CustomAndroidAction(()=>{
			Resume();
		});
	}


    public void Resume()
    {
        GameUI<GameUIPause>.Instance.Hide();
        GameUI<GameUICoins>.Instance.Hide();
        GameUI<GameUIInGame>.Instance.Show();
        GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);

        SoundManager.UnpauseBGM();
        Singleton<NewGameManager>.Instance.IsPaused = false;

		CustomAndroidAction(()=>{
			Pause();
		});
    }

    public void RestartGameFromPause()
	{
        GameUI<GameUIPause>.Instance.Hide(
			()=>{
                Singleton<NewGameManager>.Instance.RestartGameFromPause();
				GameUI<GameUIInGame>.Instance.Show();
                GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);
            }
		);
		GameUI<GameUICoins>.Instance.Hide();
        // Alpha 1.0 covers the scene while the reset runs; the Hide callback fades it back to 0.
        GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 1.0f);

		CustomAndroidAction(()=>{
			Pause();
		});
    }
    public void ExitGameFromPause()
    {
        GameUI<GameUIPause>.Instance.Hide(
			()=>{
                Singleton<NewGameManager>.Instance.ExitFromGame();
                MainStart();
            }
		);
	    GameUI<GameUICoins>.Instance.Hide();
        GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 1.0f);
    }
}
