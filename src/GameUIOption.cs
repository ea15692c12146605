/*
 * Runs the options panel: Show syncs the music label and the SFX on/off objects with GameOption
 * before starting its Animator transition, and OnAnimationCallback ends the transition and runs
 * the stored callback. The toggle buttons flip a GameOption flag, swap which object of the
 * matching ON/OFF pair is active, and log the new state to analytics. Music and language choices
 * are handed to GameControl, and isAnimate together with GameUIManager.IsAnimating gates every
 * button.
 */
using UnityEngine;

public class GameUIOption : MonoBehaviour
{
	[SerializeField]	private Animator anim;
	private System.Action animationCallback;
	private bool isAnimate = false;

    /// <summary>
    /// The toggle handlers keep one object of each ON/OFF pair active, matching its GameOption
    /// flag.
    /// </summary>
    [SerializeField] private GameObject _option_SFX_ON;
    [SerializeField] private GameObject _option_SFX_OFF;
    [SerializeField]	private GameObject _option_Everyplay_ON;
    [SerializeField]	private GameObject _option_Everyplay_OFF;
    [SerializeField]	private GameObject _option_EveryplayLabel;
    [SerializeField]	private GameObject _option_EveryplayButon;

	[SerializeField]	private LocalizationKey LCK_Header;
    [SerializeField]    private LocalizationKey LCK_EveryplayDis;
	[SerializeField] private LocalizationKey LCK_Music;
	[SerializeField] private LocalizationKey LCK_MusicName;
	[SerializeField] private LocalizationKey LCK_SFX;
	[SerializeField] private LocalizationKey LCK_Everyplay;
	[SerializeField] private LocalizationKey LCK_SwitchLang;

	void Awake()
	{
		GameUI<GameUIOption>.Instance = this;		
	}

	public void Show(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Option") == true) return;
		
		isAnimate = true;
		// Labels and toggles are refreshed before the show trigger fires, so the panel appears
		// already matching the current settings.
		animationCallback = callback;

		//BGM button
		UpdateBGMButton();

        if (!GameOption.OptionSFX)
        {
            _option_SFX_ON.SetActive(false);
            _option_SFX_OFF.SetActive(true);
        }
        else
        {
            _option_SFX_ON.SetActive(true);
            _option_SFX_OFF.SetActive(false);
        }

        // Every Show hides the LCK_Everyplay object, its label and its button, and sets the
        // support notice text.
        LCK_EveryplayDis.Set("OPTION_EVERYPLAY_SUPPORT");
        LCK_Everyplay.gameObject.SetActive(false);
        _option_EveryplayLabel.SetActive(false);
        _option_EveryplayButon.SetActive(false);
		
		GameUIManager.Show("Option");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowOption");
	}
	
	public void Hide(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Option") == false) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Hide("Option");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideOption");
	}
	
	public void OnAnimationCallback(){
		if(isAnimate == false) return;

		isAnimate = false;
		if(animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}

	/// <summary>
	/// Re-reads every key after a language change; UpdateBGMButton is called too because the music
	/// name is also localized.
	/// </summary>
	public void UpdateLocalization()
	{
		LCK_Header.Set("OPTION_CREDITS");
		LCK_Everyplay.Set("OPTION_EVERYPLAY");
		LCK_Music.Set("OPTION_BGM");
		LCK_SFX.Set("OPTION_SFX");
        LCK_EveryplayDis.Set("OPTION_EVERYPLAY_SUPPORT");
		LCK_SwitchLang.Set("OPTION_LOCALIZATION");

		UpdateBGMButton();
	}
	
    public void OnButtonClosePressed()
    {
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Button");
        GameControl.Instance.CloseUI();	
    }

    public void OnButtonBGMPressed()
    {
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
        GameControl.Instance.MusicSelect();
    }

    /// <summary>
    /// Picks the music label from GameOption: no music, random, or track 1 to 3. For example
    /// OptionBGM true, random off and OptionBGMID 2 sets MUSICSELECT_MUSIC with "2"; an ID outside
    /// 1 to 3 leaves the label as it was.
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
    public void OnButtonSFXPressed()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        // Toggles from the current GameOption value, not from which object is active, and logs the
        // state it switches to.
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

    public void OnButtonEveryplayPressed()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        if (GameOption.OptionEveryplay == true)
        {
            _option_Everyplay_ON.SetActive(false);
            _option_Everyplay_OFF.SetActive(true);
            GameOption.OptionEveryplay = false;
            GameAnalyticsManager.Instance.GUIOption("Off", "Everyplay");
        }
        else
        {
            _option_Everyplay_ON.SetActive(true);
            _option_Everyplay_OFF.SetActive(false);
            GameOption.OptionEveryplay = true;
            // Only the switch to on calls Initialize, and it does so before the analytics log.
            GarnoviaEveryplay.Instance.Initialize();
            GameAnalyticsManager.Instance.GUIOption("On", "Everyplay");
        }

        SoundManager.PlaySFX("Accept");
    }

    /// <summary>
    /// Opens the language picker through GameControl after the sound plays.
    /// </summary>
    public void OnButtonLocalizationPressed()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");
		GameControl.Instance.Localization();
    }

}
