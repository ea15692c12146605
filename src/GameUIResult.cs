/*
 * Runs the end-of-run result panel: Show fills the distance and best distance labels, re-enables
 * the share button and works out whether this run set the best, then starts the Animator
 * transition. The share button shows a loading state through GameControl, posts either a
 * best-score or a normal result share depending on that flag, and reports the outcome with a
 * dialog. isAnimate and GameUIManager.IsAnimating block taps during transitions.
 */
using UnityEngine;

public class GameUIResult : MonoBehaviour 
{
	[SerializeField]	private Animator anim;
    [SerializeField]    private LocalizationKey LCK_Header;
    [SerializeField]    private LocalizationKey LCK_Distance;
    [SerializeField]    private LocalizationKey LCK_BestDistance;
    [SerializeField]    private LocalizationKey LCK_Retry;

    [SerializeField]	private UIButton buttonFacebook;

    /// <summary>
    /// Set by each Show and read later by the share handler to pick which share to post.
    /// </summary>
    private bool isNewHighScore = false;
    private System.Action animationCallback;
	private bool isAnimate = false;

	void Awake()
    {
        GameUI<GameUIResult>.Instance = this;		
    }
    public void Show(int distance, int bestdistance, System.Action callback = null)
	{
        if (isAnimate == true) return;
        if (GameUIManager.IsShowing("Result") == true) return;
		
		isAnimate = true;
        animationCallback = callback;
        LCK_Distance.Set("RESULT_DISTANCE", distance.ToString());
        LCK_BestDistance.Set("RESULT_BESTDISTANCE", bestdistance.ToString());

        buttonFacebook.isEnabled = true;

        // Equal values mean this run is the best: 120 and 120 gives true, while 90 with a best of
        // 120 gives false.
        if(distance == bestdistance){
            isNewHighScore = true;
        }else{
            isNewHighScore = false;
        }

		GameUIManager.Show("Result");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowResult");
	}
	
	public void Hide(System.Action callback = null)
	{
        if (isAnimate == true) return;
        if (GameUIManager.IsShowing("Result") == false) return;

		isAnimate = true;
        animationCallback = callback;
		GameUIManager.Hide("Result");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideResult");
	}
	
	public void OnAnimationCallback()
	{
        if (isAnimate == false) return;

		isAnimate = false;

        if (animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}

    public void UpdateLocalization()
    {
        LCK_Header.Set("RESULT_HEADER");
        LCK_Distance.Set("RESULT_DISTANCE");
        LCK_BestDistance.Set("RESULT_BESTDISTANCE");
        LCK_Retry.Set("PAUSE_RESTART");
    }

	public void OnButtonRetryPressed()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;		
		SoundManager.PlaySFX("Accept");

		GameControl.Instance.RestartGameFromResult();
	}
	
	public void OnButtonMenuPressed()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;		
		SoundManager.PlaySFX("Accept");

        GameControl.Instance.ExitGameFromResult();
	}

    public void OnButtonFacebookPressed()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;
        SoundManager.PlaySFX("Accept");

        // The button stays disabled until the share callback runs, blocking repeat taps during a
        // share.
        buttonFacebook.isEnabled = false;
        GameControl.Instance.ShareLoading(() =>
        {
            if(isNewHighScore == true){
                // Inside the callback the loading state ends and the button is re-enabled before
                // any dialog is shown.
                GameControl.Instance.FacebookShareEndlessBestScore(isSuccess =>
                {
                    GameControl.Instance.EndShareLoading();
                    buttonFacebook.isEnabled = true;

                    // Reads as not logged in, which shows the cancelled dialog; when logged in,
                    // only a successful share logs analytics and shows the success dialog, and a
                    // failure shows nothing.
                    if(!FB.IsLoggedIn == true){
                        GameControl.Instance.ShowCanceledShareDialog();
                    }else{
                        if(isSuccess == true){
                            GameAnalyticsManager.Instance.PlayerShare("BestScore");
                            GameControl.Instance.ShowSuccessShareDialog();
                        }
                    }
                });
            }else{
                // Normal share path, with the same handling but logged under "Normal".
                GameControl.Instance.FacebookShareEndlessResult(isSuccess =>
                {
                    GameControl.Instance.EndShareLoading();
                    buttonFacebook.isEnabled = true;

                    if (!FB.IsLoggedIn == true)
                    {
                        GameControl.Instance.ShowCanceledShareDialog();
                    }
                    else
                    {
                        if (isSuccess == true)
                        {
                            GameAnalyticsManager.Instance.PlayerShare("Normal");
                            GameControl.Instance.ShowSuccessShareDialog();
                        }
                    }
                });
            }
        });
    }
}
