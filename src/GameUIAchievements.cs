/*
 * Controls the achievements panel. Show and Hide register the panel with GameUIManager, mark it as
 * animating and fire an Animator trigger; OnAnimationCallback, called when the animation ends,
 * clears the flag, runs the stored callback and stops the manager's animation state. Refresh
 * rebuilds the list at once only while the panel is showing; otherwise toggleUpdate defers the
 * rebuild to the next Show.
 */
using UnityEngine;

public class GameUIAchievements : MonoBehaviour {
    [SerializeField]
    private Animator anim = null;

    public AchievementList achievementList;

    [SerializeField]
    private LocalizationKey LCK_Header = null;

    private System.Action animationCallback;
    private bool isAnimate = false;

    public bool toggleUpdate = true;

    void Awake() {
        GameUI<GameUIAchievements>.Instance = this;
    }

    public void Show(System.Action callback = null) {
        // A call made during a transition, or while the panel is already showing, is dropped, and
        // its callback never runs.
        if (isAnimate)
            return;

        if (GameUIManager.IsShowing("Achievements"))
            return;

        isAnimate = true;
        animationCallback = callback;

        // toggleUpdate starts true, so the first Show always rebuilds the list.
        if (toggleUpdate)
        {
            toggleUpdate = false;
            achievementList.Refresh();
        }

        GameUIManager.Show("Achievements");
        GameUIManager.StartAnimate();

        anim.SetTrigger("ShowAchievements");
    }

    public void Hide(System.Action callback = null) {
        if (isAnimate)
            return;

        if (!GameUIManager.IsShowing("Achievements"))
            return;

        isAnimate = true;
        animationCallback = callback;

        GameUIManager.Hide("Achievements");
        GameUIManager.StartAnimate();

        anim.SetTrigger("HideAchievements");
    }

    public void OnAnimationCallback() {
        if (!isAnimate)
            return;
        isAnimate = false;

        if (animationCallback != null)
            animationCallback();

        GameUIManager.StopAnimate();
    }

    public void UpdateLocalization() {
        LCK_Header.Set("ACHIEVE_HEADER");
    }

    public void Refresh() {
        toggleUpdate = true;
        
        if(GameUIManager.IsShowing("Achievements"))
        {
            toggleUpdate = false;
            achievementList.Refresh();
        }
    }

    public void OnButtonClosePressed() {
        if (isAnimate)
            return;
        // Close is ignored during this panel's own animation and during any animation
        // GameUIManager tracks.
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX(StringList.SFXBuzzer);
        Singleton<GameControl>.Instance.CloseUI();
    }
}
