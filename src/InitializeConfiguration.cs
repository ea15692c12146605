/*
 * Copies the inspector settings into Unity's global application and input settings during Awake,
 * then removes its own object in Start.
 */
using UnityEngine;

public class InitializeConfiguration : MonoBehaviour {
	public bool multiTouchEnabled = false;
	public int targetFrameRate = 60;
	public bool runInBackground = true;
	public bool keyboardHideInput = true;
	// Public configuration for game.
	void Awake() {
		Application.targetFrameRate = targetFrameRate;
		Application.runInBackground = runInBackground;
		Input.multiTouchEnabled = multiTouchEnabled;
		TouchScreenKeyboard.hideInput = keyboardHideInput;
	}
	// Destroy instance for save resource.
	void Start() {
		Destroy(gameObject);
	}
}
