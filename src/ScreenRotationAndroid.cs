/*
 * Keeps the screen in landscape every frame. Any other orientation is reset to the last landscape
 * one, and the screen then follows the device between landscape left and right.
 */
using UnityEngine;

public class ScreenRotationAndroid : MonoBehaviour {
    public ScreenOrientation prevScreen = ScreenOrientation.LandscapeLeft;

    void Update()
    {
        if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = prevScreen;
        }

        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft
            && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight
                 && Screen.orientation != ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        // Remembered so that a switch to portrait in the next frame can be undone to this side.
        prevScreen = Screen.orientation;
    }
}
