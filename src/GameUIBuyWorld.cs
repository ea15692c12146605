/*
 * Shows the purchase panel for a locked world, filling its headers and coin price from the given
 * WorldProperty before playing the show animation. Show and Hide set isAnimate, and the panel
 * ignores further Show, Hide and button calls until OnAnimationFinish clears it and releases
 * GameUIManager's animation state. Both buttons hand the stored world back to GameControl.
 */
using UnityEngine;

public class GameUIBuyWorld : MonoBehaviour
{
	[SerializeField]
	private Animator anim;

	[SerializeField]
	private LocalizationKey LCK_Header1;

	[SerializeField]
	private LocalizationKey LCK_Header2;

	[SerializeField]
	private LocalizationKey LCK_Button;

	[SerializeField]
	private UILabel labelWorldCoin;
	
	/// <summary>
	/// Set by Show and read by both button handlers; it is null until Show has run once.
	/// </summary>
	private WorldProperty worldBuy;

	private bool isAnimate;

	private void Awake()
	{
		GameUI<GameUIBuyWorld>.Instance = this;
	}

	public void Show(WorldProperty world)
	{
		if (isAnimate)
			return;
		isAnimate = true;

		worldBuy = world;

		LCK_Header1.Set("BUY_WORLD_HEADER_1");
		// The second header takes the world's clear requirement text from GameData as its
		// argument.
		LCK_Header2.Set("BUY_WORLD_HEADER_2", Singleton<GameData>.Instance.GetWorldClearString(world.worldID));
		LCK_Button.Set("BUY_PLANE_BUTTON");
		
		// Concatenating with an empty string turns the integer price into the label text.
		labelWorldCoin.text = world.unlockCoins + string.Empty;

		GameUIManager.Show("Buy");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowBuyWorld");
	}

	public void Hide()
	{
		if (isAnimate)
			return;
		isAnimate = true;
		
		GameUIManager.Hide("Buy");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideBuyWorld");
	}

	public void OnAnimationFinish()
	{
		// This guard stops a stray finish event from calling StopAnimate when no show or hide is
		// running.
		if (!isAnimate)
			return;
		isAnimate = false;

		GameUIManager.StopAnimate();
	}

	#region Button Listener

	public void OnButtonClosePressed()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Button");
		Singleton<GameControl>.Instance.WorldBuyClose(worldBuy);
	}
	
	public void OnButtonBuyPressed()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		// With too few coins the player is routed to the coin store instead of buying.
		if (Singleton<GameData>.Instance.playerData.Coins >= worldBuy.unlockCoins)
		{
			SoundManager.PlaySFX("Accept");
			Singleton<GameControl>.Instance.WorldBuyButton(worldBuy);
		}
		else
		{
			SoundManager.PlaySFX("Button");
			Singleton<GameControl>.Instance.GetMoreCoinFromWorld();
		}
	}

	#endregion
}
