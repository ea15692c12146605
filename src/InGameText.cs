using UnityEngine;

/// <summary>
/// Text shown during a run of a world not yet cleared: the attempt number, and the distance to fly
/// to unlock the worlds that follow it.
/// </summary>
public class InGameText : MonoBehaviour {
	[SerializeField] private LocalizationKey LCK_Attempt;
	[SerializeField] private LocalizationKey LCK_Unlock;

	public void Show(int attempt, int unlockDistance, int[] unlockNextWorldID) {
		gameObject.SetActive(true);

		string[] nextWorld = new string[unlockNextWorldID.Length];
		for (int i = 0; i < nextWorld.Length; i++) {
			nextWorld[i] = GarnoviaLocalization.Get(Singleton<GameData>.Instance.GetWorld(unlockNextWorldID[i]).worldNameKey);
		}

		LCK_Attempt.Set("INGAME_ATTEMPT", attempt.ToString());
		LCK_Unlock.Set("INGAME_UNLOCK", unlockDistance.ToString(), string.Join(", ", nextWorld));
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
