/*
 * Startup configuration that runs once: Awake sets 60 fps, background running, single touch,
 * hidden keyboard input and point-filtered font textures, then Start destroys the object.
 */
using UnityEngine;

public class GameSetup : MonoBehaviour
{
    public Font[] text;

    void Awake()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = true;
        Input.multiTouchEnabled = false;
        TouchScreenKeyboard.hideInput = true;
        foreach (var item in text)
        {
            item.material.mainTexture.filterMode = FilterMode.Point;
        }
    }

    void Start()
    {
        Destroy(this.gameObject);
    }
}
