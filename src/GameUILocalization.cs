/*
 * Runs the language picker panel: Show and Hide play its Animator transition while registering
 * with GameUIManager, and OnAnimationCallback finishes it. Each language button switches the
 * active language, has GameControl refresh localized text, and logs the choice to analytics. Every
 * button handler returns early while this panel or GameUIManager is animating, so taps during a
 * transition do nothing.
 */
using UnityEngine;

public class GameUILocalization : MonoBehaviour
{
	[SerializeField]	private Animator anim;
	private System.Action animationCallback;
	private bool isAnimate = false;

	[SerializeField]	private LocalizationKey LCK_Header;
	
	void Awake()
	{
		GameUI<GameUILocalization>.Instance = this;		
	}

	/// <summary>
	/// Returns without effect if a transition is running or the panel is already showing; otherwise
	/// it stores callback, replacing any earlier one, and fires the ShowLocalization trigger.
	/// </summary>
	public void Show(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Localization") == true) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Show("Localization");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowLocalization");
	}
	
	/// <summary>
	/// Mirror of Show: ignored while animating or when the panel is not showing.
	/// </summary>
	public void Hide(System.Action callback = null)
	{
		if(isAnimate == true) return;
		if(GameUIManager.IsShowing("Localization") == false) return;
		
		isAnimate = true;
		animationCallback = callback;
		GameUIManager.Hide("Localization");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideLocalization");
	}
	
	/// <summary>
	/// isAnimate is cleared before the callback so the callback can start another transition on
	/// this panel; StopAnimate runs after it.
	/// </summary>
	public void OnAnimationCallback(){
		if(isAnimate == false) return;

		isAnimate = false;
		if(animationCallback != null) animationCallback();
		GameUIManager.StopAnimate();
	}

    public void UpdateLocalization()
    {
		LCK_Header.Set("LANGUAGE");
    }
	
    /// <summary>
    /// Closing goes through GameControl rather than Hide, and plays the Button sound where the
    /// language buttons play Accept.
    /// </summary>
    public void OnButtonClosePressed()
    {
		if(isAnimate == true) return;
		if(GameUIManager.IsAnimating == true) return;		
		SoundManager.PlaySFX("Button");
		
		GameControl.Instance.LocalizationClose();
    }

    /// <summary>
    /// Order matters: the language is switched before UpdateLocalization so the refreshed labels
    /// read the new language, and the analytics call logs the code, here "EN", under "Language".
    /// The other language handlers differ only in the code.
    /// </summary>
    public void OnButtonLocalizationEN()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");

        GarnoviaLocalization.SwitchLanguage(LanguageCode.EN);
        GameControl.Instance.UpdateLocalization();

        GameAnalyticsManager.Instance.GUIOption("EN", "Language");
    }

    public void OnButtonLocalizationTH()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");

        GarnoviaLocalization.SwitchLanguage(LanguageCode.TH);
        GameControl.Instance.UpdateLocalization();

        GameAnalyticsManager.Instance.GUIOption("TH", "Language");
    }

    public void OnButtonLocalizationDE()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");

        GarnoviaLocalization.SwitchLanguage(LanguageCode.DE);
        GameControl.Instance.UpdateLocalization();

        GameAnalyticsManager.Instance.GUIOption("DE", "Language");
    }

    public void OnButtonLocalizationPT()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");

        GarnoviaLocalization.SwitchLanguage(LanguageCode.PT);
        GameControl.Instance.UpdateLocalization();

        GameAnalyticsManager.Instance.GUIOption("PT", "Language");
    }

    public void OnButtonLocalizationFR()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");

        GarnoviaLocalization.SwitchLanguage(LanguageCode.FR);
        GameControl.Instance.UpdateLocalization();

        GameAnalyticsManager.Instance.GUIOption("FR", "Language");
    }

    public void OnButtonLocalizationES()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");

        GarnoviaLocalization.SwitchLanguage(LanguageCode.ES);
        GameControl.Instance.UpdateLocalization();

        GameAnalyticsManager.Instance.GUIOption("ES", "Language");
    }

    public void OnButtonLocalizationRU()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Accept");

        GarnoviaLocalization.SwitchLanguage(LanguageCode.RU);
        GameControl.Instance.UpdateLocalization();

        GameAnalyticsManager.Instance.GUIOption("RU", "Language");
    }
}
