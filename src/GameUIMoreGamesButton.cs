/*
 * Animates a single more-games button in and out, registering its visible state with GameUIManager
 * under "MoreGamesButton", and routes its press to GameControl.MoreGames. isAnimate drops Show,
 * Hide and presses while a transition runs.
 */
using UnityEngine;

public class GameUIMoreGamesButton : MonoBehaviour 
{
	[SerializeField]	private Animator anim;
	
	private System.Action animationCallback;
	private bool isAnimate = false;
	
	[SerializeField]	private UIButton buttonMoreGames;

    [SerializeField] private LocalizationKey LCK_ButtonText;
	
	void Awake()
	{
		GameUI<GameUIMoreGamesButton>.Instance = this;		
	}

	public void Show()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("MoreGamesButton") == true) return;
		
		isAnimate = true;
		GameUIManager.Show("MoreGamesButton");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowMoreGamesButton");
	}
	
	public void Hide()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("MoreGamesButton") == false) return;
		
		isAnimate = true;
		GameUIManager.Hide("MoreGamesButton");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideMoreGamesButton");
	}
	
    /// <summary>
    /// Runs with no isAnimate check, so each call clears the flag and stops the shared animation
    /// state.
    /// </summary>
    public void OnAnimationCallback()
    {
		if(animationCallback != null) animationCallback();
		
        isAnimate = false;
        GameUIManager.StopAnimate();
    }

    public void UpdateLocalization()
    {
        LCK_ButtonText.Set("MOREGAME_BUTTON");
    }

    /// <summary>
    /// Ignored while either this button or GameUIManager is animating.
    /// </summary>
    public void OnButtonPressed()
    {
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
        GameControl.Instance.MoreGames();	
    }
}
