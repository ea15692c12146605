/*
 * Drives the side menu panel. Show and Hide register "SideMenu" with GameUIManager, call
 * StartAnimate and fire an Animator trigger. OnAnimationFinish then clears isAnimate, runs the
 * stored callback and calls StopAnimate. Until that finish call arrives, isAnimate blocks a second
 * Show or Hide and every button. Each button opens a screen through GameControl, unless a UI
 * animation is running or that screen is already showing.
 */
using UnityEngine;

public class GameUISideMenu : MonoBehaviour {

	[SerializeField] Animator anim;
	
	System.Action animationCallback;
	bool isAnimate = false;
	
	void Awake() {
		// Registers this component as the instance that GameUI<GameUISideMenu> hands to other
		// code.
		GameUI<GameUISideMenu>.Instance = this;
	}

	public void Show(System.Action callback = null) {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("SideMenu") == true) return;
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Show("SideMenu");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowSideMenu");
	}
	
	public void Hide(System.Action callback = null) {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("SideMenu") == false) return;
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Hide("SideMenu");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideSideMenu");
	}
	
	public void OnAnimationFinish() {
		// Returns early unless a Show or Hide is pending, so a repeated finish call cannot run the
		// callback twice. The callback runs before StopAnimate.
		if (isAnimate == false) return;
		isAnimate = false;
		if (animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}

	public void OnButtonWorldPressed() {
		if (isAnimate == true) return;
		// The sound plays before the global IsAnimating check. A press during another panel's
		// animation is heard but ignored; only this panel's own animation silences it.
		SoundManager.PlaySFX("Accept");
		if (GameUIManager.IsAnimating == true) return;
		if (GameUIManager.IsShowing("World") == true) return;
		Singleton<GameControl>.Instance.WorldSelect();
	}

	public void OnButtonPlanePressed() {
		if (isAnimate == true) return;
		SoundManager.PlaySFX("Accept");
		if (GameUIManager.IsAnimating == true) return;
		if (GameUIManager.IsShowing("Plane") == true) return;
		Singleton<GameControl>.Instance.PlaneSelect();
	}

	public void OnButtonMoneyPressed() {
		if (isAnimate == true) return;
		SoundManager.PlaySFX("Accept");
		if (GameUIManager.IsAnimating == true) return;
		if (GameUIManager.IsShowing("GetCoin") == true) return;
		Singleton<GameControl>.Instance.GetCoin();
	}

	public void OnButtonAchievementPressed() {
		if (isAnimate == true) return;
		SoundManager.PlaySFX("Accept");
		if (GameUIManager.IsAnimating == true) return;
		if (GameUIManager.IsShowing("Achievements") == true) return;
		Singleton<GameControl>.Instance.Achievements();
	}

	public void OnButtonOptionPressed() {
		if (isAnimate == true) return;
		SoundManager.PlaySFX("Accept");
		if (GameUIManager.IsAnimating == true) return;
		if (GameUIManager.IsShowing("Option") == true) return;
		Singleton<GameControl>.Instance.Option();
	}

}
