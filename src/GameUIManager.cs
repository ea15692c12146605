using System.Collections.Generic;

/// <summary>
/// Keeps which panels are showing, by key, and counts the show and hide animations in progress.
/// While any runs, IsAnimating is true and buttons and the back key are refused. A count rather
/// than a flag, because several panels animate at once.
/// </summary>
public static class GameUIManager {

	private static List<string> showing = new List<string>();
	private static int animating = 0;

	public static bool IsAnimating {
		get { return animating > 0; }
	}

	public static bool IsShowing(string key) {
		return showing.Contains(key);
	}

	public static void Show(string key) {
		if (!showing.Contains(key)) showing.Add(key);
	}

	public static void Hide(string key) {
		showing.Remove(key);
	}

	public static void StartAnimate() {
		animating++;
	}

	/// <summary>
	/// Never goes below zero, so a repeated animation event cannot leave the lock unbalanced.
	/// </summary>
	public static void StopAnimate() {
		if (animating > 0) animating--;
	}
}
