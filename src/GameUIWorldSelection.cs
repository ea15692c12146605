/*
 * Runs the world selection screen. Show rebuilds the world list only if a refresh was requested,
 * hooks OnPanelStop to the centering component, then animates in. Refresh rebuilds at once if the
 * screen is showing, or leaves toggleUpdate set for the next Show. The cursor buttons spring the
 * scroll view one 260-unit step, and OnPanelStop turns the resting x back into pageIndex.
 */
using UnityEngine;

public class GameUIWorldSelection : MonoBehaviour {

	[SerializeField] Animator anim;
	public WorldSelectorList worldList;
	
	System.Action animationCallback;
	bool isAnimate = false;
	
	[SerializeField] LocalizationKey LCK_Header;
	
	[SerializeField] SpringPanel springPanel;
	[SerializeField] UICenterOnChild uiCenter;
	[SerializeField] UIScrollView scrollview;
	
	int pageIndex = 0;

	int _panelMove;
	public bool toggleUpdate = true;
	
	void Awake() {
		GameUI<GameUIWorldSelection>.Instance = this;
	}
	
	public void Show(System.Action callback = null) {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("World") == true) return;
		isAnimate = true;
		animationCallback = callback;
		
		// toggleUpdate starts true, so the first Show always refreshes the list.
		if (toggleUpdate == true) {
			toggleUpdate = false;
			worldList.Refresh();
		}
		
		uiCenter.onFinished = OnPanelStop;
		GameUIManager.Show("World");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowWorld");
	}
	
	public void Hide(System.Action callback = null) {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("World") == false) return;
		isAnimate = true;
		animationCallback = callback;
		
		GameUIManager.Hide("World");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideWorld");
	}
	
	public void OnAnimationCallback() {
		if (isAnimate == false) return;
		isAnimate = false;
		
		if (animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}
	
	public void UpdateLocalization() {
		LCK_Header.Set("WORLD_HEADER");
	}
	
	public void Refresh() {
		toggleUpdate = true;
		if (GameUIManager.IsShowing("World") == true) {
			toggleUpdate = false;
			worldList.Refresh();
		}
	}
	
	public void OnButtonClosePressed() {
		if (isAnimate == true) return;
		if (GameUIManager.IsAnimating == true) return;
		SoundManager.PlaySFX("Button");
		Singleton<GameControl>.Instance.CloseUI();
	}

    public void OnPanelStop()
    {
        // The cast applies to the negated x, then integer division truncates: x = -520 gives 520 /
        // 260 = 2, and x = -390 gives 1.
        pageIndex = (int)-scrollview.transform.localPosition.x / 260;
    }

	public void OnButtonCursorLeft() {
		if (isAnimate == true) return;
		if (GameUIManager.IsAnimating == true) return;
		SoundManager.PlaySFX("Accept");
		
		if (pageIndex <= 0) return;
		
		// The target is one step right of the current page: pageIndex 2 aims at x = -520 + 260 =
		// -260, which OnPanelStop later reads as page 1.
		SpringPanel.Begin(scrollview.gameObject, new Vector3(-pageIndex * 260 + 260 , -16, 0), 30).onFinished = OnPanelStop;
	}
	
	public void OnButtonCursorRight() {
		if (isAnimate == true) return;
		if (GameUIManager.IsAnimating == true) return;
		SoundManager.PlaySFX("Accept");
		
		// worldList.Count counts pages of up to four worlds. With 5 worlds Count is 2, so the
		// right cursor stops at pageIndex 1.
		if (pageIndex >= worldList.Count - 1) return;
		
		SpringPanel.Begin(scrollview.gameObject, new Vector3(-pageIndex * 260 - 260 , -16, 0), 30).onFinished = OnPanelStop;
	}
}
