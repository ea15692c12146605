/*
 * Shows and hides the loading panel with an Animator trigger, using isAnimate to drop Show or Hide
 * calls made while a transition runs. OnAnimationFinish closes the transition and runs the stored
 * callback, and UpdateLocalization sets the loading label text.
 */
using UnityEngine;

public class GameUILoader : MonoBehaviour
{	
	[SerializeField]	private Animator anim;
    [SerializeField]  private LocalizationKey LCK_Loading;

	private System.Action animationCallback;
	private bool isAnimate = false;

	void Awake()
	{
		GameUI<GameUILoader>.Instance = this;		
	}

	public void Show(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Loader") == true) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Show("Loader");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowLoader");
	}
	
	public void Hide(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Loader") == false) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Hide("Loader");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideLoader");
	}
	
	/// <summary>
	/// A call with no pending transition does nothing, so a stray second call cannot run the
	/// callback twice.
	/// </summary>
	public void OnAnimationFinish(){
		if(isAnimate == false) return;

		isAnimate = false;
		if(animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}

	public void UpdateLocalization()
	{
        LCK_Loading.Set("LOADING");
	}
}
