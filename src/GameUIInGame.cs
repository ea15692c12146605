/*
 * Drives the in-game panel: Show and Hide start a show or hide animation through GameUIManager and
 * the Animator, and OnAnimationCallback ends it and runs the caller's callback. The isAnimate flag
 * blocks overlapping transitions and the pause button, and Distance writes the run distance to a
 * label.
 */
using UnityEngine;

public class GameUIInGame : MonoBehaviour
{	
	[SerializeField]	private Animator anim;
	private System.Action animationCallback;
	private bool isAnimate = false;

    [SerializeField]  private UILabel distance;
	
	void Awake()
	{
		GameUI<GameUIInGame>.Instance = this;		
	}

	public void Show(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("InGame") == true) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Show("InGame");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowInGame");
	}
	
	public void Hide(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("InGame") == false) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Hide("InGame");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideInGame");
	}
	
	/// <summary>
	/// Clears isAnimate before running the callback, so the callback may call Show or Hide on this
	/// panel again.
	/// </summary>
	public void OnAnimationCallback(){
		if(isAnimate == false) return;

		isAnimate = false;
		if(animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}

	public int Distance{
		set{
			// For example 350 becomes "350 m".
			distance.text = value + " m";
		}
	}

	public void OnButtonPausePressed()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;		
        if(NewGameManager.Instance.IsPaused == true) return;
		
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.Pause();
	}
	
}
