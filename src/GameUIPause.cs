/*
 * Runs the pause panel: Show refreshes the music label and SFX toggle from GameOption, logs the
 * music setting to analytics, then starts the Animator transition, and OnAnimationCallback
 * finishes it. Resume, menu and restart hand off to GameControl and act only while NewGameManager
 * reports the game paused. isAnimate drops overlapping Show or Hide calls and button taps during a
 * transition.
 */
using UnityEngine;

public class GameUIPause : MonoBehaviour
{
	[SerializeField]	private Animator anim;
	private System.Action animationCallback;
	private bool isAnimate = false;
    
    [SerializeField] private GameObject _option_SFX_ON;
    [SerializeField] private GameObject _option_SFX_OFF;

	[SerializeField]	private LocalizationKey LCK_Header;
    [SerializeField]    private LocalizationKey LCK_Resume;
    [SerializeField]    private LocalizationKey LCK_Restart;
    [SerializeField] private LocalizationKey LCK_MusicName;

	void Awake()
	{
		GameUI<GameUIPause>.Instance = this;		
	}


	public void Show(System.Action callback = null)
	{

		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Pause") == true) return;
		
		isAnimate = true;
		animationCallback = callback;

		//BGM button
		UpdateBGMButton();

		// Each Show logs the BGM state, on or off; the SFX state is logged below only when it is
		// off.
		if(GameOption.OptionBGM == true){
			GameAnalyticsManager.Instance.GUIOption("On", "BGM");
		}else{
			GameAnalyticsManager.Instance.GUIOption("Off", "BGM");
		}


        if (GameOption.OptionSFX == true)
        {
            _option_SFX_ON.SetActive(true);
            _option_SFX_OFF.SetActive(false);
        }
        else
        {
            _option_SFX_ON.SetActive(false);
            _option_SFX_OFF.SetActive(true);
            GameAnalyticsManager.Instance.GUIOption("Off", "SFX");
        }

		GameUIManager.Show("Pause");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowPause");
	}
	
	public void Hide(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Pause") == false) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Hide("Pause");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HidePause");
	}
	
	/// <summary>
	/// Clears isAnimate first so the callback may start another transition; StopAnimate follows the
	/// callback.
	/// </summary>
	public void OnAnimationCallback(){
		if(isAnimate == false) return;

		isAnimate = false;
		if(animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}

    public void UpdateLocalization()
    {
		LCK_Header.Set("PAUSE_HEADER");
		LCK_Resume.Set("PAUSE_RESUME");
		LCK_Restart.Set("PAUSE_RESTART");
		UpdateBGMButton();
    }

    /// <summary>
    /// Same selection as the options panel: track 1 to 3, random, or no music; other IDs leave the
    /// label unchanged.
    /// </summary>
    public void UpdateBGMButton()
    {
		if(GameOption.OptionBGM == true){
			if(GameOption.OptionEnableRandomBGM == true){
				LCK_MusicName.Set("MUSICSELECT_RANDOM");
			}else{
				if(GameOption.OptionBGMID == 1){
					LCK_MusicName.Set("MUSICSELECT_MUSIC", "1");
				}else if(GameOption.OptionBGMID == 2){
					LCK_MusicName.Set("MUSICSELECT_MUSIC", "2");
				}else if(GameOption.OptionBGMID == 3){
					LCK_MusicName.Set("MUSICSELECT_MUSIC", "3");
				}
			}
		}else{
			LCK_MusicName.Set("MUSICSELECT_NOMUSIC");
		}

	}
	
    /// <summary>
    /// Needs the game to be paused and no transition running in this panel or in GameUIManager.
    /// </summary>
    public void OnButtonResumePressed()
    {
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;		
        if(NewGameManager.Instance.IsPaused == false) return;
		
		SoundManager.PlaySFX("Accept");
        GameControl.Instance.Resume();
    }

    /// <summary>
    /// Checks this panel's isAnimate and the pause state but not GameUIManager.IsAnimating, so it
    /// can act while another panel animates.
    /// </summary>
    public void OnButtonMenuPressed()
    {
		if(isAnimate == true) return;
        if(NewGameManager.Instance.IsPaused == false) return;
		
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.ExitGameFromPause();
    }

    /// <summary>
    /// Same guards as the menu button before GameControl restarts from pause.
    /// </summary>
    public void OnButtonRestartPressed()
    {
		if(isAnimate == true) return;
        if(NewGameManager.Instance.IsPaused == false) return;
		
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.RestartGameFromPause();
    }

	public void OnButtonBGMPressed()
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.MusicSelect();
	}

    public void OnButtonSFXPressed()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        // Flips GameOption.OptionSFX and the ON/OFF pair together and logs the new state; the
        // Accept sound plays afterwards, once the flag has changed.
        if (GameOption.OptionSFX == true)
        {
            _option_SFX_ON.SetActive(false);
            _option_SFX_OFF.SetActive(true);
            GameOption.OptionSFX = false;
            GameAnalyticsManager.Instance.GUIOption("Off", "SFX");
        }
        else
        {
            _option_SFX_ON.SetActive(true);
            _option_SFX_OFF.SetActive(false);
            GameOption.OptionSFX = true;
            GameAnalyticsManager.Instance.GUIOption("On", "SFX");
        }

        SoundManager.PlaySFX("Accept");
    }
}
