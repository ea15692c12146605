/*
 * Holds level settings assigned in the inspector; coinCollectRate starts at 1.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {
	public int[] resurrectRate;
	public LevelManager levelNormal;
	public LevelManager levelEndless;
	public int coinCollectRate = 1;
}
