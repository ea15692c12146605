using UnityEngine;

public static class JalnovexTools {

	/// <summary>
	/// A random integer from min to max, both included, e.g. RandomRange(0, 2) gives 0, 1 or 2.
	/// </summary>
	public static int RandomRange(int min, int max) {
		return Random.Range(min, max + 1);
	}
}
