/*
 * Shows and hides the plane selection panel and keeps its plane list current with a dirty flag.
 * Refresh marks the list stale and rebuilds it at once only when the panel is showing; otherwise
 * the rebuild waits for the next Show, which clears the flag.
 */
using UnityEngine;

public class GameUIPlaneSelection : MonoBehaviour 
{
    [SerializeField]	private Animator anim;
    public PlaneSelectorList planeList;

    private System.Action animationCallback;
    private bool isAnimate = false;

    [SerializeField]	private LocalizationKey LCK_Header;

    /// <summary>
    /// Starts true, so the first Show always refreshes the list.
    /// </summary>
    public bool toggleUpdate = true;

    void Awake()
    {
        GameUI<GameUIPlaneSelection>.Instance = this;
    }

    public void Show(System.Action callback = null)
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsShowing("Plane") == true) return;

        isAnimate = true;
        animationCallback = callback;

        // Refreshing before the show trigger lets the list appear already updated.
        if (toggleUpdate == true)
        {
            toggleUpdate = false;
            planeList.Refresh();
        }

        GameUIManager.Show("Plane");
        GameUIManager.StartAnimate();
        anim.SetTrigger("ShowPlane");
    }

    public void Hide(System.Action callback = null)
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsShowing("Plane") == false) return;

        isAnimate = true;
        animationCallback = callback;
        GameUIManager.Hide("Plane");
        GameUIManager.StartAnimate();
        anim.SetTrigger("HidePlane");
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
        LCK_Header.Set("PLANE_HEADER");
    }

    /// <summary>
    /// Example: called while hidden, toggleUpdate stays true and the next Show refreshes; called
    /// while showing, it refreshes now and clears the flag.
    /// </summary>
    public void Refresh(){
        toggleUpdate = true;

        if (GameUIManager.IsShowing("Plane") == true)
        {
            toggleUpdate = false;
            planeList.Refresh();
        }
    }

    public void OnButtonClosePressed()
    {
        if (isAnimate == true) return;
        if (GameUIManager.IsAnimating == true) return;

        SoundManager.PlaySFX("Button");

        GameControl.Instance.CloseUI();
    }
}
