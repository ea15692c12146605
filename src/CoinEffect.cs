using UnityEngine;

/// <summary>
/// The "+N" shown where a coin was collected. The prefab carries a CountdownDestroy, which removes
/// it once its animation has played.
/// </summary>
public class CoinEffect : MonoBehaviour {
	[SerializeField] private TextMesh text;

	public void Set(int amount) {
		text.text = "+" + amount;
	}
}
