/*
 * Keeps the screen in one of the two landscape orientations, switching each frame to whichever
 * landscape side the device is tilted toward.
 */
using UnityEngine;

public class AndroidScreenRotation : MonoBehaviour {
	public ScreenOrientation prevScreen = ScreenOrientation.LandscapeLeft;
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	void Update() {
		// A portrait or other non-landscape orientation is reverted to the value recorded at the
		// end of the previous frame.
		if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight) {
			Screen.orientation = prevScreen;
		}
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		} else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight) {
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		prevScreen = Screen.orientation;
	}
}
