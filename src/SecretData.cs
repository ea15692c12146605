/*
 * Counts calls to DIDYOUKNOWVIVIVI made with background music off and sound effects on, playing a
 * clip each time; once the count reaches 100, each later call adds plane 50 if it is missing and
 * shows an unlock popup.
 */
using UnityEngine;

public class SecretData : MonoBehaviour {
    int WHYYOUNEEDTOUNLOCKVIVIVI = 0;

    public void DIDYOUKNOWVIVIVI() {
        if (WHYYOUNEEDTOUNLOCKVIVIVI < 100) {
            if (!GameOption.OptionBGM &&
                GameOption.OptionSFX) {
                WHYYOUNEEDTOUNLOCKVIVIVI++;
                SoundManager.PlaySFX("ViviviPlane");
            }
        } else {
            if (!Singleton<GameData>.Instance.ContainPlane(50)) {
                Singleton<GameData>.Instance.AddPlane(50);

                GameUI<GameUIAchievementPopup>.Instance.SetUnlockPlane("PLANE_51", 1);
            }
        }
    }

    void Awake() {
        Singleton<SecretData>.Instance = this;
    }
}
