/*
 * Runs a single alert popup through GameUIManager. Show and Hide do nothing while an animation
 * runs or when the "Alert" state already matches; otherwise they fire the animator trigger and
 * mark it as animating. OnAnimationFinish clears that flag, runs the stored callback and stops the
 * manager's animating state. The button plays a sound and invokes the delegate stored by Show, but
 * is ignored while animating.
 */
using UnityEngine;

public class AchievementPopupAttribute
{
	public string key;
	public int star;
}

public class GameUIAlert : MonoBehaviour 
{
	[SerializeField] private Animator anim = null;

	[SerializeField] private LocalizationKey LCK_Description = null;
	[SerializeField] private LocalizationKey LCK_ButtonText = null;

	private System.Action buttonDelegate = null;
	private System.Action animationCallback = null;

	private bool isAnimate = false;

	#region INITIALIZE
	void Awake()
	{
		// Registers this component as the shared instance reachable through
		// GameUI<GameUIAlert>.Instance.
		GameUI<GameUIAlert>.Instance = this;
	}
	#endregion

	/// <summary>
	/// Show Popup Window
	/// </summary>
	/// <param name="desc">Description</param>
	/// <param name="txt">Button Text</param>
	/// <param name="btn">Button Handler</param>
	/// <param name="callback">Animation Callback</param>
	public void Show(string desc, string txt, System.Action btn, System.Action callback=null)
	{
		// isAnimate blocks overlapping Show and Hide calls until OnAnimationFinish clears it.
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Alert") == true) return;
		
		isAnimate = true;
		buttonDelegate = btn;
		LCK_Description.text = desc;
		LCK_ButtonText.text = txt;
		animationCallback = callback;
		
		GameUIManager.Show("Alert");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("ShowAlert");
	}

	/// <summary>
	/// Hides Popup Window
	/// </summary>
	/// <param name="callback">Animation Callback</param>
	public void Hide(System.Action callback=null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Alert") == false) return;
		
		isAnimate = true;
		animationCallback = callback;

		GameUIManager.Hide("Alert");
		GameUIManager.StartAnimate();

		anim.SetTrigger("HideAlert");
	}
	
	public void OnAnimationFinish()
	{
		// The flag check makes repeated finish calls after one trigger run the callback only once.
		if(isAnimate == false) return;
		
		isAnimate = false;
		
		// Because the flag is cleared first, the callback may call Show or Hide again, while
		// GameUIManager still reports animating until StopAnimate below.
		if(animationCallback != null) animationCallback();
		
		GameUIManager.StopAnimate();
	}

	public void UpdateLocalization()
	{
		LCK_Description.Set("LANGUAGE");
		LCK_ButtonText.Set("LANGUAGE");
	}

	public void OnButtonPressed()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;

		SoundManager.PlaySFX("Button");
		buttonDelegate();
	}


}
