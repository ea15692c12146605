/*
 * Opens and closes the more-games panel and the music picker, rebinding Back for each: closing
 * more games arms the quit dialog, while closing the music picker sends Back to CloseUI on menus
 * or to Resume during play.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GameControl
{
    public void MoreGames()
    {
        GameUI<GameUIMoreGames>.Instance.Show();
		CustomAndroidAction(()=>{
			CloseMoreGames();
		});
    }

    public void CloseMoreGames()
    {
        GameUI<GameUIMoreGames>.Instance.Hide();
		CustomAndroidAction(()=>{
			AndroidQuit();
		});
    }

    public void ShowMoreGamesButton()
    {
        GameUI<GameUIMoreGamesButton>.Instance.Show();
    }

    public void HideMoreGamesButton()
    {
        GameUI<GameUIMoreGamesButton>.Instance.Hide();
    }

    public void MusicSelect()
    {
        GameUI<GameUIMusicSelect>.Instance.Show();

		CustomAndroidAction(()=>{
			MusicSelectClose();
		});
    }
    public void MusicSelectClose()
    {
        GameUI<GameUIMusicSelect>.Instance.Hide();
        if(!Singleton<NewGameManager>.Instance.IsInGameplay)
        {
			CustomAndroidAction(()=>{
				CloseUI();
			});
        } else {
            // In gameplay the music is paused again over 0.2 seconds and Back resumes the run.
            SoundManager.PauseBGM(0.2f);

			CustomAndroidAction(()=>{
				Resume();
			});
        }
    }
}
