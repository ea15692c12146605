/*
 * Shows and hides the more-games panel through its Animator and GameUIManager, with isAnimate
 * blocking overlapping transitions and button taps. The close button hands off to GameControl, and
 * three others each open a fixed store page with Application.OpenURL.
 */
using UnityEngine;

public class GameUIMoreGames : MonoBehaviour 
{
	[SerializeField]	private Animator anim;
	private System.Action animationCallback;
	private bool isAnimate = false;

    [SerializeField] private LocalizationKey LCK_Header;
	
	void Awake()
	{
		GameUI<GameUIMoreGames>.Instance = this;		
	}

	public void Show()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("MoreGames") == true) return;
		
		isAnimate = true;
		GameUIManager.Show("MoreGames");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowMoreGames");
	}
	
	public void Hide()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("MoreGames") == false) return;
		
		isAnimate = true;
		GameUIManager.Hide("MoreGames");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideMoreGames");
	}
	
    /// <summary>
    /// Unlike Show and Hide there is no isAnimate check here: every call clears the flag and calls
    /// GameUIManager.StopAnimate.
    /// </summary>
    public void OnAnimationCallback()
    {
		if(animationCallback != null) animationCallback();
		
        isAnimate = false;
        GameUIManager.StopAnimate();
    }

    public void UpdateLocalization()
    {
        LCK_Header.Set("MOREGAME_BUTTON");
    }
	
    /// <summary>
    /// Plays the sound before GameControl.CloseMoreGames; both steps are skipped while this panel
    /// or GameUIManager is animating.
    /// </summary>
    public void OnButtonClosePressed()
    {
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
        GameControl.Instance.CloseMoreGames();	
    }
    /// <summary>
    /// Blocked during transitions like the other buttons, then hands the fixed address to the
    /// platform URL handler.
    /// </summary>
    public void OnRetryRunPressed()
    {
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.retryrun");
    }
	public void OnRetroBirdPressed()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.retrobird");
	}
	public void OnRetroTapFlyPressed()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.retrotapandfly");
	}
	
}
