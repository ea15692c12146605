/*
 * Switches between the in-game HUD, the continue offer, the coin shop and the result screen when a
 * run can be resumed for the next resurrect price. Each method swaps panels, showing the next one
 * inside Hide's callback, then rebinds the Android back button through CustomAndroidAction: Back
 * from the offer surrenders, Back from the shop returns to the offer, and Back after resurrecting
 * pauses.
 */
using UnityEngine;

public partial class GameControl
{
    public void Continue()
    {
        GameUI<GameUIInGame>.Instance.Hide( () => {
			// The offer gets the price and a 5-second countdown; ContinueReturn and CloseUI reopen
			// it with 3 seconds.
			GameUI<GameUIContinue>.Instance.Show(Singleton<NewGameManager>.Instance.GetNextResurrectPrice, 5f, null);
            GameUI<GameUICoins>.Instance.Show();
        });
	    GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.5f);

		CustomAndroidAction(()=>{
			// Stops the offer's countdown by its coroutine name so it no longer runs once the
			// player surrenders with Back.
			GameUI<GameUIContinue>.Instance.StopCoroutine("CoroutineContinueCounter");
			Surrender();
		});
    }
    public void ContinueReturn()
    {
        GameUI<GameUIGetCoins>.Instance.Hide( 
            ()=>
            {
				GameUI<GameUIContinue>.Instance.Show(Singleton<NewGameManager>.Instance.GetNextResurrectPrice, 3f, null);
            }
        );
		CustomAndroidAction(()=>{
			GameUI<GameUIContinue>.Instance.StopCoroutine("CoroutineContinueCounter");
			Surrender();
		});
        
    }
    public void Resurrect()
    {
        GameUI<GameUIContinue>.Instance.Hide(
			()=>{
                Singleton<NewGameManager>.Instance.Resurrect();
				GameUI<GameUIInGame>.Instance.Show();
            }
		);
		GameUI<GameUICoins>.Instance.Hide();
        GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.0f);

		CustomAndroidAction(()=>{
			Pause();
		});

    }
    public void Surrender()
    {
        GameUI<GameUIContinue>.Instance.Hide(Result);
        GameUI<GameUICoins>.Instance.Hide();
		GameUI<GameUIBackground>.Instance.Show(duration: 0.2f, alpha: 0.5f);

		CustomAndroidAction(()=>{
			ExitGameFromResult();
		});

    }

    public void GetMoreCoinFromContinue()
    {
        GameUI<GameUIContinue>.Instance.Hide( 
            () =>
            {
                GameUI<GameUIGetCoins>.Instance.Show();
                GameUI<GameUIGetCoins>.Instance.Refresh();
            }
        );
		CustomAndroidAction(()=>{
			ContinueReturn();
		});
    }
}
