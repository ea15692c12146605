// Stand-in for CodeStage Anti-Cheat Toolkit: the detectors ObscuredCheatingDetector (edited
// ObscuredInt memory) and SpeedHackDetector (a sped-up clock). Both are honest: they only report
// what they really observe, and normal play never triggers them.
using System;
using System.Diagnostics;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    /// <summary>
    /// Reports ObscuredInt values whose memory was edited: every read of an ObscuredInt checks its
    /// checksum, and the first mismatch after StartDetection calls the callback once (then detection
    /// stops).
    /// </summary>
    public static class ObscuredCheatingDetector
    {
        static Action callback;
        static bool running;

        public static void StartDetection(Action callback)
        {
            ObscuredCheatingDetector.callback = callback;
            running = true;
        }

        /// <summary>Called by ObscuredInt when a value does not match its checksum.</summary>
        internal static void OnCheatingDetected()
        {
            if (!running)
                return;
            running = false;
            Action cb = callback;
            callback = null;
            UnityEngine.Debug.LogWarning("ObscuredCheatingDetector: an ObscuredInt was edited in memory.");
            if (cb != null)
                cb();
        }
    }

    /// <summary>
    /// Compares two independent OS clocks — the monotonic Stopwatch and the wall clock
    /// (DateTime.UtcNow) — every <see cref="interval"/> seconds of real time. A check whose two
    /// elapsed times differ by more than 0.5 s + 10 % counts as a mismatch; after more than
    /// <see cref="maxFalsePositives"/> mismatches the callback runs once and detection stops.
    /// <see cref="coolDown"/> clean checks in a row forget earlier mismatches. It never looks at the
    /// engine's Time, which the tests run faster than real time.
    /// </summary>
    public class SpeedHackDetector : MonoBehaviour
    {
        public float interval = 1f;
        public byte maxFalsePositives = 3;
        public int coolDown = 30;

        static SpeedHackDetector instance;

        /// <summary>The detector; created (on its own object, kept across loads) on first use.</summary>
        public static SpeedHackDetector Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("SpeedHackDetector");
                    instance = go.AddComponent<SpeedHackDetector>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        Action onDetected;
        bool running;
        Stopwatch watch;
        double lastMonotonic;
        DateTime lastWall;
        int mismatches;
        int cleanChecks;

        void Awake()
        {
            if (instance == null)
                instance = this;
        }

        public static void StartDetection(Action callback, float interval, byte maxFalsePositives, int coolDown)
        {
            SpeedHackDetector d = Instance;
            d.onDetected = callback;
            d.interval = interval;
            d.maxFalsePositives = maxFalsePositives;
            d.coolDown = coolDown;
            d.running = true;
            d.mismatches = 0;
            d.cleanChecks = 0;
            d.watch = Stopwatch.StartNew();
            d.lastMonotonic = 0;
            d.lastWall = DateTime.UtcNow;
        }

        void Update()
        {
            if (!running)
                return;

            double monotonic = watch.Elapsed.TotalSeconds;
            double sinceMonotonic = monotonic - lastMonotonic;
            if (sinceMonotonic < Math.Max(interval, 0.1f))
                return;

            DateTime now = DateTime.UtcNow;
            double sinceWall = (now - lastWall).TotalSeconds;
            lastMonotonic = monotonic;
            lastWall = now;

            if (Math.Abs(sinceWall - sinceMonotonic) > 0.5 + 0.1 * sinceMonotonic)
            {
                mismatches++;
                cleanChecks = 0;
                UnityEngine.Debug.LogWarning("SpeedHackDetector: clocks disagree (" + sinceMonotonic.ToString("0.000") + " s vs " + sinceWall.ToString("0.000") + " s), mismatch " + mismatches + ".");
                if (mismatches > maxFalsePositives)
                {
                    running = false;
                    Action cb = onDetected;
                    if (cb != null)
                        cb();
                }
            }
            else if (mismatches > 0 && ++cleanChecks >= coolDown)
            {
                mismatches = 0;
                cleanChecks = 0;
            }
        }
    }
}
