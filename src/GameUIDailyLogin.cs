/*
 * Daily reward popup: Show writes the coin amount and plays the intro, the done button asks
 * GameControl to hide it, and Hide plays the outro. isAnimate blocks repeat calls and input until
 * OnAnimationFinish, which clears the flag, runs the stored callback and releases GameUIManager's
 * animation state.
 */
using UnityEngine;

/// <summary>
/// Daily login reward panel; coins is the reward shown as text.
/// </summary>
public class GameUIDailyLogin : MonoBehaviour
{
	[SerializeField]
	private Animator anim;


	private System.Action animationCallback;
	
	private bool isAnimate;

	[SerializeField]
	public UILabel coin;

	[SerializeField]
	public LocalizationKey LCK_Header;

	[SerializeField]
	public LocalizationKey LCK_Congrat;

	[SerializeField]
	public LocalizationKey LCK_Description;

	[SerializeField]
	public LocalizationKey LCK_Button;


	private void Awake()
	{
		GameUI<GameUIDailyLogin>.Instance = this;
	}

	public void Show(int coins, System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsShowing("DailyLogin"))
			return;
		isAnimate = true;

		coin.text = coins.ToString();
		// This replaces any earlier callback, so only the callback from the latest Show or Hide
		// runs when its animation finishes.
		animationCallback = callback;

		GameUIManager.Show("DailyLogin");
		GameUIManager.StartAnimate();
		anim.SetTrigger("DailyLoginIntro");
	}

	public void Hide(System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (!GameUIManager.IsShowing("DailyLogin"))
			return;
		isAnimate = true;

		animationCallback = callback;
		
		GameUIManager.Hide("DailyLogin");
		GameUIManager.StartAnimate();
		anim.SetTrigger("DailyLoginOutro");
	}

	public void OnAnimationFinish()
	{
		if (!isAnimate)
			return;
		// The flag is cleared before the callback, so the callback may open or close the panel
		// again.
		isAnimate = false;

		if (animationCallback != null)
			animationCallback();
		GameUIManager.StopAnimate();
	}

	/// <summary>
	/// Sets only the fixed texts; the coin amount comes from Show.
	/// </summary>
	public void UpdateLocalization()
	{
		LCK_Header.Set("DAILYLOGIN_HEADER");
		LCK_Congrat.Set("DAILYLOGIN_CONGRATULATION");
		LCK_Description.Set("DAILYLOGIN_DESCRIPTION");
		LCK_Button.Set("DAILYLOGIN_DONE");
	}
	
	#region Button Listener

	public void OnButtonDonePressed()
	{
		// Both guards are needed: isAnimate covers this panel's own animation, and
		// GameUIManager.IsAnimating covers any other panel's.
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.DailyLoginHide();
	}

	#endregion
}
