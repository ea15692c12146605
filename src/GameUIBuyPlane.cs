/*
 * Shows a purchase dialog for one plane, with its star and coin unlock costs. Show stores the
 * plane and fires the show trigger, and OnAnimationFinish clears the busy flag that Show or Hide
 * set. The buy button compares the player's coins with the plane's coin price and either hands the
 * plane to GameControl for purchase or routes to getting more coins; close also passes the stored
 * plane back.
 */
using UnityEngine;

public class GameUIBuyPlane : MonoBehaviour
{
    [SerializeField]
    private Animator anim = null;

    [SerializeField]
    private LocalizationKey LCK_Header1 = null;

    [SerializeField]
    private LocalizationKey LCK_Header2 = null;

    [SerializeField]
    private LocalizationKey LCK_Button = null;

    [SerializeField]
    private UILabel labelPlaneStar = null;

    [SerializeField]
    private UILabel labelPlaneCoin = null;

    private PlaneProperty planeBuy;

    private bool isAnimate = false;

    void Awake()
    {
        GameUI<GameUIBuyPlane>.Instance = this;
    }

    public void Show(PlaneProperty plane)
    {
        // A Show made during an animation is dropped, so planeBuy keeps the plane stored earlier.
        if (isAnimate)
            return;
        isAnimate = true;

        planeBuy = plane;

        LCK_Header1.Set("BUY_PLANE_HEADER_1");
        LCK_Header2.Set("BUY_PLANE_HEADER_2");
        LCK_Button.Set("BUY_PLANE_BUTTON");

        labelPlaneStar.text = plane.unlockStars + string.Empty;
        labelPlaneCoin.text = plane.unlockCoins + string.Empty;

        GameUIManager.Show("Buy");
        GameUIManager.StartAnimate();

        anim.SetTrigger("ShowBuyPlane");
    }

    public void Hide()
    {
        if (isAnimate)
            return;
        isAnimate = true;

        GameUIManager.Hide("Buy");
        GameUIManager.StartAnimate();

        anim.SetTrigger("HideBuyPlane");
    }

    public void OnAnimationFinish()
    {
        if (!isAnimate)
            return;
        isAnimate = false;

        GameUIManager.StopAnimate();
    }

    public void OnButtonClosePressed()
    {
        if (isAnimate)
            return;
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX(StringList.SFXBuzzer);
        Singleton<GameControl>.Instance.PlaneBuyClose(planeBuy);
    }

    public void OnButtonBuyPressed()
    {
        if (isAnimate)
            return;
        if (GameUIManager.IsAnimating)
            return;

        // Only coins are checked here, and an equal amount is enough: 100 coins buys a plane
        // costing 100.
        if (Singleton<GameData>.Instance.playerData.Coins >= planeBuy.unlockCoins)
        {
            SoundManager.PlaySFX(StringList.SFXButton);
            Singleton<GameControl>.Instance.PlaneBuyButton(planeBuy);
        }
        else
        {
            SoundManager.PlaySFX(StringList.SFXBuzzer);
            Singleton<GameControl>.Instance.GetMoreCoinFromPlane();
        }
    }
}
