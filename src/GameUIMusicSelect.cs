/*
 * Runs the in-game music selection panel. Show and Hide register the "MusicSelect" panel with
 * GameUIManager and fire an animator trigger. The clip's animation event must then call
 * OnAnimationCallback, which ends the animating state and runs the caller's callback. While this
 * panel or GameUIManager is animating, every button handler returns early. Each music button
 * writes the choice into GameOption, starts the matching "Gameplay" track, logs it and refreshes
 * the BGM buttons on the option and pause panels.
 */
using UnityEngine;

public class GameUIMusicSelect : MonoBehaviour
{

    [SerializeField]
    private Animator anim;

    [SerializeField]
    private LocalizationKey LCK_Header;
    [SerializeField]
    private LocalizationKey LCK_Music1;
    [SerializeField]
    private LocalizationKey LCK_Music2;
    [SerializeField]
    private LocalizationKey LCK_Music3;
    [SerializeField]
    private LocalizationKey LCK_MusicRandom;
    [SerializeField]
    private LocalizationKey LCK_NoMusic;

    /// <summary>
    /// Callback from the latest accepted Show or Hide. It is replaced rather than queued, and runs
    /// once the clip reports its end.
    /// </summary>
    private System.Action animationCallback;
    /// <summary>
    /// True from an accepted Show or Hide until OnAnimationCallback. While it is set, Show, Hide
    /// and every button are ignored, so a second call is dropped.
    /// </summary>
    private bool isAnimate;

    private void Awake()
    {
        // Publishes this instance as GameUI<GameUIMusicSelect>.Instance, the way the handlers
        // below reach the option and pause panels.
        GameUI<GameUIMusicSelect>.Instance = this;
    }

    public void Show(System.Action callback = null)
    {
        if (isAnimate) return;
        // If the panel is already open, the call does nothing and the given callback is dropped
        // without being run.
        if (GameUIManager.IsShowing("MusicSelect")) return;

        isAnimate = true;
        animationCallback = callback;

        GameUIManager.Show("MusicSelect");

        GameUIManager.StartAnimate();
        anim.SetTrigger("ShowMusicSelect");
    }

    public void Hide(System.Action callback = null)
    {
        if (isAnimate) return;
        // If the panel is not showing, the call does nothing and its callback never runs.
        if (!GameUIManager.IsShowing("MusicSelect")) return;

        isAnimate = true;
        animationCallback = callback;
        GameUIManager.Hide("MusicSelect");

        GameUIManager.StartAnimate();
        anim.SetTrigger("HideMusicSelect");
    }

    public void OnAnimationCallback()
    {
        // Ignores animation events that arrive when no Show or Hide is pending. If the event never
        // fires, isAnimate stays true and the whole panel stops responding.
        if (!isAnimate) return;

        isAnimate = false;
        // The callback runs before GameUIManager.StopAnimate is called.
        if (animationCallback != null) animationCallback();

        GameUIManager.StopAnimate();
    }

    public void UpdateLocalization()
    {
        LCK_Header.Set("MUSICSELECT_HEADER");
        // One shared key takes the track number as a parameter, so the three labels differ only by
        // "1", "2" and "3".
        LCK_Music1.Set("MUSICSELECT_MUSIC", "1");
        LCK_Music2.Set("MUSICSELECT_MUSIC", "2");
        LCK_Music3.Set("MUSICSELECT_MUSIC", "3");
        LCK_MusicRandom.Set("MUSICSELECT_RANDOM");
        LCK_NoMusic.Set("MUSICSELECT_NOMUSIC");
    }

    public void OnButtonClosePressed()
    {
        if (isAnimate) return;
        // Both this panel's own flag and the global UI animation state must be idle before a press
        // counts.
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Button");

        // Closing is delegated to GameControl. This handler does not call Hide itself.
        Singleton<GameControl>.Instance.MusicSelectClose();
    }

    public void OnButtonMusic1Pressed()
    {
        if (isAnimate) return;
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Button");
        // Turning BGM on and clearing random mode comes before the ID is set and the track is
        // played.
        GameOption.OptionBGM = true;
        GameOption.OptionEnableRandomBGM = false;
        GameOption.OptionBGMID = 1;
        // The track name is built from the ID, for example ID 2 gives "Gameplay2".
        SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);

        Singleton<GameAnalyticsManager>.Instance.GUIOption("On", "BGM");
        GameUI<GameUIOption>.Instance.UpdateBGMButton();
        GameUI<GameUIPause>.Instance.UpdateBGMButton();
    }

    public void OnButtonMusic2Pressed()
    {
        if (isAnimate) return;
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Button");
        GameOption.OptionBGM = true;
        GameOption.OptionEnableRandomBGM = false;
        GameOption.OptionBGMID = 2;
        SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);

        Singleton<GameAnalyticsManager>.Instance.GUIOption("On", "BGM");
        GameUI<GameUIOption>.Instance.UpdateBGMButton();
        GameUI<GameUIPause>.Instance.UpdateBGMButton();
    }

    public void OnButtonMusic3Pressed()
    {
        if (isAnimate) return;
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Button");
        GameOption.OptionBGM = true;
        GameOption.OptionEnableRandomBGM = false;
        GameOption.OptionBGMID = 3;
        SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);

        Singleton<GameAnalyticsManager>.Instance.GUIOption("On", "BGM");
        GameUI<GameUIOption>.Instance.UpdateBGMButton();
        GameUI<GameUIPause>.Instance.UpdateBGMButton();
    }

    public void OnButtonMusicRandomPressed()
    {
        if (isAnimate) return;
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Button");
        GameOption.OptionBGM = true;
        // OptionBGMID is left unchanged, so this plays the last chosen track, for example
        // "Gameplay3" after Music3. No track is picked at random in this method.
        GameOption.OptionEnableRandomBGM = true;
        SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);

        Singleton<GameAnalyticsManager>.Instance.GUIOption("On", "BGM");
        GameUI<GameUIOption>.Instance.UpdateBGMButton();
        GameUI<GameUIPause>.Instance.UpdateBGMButton();
    }

    public void OnButtonNoMusicPressed()
    {
        if (isAnimate) return;
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Button");
        // OptionBGMID is kept, so choosing Random later replays the last numbered track.
        SoundManager.PauseBGM(0f);
        GameOption.OptionBGM = false;
        GameOption.OptionEnableRandomBGM = false;

        Singleton<GameAnalyticsManager>.Instance.GUIOption("Off", "BGM");
        GameUI<GameUIOption>.Instance.UpdateBGMButton();
        GameUI<GameUIPause>.Instance.UpdateBGMButton();
    }

    

}
