/*
 * Runs a two-button confirmation dialog. Show stores the button actions, sets the three texts and
 * fires the show trigger, while Hide fires the hide trigger. A later OnAnimationFinish call clears
 * the isAnimate flag, runs the stored callback and calls StopAnimate. Until then, a second Show or
 * Hide and both button handlers return without acting.
 */
using UnityEngine;

public class GameUIConfilm : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private LocalizationKey LCK_Description;
    [SerializeField] private LocalizationKey LCK_GreenText;
    [SerializeField] private LocalizationKey LCK_RedText;
    [SerializeField] private UIButton greenButton;
    [SerializeField] private UIButton redButton;

    private System.Action actionGreenButton;
    private System.Action actionRedButton;
    private System.Action animationCallback;
    private bool isAnimate;

    private void Awake()
    {
        GameUI<GameUIConfilm>.Instance = this;
    }

    public void Show(string header,
        string greenText,
        string redText,
        System.Action actionGButton,
        System.Action actionRButton,
        System.Action callback = null)
    {
        if (isAnimate) return;
        // A Show while the dialog is already showing does nothing, so the actions and texts from
        // the first Show stay in place.
        if (GameUIManager.IsShowing("Confilm")) return;
        isAnimate = true;

        actionGreenButton = actionGButton;
        actionRedButton = actionRButton;
        LCK_Description.text = header;
        LCK_GreenText.text = greenText;
        LCK_RedText.text = redText;
        // The callback is stored, not called here, so it runs only from OnAnimationFinish after
        // the trigger has been set.
        animationCallback = callback;

        GameUIManager.Show("Confilm");
        GameUIManager.StartAnimate();
        anim.SetTrigger("ShowConfilm");
    }

    public void Hide(System.Action callback = null)
    {
        if (isAnimate) return;
        if (GameUIManager.IsShowing("Confilm") == false) return;
        isAnimate = true;

        animationCallback = callback;

        GameUIManager.Hide("Confilm");
        GameUIManager.StartAnimate();
        anim.SetTrigger("HideConfilm");
    }

    public void OnAnimationFinish()
    {
        // A finish call with no Show or Hide pending is ignored, so the last callback cannot run a
        // second time.
        if (isAnimate == false) return;
        isAnimate = false;

        if (animationCallback != null)
            animationCallback();

        GameUIManager.StopAnimate();
    }

    public void UpdateLocalization()
    {
        LCK_Description.Set("LANGUAGE", new string[0]);
        LCK_GreenText.Set("LANGUAGE", new string[0]);
        LCK_RedText.Set("LANGUAGE", new string[0]);
    }

    #region Callback Method
    public void OnGreenButton()
    {
        if (isAnimate) return;
        if (GameUIManager.IsAnimating) return;
        SoundManager.PlaySFX("Accept");
        
        // The action is not null-checked, so the Show call that opened the dialog must have passed
        // a non-null action.
        actionGreenButton();
    }

    public void OnRedButton()
    {
        if (isAnimate) return;
        if (GameUIManager.IsAnimating) return;
        SoundManager.PlaySFX("Button");
        
        actionRedButton();
    }
    #endregion
}
