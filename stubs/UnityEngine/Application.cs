// Stand-in for the Unity engine (UnityEngine): Application, Screen and Debug.
using System;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum ScreenOrientation
    {
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        AutoRotation
    }

    public static class Application
    {
        internal static bool s_QuitRequested;

        // Ends the run at the end of the current (or next) frame: OnApplicationQuit, PlayerPrefs.Save, hasQuit.
        public static void Quit()
        {
            s_QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("Open URL: " + url);
        }

        // Settable (stand-in extra) so that a run or a test can go offline.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        // Stand-in extra: true once the app has quit; the start stops then.
        public static bool hasQuit { get; internal set; }

        internal static void Reset()
        {
            s_QuitRequested = false;
            hasQuit = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            runInBackground = false;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    // Log lines go to standard error, one per call.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
