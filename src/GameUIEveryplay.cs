/*
 * Show and Hide run the given callback at once, with no animation and no registration with
 * GameUIManager, and the other handlers do nothing. Callers therefore continue immediately.
 */
using UnityEngine;

public class GameUIEveryplay : MonoBehaviour
{
	[SerializeField]
	private Animator anim;


	private System.Action animationCallback;
	
	private bool isAnimate;

	[SerializeField]
	private LocalizationKey LCK_Header;

	[SerializeField]
	private LocalizationKey LCK_Share;

	private void Awake()
	{
		GameUI<GameUIEveryplay>.Instance = this;
	}

	public void Show(System.Action callback = null)
	{
		if (callback != null)
			callback();
	}

	public void Hide(System.Action callback = null)
	{
		if (callback != null)
			callback();
	}

	public void OnAnimationCallback()
	{
	}

	public void UpdateLocalization()
	{
	}
	
	public void OnButtonWatchPressed()
	{
	}

	public void OnButtonSharePressed()
	{
	}
}
