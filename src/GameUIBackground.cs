/*
 * Fades a background sprite's alpha to a target over a given duration and then invokes an optional
 * callback.
 */
using UnityEngine;
using System.Collections;

public class GameUIBackground : MonoBehaviour {
    [SerializeField]
    private UISprite sprite = null;

    private float duration;
    private System.Action animationCallback;
    private bool isAnimate = false;

    void Awake() {
        GameUI<GameUIBackground>.Instance = this;
    }

    public void Show(float duration, float alpha, System.Action callback = null) {
        // A Show made while a fade runs is dropped, together with its callback.
        if (isAnimate)
            return;
        isAnimate = true;

        this.duration = duration;
        animationCallback = callback;

        StopCoroutine("BackgroundFadeEffect");
        StartCoroutine("BackgroundFadeEffect", alpha);
    }

    IEnumerator BackgroundFadeEffect(float alpha) {
        float elapsed = 0;
        float oldalpha = sprite.alpha;

        while (elapsed < duration) {
            // Unscaled time keeps the fade moving while Time.timeScale is 0; with duration 0.5 and
            // alpha 0 to 1, alpha is about 0.5 at 0.25 seconds.
            elapsed += Time.unscaledDeltaTime;
            float factor = Mathf.Clamp01(elapsed / duration);

            sprite.alpha = Mathf.Lerp(oldalpha, alpha, factor);

            yield return new WaitForEndOfFrame();
        }

        // Sets the exact target, also when duration is zero or less and the loop never ran.
        sprite.alpha = alpha;

        OnAnimationFinish();
    }

    public void OnAnimationFinish() {
        if (!isAnimate)
            return;

        isAnimate = false;
        if (animationCallback != null)
            animationCallback();
    }
}
