/*
 * Offers the player a paid resurrection with a visible countdown. Show writes the rate label,
 * starts CoroutineContinueCounter and plays the show animation; if the countdown reaches zero the
 * coroutine calls GameControl.Surrender. The continue and close buttons stop the countdown first,
 * so only one of those outcomes happens. isAnimate blocks input until OnAnimationCallback clears
 * it and runs the callback stored by Show or Hide.
 */
using UnityEngine;
using System.Collections;

public class GameUIContinue : MonoBehaviour
{
	[SerializeField]
	private Animator anim;


	[SerializeField]
	private LocalizationKey LCK_Continue;
	
	[SerializeField]
	private LocalizationKey LCK_Resurrect;


	[SerializeField]
	private UILabel labelTimecount;
	
	[SerializeField]
	private UILabel labelResurrectRate;
	
	private System.Action animationCallback;
	
	private System.Action timeoutCallback;
	
	private bool isAnimate;

	private void Awake()
	{
		GameUI<GameUIContinue>.Instance = this;
	}

	public void Show(int resurrectRate, float countdown, System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsShowing("Continue"))
			return;
		isAnimate = true;

		animationCallback = callback;

		labelResurrectRate.text = resurrectRate + string.Empty;
		// Started by name so the button handlers can stop it with StopCoroutine using the same
		// string.
		StartCoroutine("CoroutineContinueCounter", countdown);
		GameUIManager.Show("Continue");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowContinue");
	}

	public void Hide(System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (!GameUIManager.IsShowing("Continue"))
			return;
		isAnimate = true;

		animationCallback = callback;

		GameUIManager.Hide("Continue");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideContinue");
	}

	public void OnAnimationCallback()
	{
		if (!isAnimate)
			return;
		// The flag is cleared before the callback runs, so the callback may itself call Show or
		// Hide.
		isAnimate = false;
		if (animationCallback != null)
			animationCallback();
		GameUIManager.StopAnimate();
	}

	public void UpdateLocalization()
	{
		LCK_Continue.Set("CONTINUE_HEADER");
		LCK_Resurrect.Set("CONTINUE_RESURRECT");
	}
	
	private IEnumerator CoroutineContinueCounter(float time)
	{
		float continue_timecount = time;

		while (continue_timecount > 0)
		{
			// Mathf.Ceil shows whole seconds rounded up: 2.3 seconds left displays 3 and 0.1
			// displays 1, so the label never reads 0 while time remains.
			labelTimecount.text = Mathf.Ceil(continue_timecount) + string.Empty;
			// Unscaled time keeps the countdown running even when Time.timeScale is zero.
			continue_timecount -= Time.unscaledDeltaTime;

			yield return new WaitForEndOfFrame();
		}

		continue_timecount = 0;

		Singleton<GameControl>.Instance.Surrender();
	}

	#region Button Listener

	public void OnButtonContinuePressed()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		StopCoroutine("CoroutineContinueCounter");

		// With enough coins for the next resurrect price the player is revived; otherwise they are
		// sent to get more coins.
		if (Singleton<GameData>.Instance.playerData.Coins >= Singleton<NewGameManager>.Instance.GetNextResurrectPrice)
		{
			Singleton<GameControl>.Instance.Resurrect();
			SoundManager.PlaySFX("Accept");
		}
		else
		{
			Singleton<GameControl>.Instance.GetMoreCoinFromContinue();
			SoundManager.PlaySFX("Button");
		}
	}

	public void OnButtonClosePressed()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Button");
		StopCoroutine("CoroutineContinueCounter");
		Singleton<GameControl>.Instance.Surrender();
	}

	#endregion
}
