/*
 * Shows and hides the star counter panel with the same flag and GameUIManager pattern as the other
 * panels. Show also writes the player's current star total into the label before the show trigger
 * fires.
 */
using UnityEngine;

public class GameUIStars : MonoBehaviour {

	[SerializeField] Animator anim;
	[SerializeField] UILabel labelStar;

	System.Action animationCallback;
	bool isAnimate = false;
	
	void Awake() {
		GameUI<GameUIStars>.Instance = this;
	}
	
	public void Show() {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("Stars") == true) return;
		isAnimate = true;
		GameUIManager.Show("Stars");
		GameUIManager.StartAnimate();
		UpdateStars();
		anim.SetTrigger("ShowStars");
	}

	public void Hide() {
		if (isAnimate == true) return;
		if (GameUIManager.IsShowing("Stars") == false) return;
		isAnimate = true;
		GameUIManager.Hide("Stars");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideStars");
	}
	

	public void OnAnimationCallback() {
		if (animationCallback != null) animationCallback();
		isAnimate = false;
		GameUIManager.StopAnimate();
	}
	

    public void UpdateStars()
    {
        // The label keeps the value read at the last call. Any later change to Stars appears only
        // when this runs again.
        labelStar.text = Singleton<GameData>.Instance.playerData.Stars.ToString();
    }
}
