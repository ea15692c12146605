/*
 * Controls the title panel. Show and Hide register "Start" with GameUIManager, fire Animator
 * triggers and store an optional callback. OnAnimationCallback runs that callback once a pending
 * animation is reported finished. The start button asks GameControl to start the game only when
 * neither this panel nor any other UI is animating.
 */
using UnityEngine;

public class GameUIStart : MonoBehaviour {

	[SerializeField] Animator anim;
	
	System.Action animationCallback;
	bool isAnimate = false;
	
	[SerializeField] LocalizationKey LCK_TapToStart;
	
	void Awake() {
		GameUI<GameUIStart>.Instance = this;
	}
	
	public void Show(System.Action callback = null) {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("Start") == true) return;
		isAnimate = true;
		animationCallback = callback;
		
		GameUIManager.Show("Start");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowStart");
	}
	
	public void Hide(System.Action callback = null) {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("Start") == false) return;
		isAnimate = true;
		animationCallback = callback;
		
		GameUIManager.Hide("Start");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideStart");
	}
	
	public void OnAnimationCallback() {
		// Skipped unless Show or Hide set the flag, so a stray call neither runs the callback nor
		// calls StopAnimate.
		if (isAnimate == false) return;
		isAnimate = false;
		
		if (animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
    }

    public void UpdateLocalization() {
		LCK_TapToStart.Set("START_HEADER");
	}
	
	public void Button_StartGame() {
		if (isAnimate == true) return;
		if (GameUIManager.IsAnimating == true) return;
		// Both animation checks come before the sound, so an ignored press here is silent.
		SoundManager.PlaySFX("Accept");
		
		Singleton<GameControl>.Instance.StartGame();
	}

	
}
