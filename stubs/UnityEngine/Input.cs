// Stand-in for the Unity engine (UnityEngine): Input (a held touch and one-frame key presses, set by
// the start and the tests), the device orientation and the on-screen keyboard setting.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        // Stand-in extra: a finger is held on the screen (mouse button 0).
        public static bool touching { get; set; }

        public static bool multiTouchEnabled { get; set; }

        // Settable (stand-in extra) so that a test can turn the device.
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;

        // Stand-in extra: the key is down during the next frame only.
        public static void PressKey(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touching;
        }

        internal static void BeginFrame()
        {
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_KeysDown.Clear();
            touching = false;
            multiTouchEnabled = false;
            deviceOrientation = DeviceOrientation.LandscapeLeft;
            TouchScreenKeyboard.hideInput = false;
        }
    }

    public static class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }
}
