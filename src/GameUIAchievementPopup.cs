/*
 * Queues achievement, world-unlock and plane-unlock popups and plays them one at a time through a
 * shared Animator. Each Set method enqueues an entry and calls Animate, which returns at once
 * while a popup is showing; otherwise it dequeues from the first non-empty queue, in the order
 * achievement, world, plane. OnAnimationFinish clears the busy flag and starts the next entry, so
 * the next popup starts only when OnAnimationFinish is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIAchievementPopup : MonoBehaviour {
    [SerializeField]
    private Animator anim = null;

    [SerializeField]
    private LocalizationKey LCK_achieveHeader = null;
    [SerializeField]
    private LocalizationKey LCK_achieveText = null;
    [SerializeField]
    private UISprite achieveStarSprite = null;

    [SerializeField]
    private LocalizationKey LCK_unlockWorldHeader = null;
    [SerializeField]
    private LocalizationKey LCK_unlockWorldText = null;

    [SerializeField]
    private LocalizationKey LCK_unlockPlaneHeader = null;
    [SerializeField]
    private LocalizationKey LCK_unlockPlaneText = null;
    [SerializeField]
    private UILabel unlockPlaneStar = null;

    /// <summary>
    /// True from the moment Animate runs until OnAnimationFinish, so a request made meanwhile is
    /// only queued.
    /// </summary>
    private bool isAnimate = false;

    private Queue<AchievementPopupAttribute> achievement = new Queue<AchievementPopupAttribute>();
    private Queue<AchievementPopupAttribute> unlockworld = new Queue<AchievementPopupAttribute>();
    private Queue<AchievementPopupAttribute> unlockplane = new Queue<AchievementPopupAttribute>();

    void Awake() {
        GameUI<GameUIAchievementPopup>.Instance = this;
    }

    public void SetAchievement(string words, int starAmout) {
        achievement.Enqueue(new AchievementPopupAttribute() { key = words, star = starAmout });

        Animate();
    }

    public void SetUnlockWorld(string localkey) {
        unlockworld.Enqueue(new AchievementPopupAttribute() { key = localkey });

        Animate();
    }

    public void SetUnlockPlane(string words, int starAmount) {
        unlockplane.Enqueue(new AchievementPopupAttribute() { key = words, star = starAmount });

        Animate();
    }

    public void Animate() {
        if (isAnimate)
            return;

        isAnimate = true;

        // Achievements win over pending unlocks: a world unlock plays only when no achievement is
        // queued, and a plane unlock only when both other queues are empty.
        if (achievement.Count > 0) {
            AchievementPopupAttribute att = achievement.Dequeue();

            LCK_achieveText.text = att.key;
            // The star count is clamped to 1..3 to pick one of three sprites, so 0 gives
            // achievement1 and 5 gives achievement3.
            achieveStarSprite.spriteName = "achievement" + Mathf.Clamp(att.star, 1, 3);

            anim.SetTrigger("AchievementEnable");
            SoundManager.PlaySFX(StringList.SFXAchievementGet);
        } else
        if (unlockworld.Count > 0) {
            AchievementPopupAttribute att = unlockworld.Dequeue();

            // World entries hold a localization key that is resolved here, while achievement and
            // plane texts are assigned as given.
            LCK_unlockWorldText.text = GarnoviaLocalization.Get(att.key);

            anim.SetTrigger("UnlockWorldEnable");
            SoundManager.PlaySFX(StringList.SFXUnlockWorld);
        } else
        if (unlockplane.Count > 0) {
            AchievementPopupAttribute att = unlockplane.Dequeue();

            LCK_unlockPlaneText.text = att.key;
            unlockPlaneStar.text = att.star + string.Empty;

            anim.SetTrigger("UnlockPlaneEnable");
            SoundManager.PlaySFX(StringList.SFXUnlockPlane);
        }
    }

    public void OnAnimationFinish() {
        if (!isAnimate)
            return;

        isAnimate = false;

        // Each branch only restarts Animate, which picks the queue itself; when all queues are
        // empty nothing more plays.
        if (achievement.Count > 0) {
            Animate();
        } else
        if (unlockworld.Count > 0) {
            Animate();
        }else
        if (unlockplane.Count > 0) {
            Animate();
        }
    }

   /// <summary>
   /// Resets the headers to fixed keys; the achievement text gets the header key, and the world and
   /// plane texts get an empty key.
   /// </summary>
   public void UpdateLocalization() {
        LCK_achieveHeader.Set("ACHIEVEPOPUP_HEADER");
        LCK_achieveText.Set("ACHIEVEPOPUP_HEADER");

        LCK_unlockWorldHeader.Set("UNLOCKPOPUP_WORLD");
        LCK_unlockWorldText.Set(string.Empty);

        LCK_unlockPlaneHeader.Set("UNLOCKPOPUP_PLANE");
        LCK_unlockPlaneText.Set(string.Empty);
    }
}
