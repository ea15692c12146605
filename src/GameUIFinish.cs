/*
 * Shown when a world is completed. Show puts the localized names of the worlds that this one
 * unlocks into the description, and the buttons move on to the next world, exit to the menu or
 * share on Facebook. Show and Hide set isAnimate, which blocks input until OnAnimationCallback
 * clears it, runs the stored callback and ends GameUIManager's animation state.
 */
using UnityEngine;

public class GameUIFinish : MonoBehaviour
{
	[SerializeField]
	private Animator anim;

	
	private System.Action animationCallback;
	
	private bool isAnimate;

	[SerializeField]
	private LocalizationKey LCK_Header;

	[SerializeField]
	private LocalizationKey LCK_Description;

	[SerializeField]
	private LocalizationKey LCK_Restart;

	[SerializeField]
	private UIButton buttonFacebook;

	private void Awake ()
	{
		GameUI<GameUIFinish>.Instance = this;
	}

	public void Show (WorldProperty worldProperty, System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsShowing ("Finish"))
			return;
		isAnimate = true;

		animationCallback = callback;

		string worldNames = string.Empty;
		// Puts " , " between names but not after the last: two IDs give "A , B", one gives just
		// its name, and an empty array leaves the string empty.
		for (int i = 0; i < worldProperty.unlockNextWorldID.Length; ++i)
		{
			string worldNameKey = Singleton<GameData>.Instance.GetWorld(worldProperty.unlockNextWorldID[i]).worldNameKey;
			worldNames += GarnoviaLocalization.Get(worldNameKey);
			if (i != worldProperty.unlockNextWorldID.Length - 1)
			{
				worldNames += " , ";
			}
		}

		// Enabled on every Show so the share button starts out usable each time the panel opens.
		buttonFacebook.isEnabled = true;
		LCK_Description.Set("FINISH_DESCRIPTION", worldNames); 

		GameUIManager.Show ("Finish");
		GameUIManager.StartAnimate ();
		anim.SetTrigger ("ShowFinish");
	}

	public void Hide (System.Action callback = null)
	{
		if (isAnimate)
			return;
		if (!GameUIManager.IsShowing ("Finish"))
			return;
		isAnimate = true;

		animationCallback = callback;
		
		GameUIManager.Hide ("Finish");
		GameUIManager.StartAnimate ();
		anim.SetTrigger ("HideFinish");
	}

	public void OnAnimationCallback ()
	{
		if (!isAnimate)
			return;
		isAnimate = false;

		if (animationCallback != null)
			animationCallback ();

		GameUIManager.StopAnimate ();
	}

	public void UpdateLocalization()
	{
		LCK_Header.Set("DAILYLOGIN_CONGRATULATION");
		LCK_Description.Set("FINISH_DESCRIPTION");
		LCK_Restart.Set("FINISH_NEXT");
	}

	#region Button Listener

	public void OnButtonRestartPressed ()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.RestartGameAndNextWorld();
	}
	
	public void OnButtonMenuPressed ()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.ExitGameFromFinish();
	}

	public void OnButtonFacebookPressed()
	{
		if (isAnimate)
			return;
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX ("Accept");
		
		// Disabled for the whole share so repeated presses cannot start a second share; the share
		// callback enables it again whatever the outcome.
		buttonFacebook.isEnabled = false;
		Singleton<GameControl>.Instance.ShareLoading (() => 
		{
			Singleton<GameControl>.Instance.FacebookShareNewLevel((isSuccess) => 
			{
				// Runs when the share attempt ends and closes the loading state before any dialog
				// appears.
				Singleton<GameControl>.Instance.EndShareLoading();
				buttonFacebook.isEnabled = true;
				
				// Not being logged in is treated as a canceled share whatever isSuccess says; a
				// logged-in failure shows nothing.
				if (!FB.IsLoggedIn)
				{
					Singleton<GameControl>.Instance.ShowCanceledShareDialog();
				}
				else if (isSuccess)
				{
					// The share is recorded for analytics only on success.
					Singleton<GameAnalyticsManager>.Instance.PlayerShare("Cleared");
					Singleton<GameControl>.Instance.ShowSuccessShareDialog();
				}
				else
				{
				}
			});
		});
	}

	#endregion
}
