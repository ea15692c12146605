/*
 * Small panel showing the player's coin balance. Show refreshes the label before animating in, and
 * the isAnimate flag plus GameUIManager's "Coins" visibility state keep Show and Hide from running
 * twice.
 */
using UnityEngine;

public class GameUICoins : MonoBehaviour
{
	[SerializeField]
	private Animator anim;
	
	private System.Action animationCallback;

	private bool isAnimate;

	[SerializeField]
	private UILabel labelCoins;

	private void Awake()
	{
		GameUI<GameUICoins>.Instance = this;
	}

	public void Show()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsShowing("Coins"))
			return;
		isAnimate = true;
		
		GameUIManager.Show("Coins");
		GameUIManager.StartAnimate();
		UpdateCoins();
		anim.SetTrigger("ShowCoins");
	}

	public void Hide()
	{
		if (isAnimate)
			return;
		if (!GameUIManager.IsShowing("Coins"))
			return;
		isAnimate = true;
		
		GameUIManager.Hide("Coins");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideCoins");
	}

	public void OnAnimationCallback()
	{
		if (animationCallback != null)
			animationCallback();
		isAnimate = false;

		GameUIManager.StopAnimate();
	}
	
	/// <summary>
	/// The label only changes when this runs, so coin changes made while the panel is visible need
	/// a call here.
	/// </summary>
	public void UpdateCoins()
	{
		labelCoins.text = Singleton<GameData>.Instance.playerData.Coins.ToString();
	}
}
