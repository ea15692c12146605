/*
 * Collects shared string constants: sound clip names, status and achievement keys, stage keys and
 * store and share texts.
 */
using UnityEngine;

public class StringList {
    /// <summary>
    /// Const values are compiled into the code that uses them, so a change here needs that code
    /// rebuilt.
    /// </summary>
    public const string BundleVersion = "13";

    public const string BGMGameplay = "Gameplay";

    /// <summary>
    /// Constant names differ from the clip names they hold; SFXBuzzer, for example, plays the clip
    /// named "Button", so call sites should use the constants rather than literals.
    /// </summary>
    public const string SFXButton = "Accept";
    public const string SFXBuzzer = "Button";
    public const string SFXFanfare = "FanFare";
    public const string SFXAchievementGet = "Achievement";
    public const string SFXUnlockWorld = "UnlockWorld";
    public const string SFXUnlockPlane = "UnlockPlane";

    /// <summary>
    /// These values equal the renamed status keys that OldPlayerData's conversion writes, but that
    /// code uses its own literals, so changing a value here does not change it.
    /// </summary>
    public const string Achievement_TotalFlown = "TotalFlown";
    public const string Achievement_Crashed = "Crashed";
    public const string Achievement_BestFlown = "BestFlown";
    public const string Achievement_LongestFlown = "LongestFlown";
    public const string Achievement_CoinsCollected = "CoinsCollected";
    public const string Achievement_ContinueUsed = "ContinueUsed";
    public const string Achievement_TimePlayed = "TimePlayed";
    public const string Achievement_CoinsUsed = "CoinsUsed";
    public const string Achievement_TakeOffs = "TakeOffs";
    public const string Achievement_DailyLogin = "DailyLogin";

    /// <summary>
    /// Stage keys carry a "Stage" prefix, so none of them equals one of the status keys above.
    /// </summary>
    public const string Achievement_Pyramids = "StagePyramids";
    public const string Achievement_GreenForest = "StageGreenForest";
    public const string Achievement_Underworld = "StageUnderworld";
    public const string Achievement_Mountains = "StageMountains";
    public const string Achievement_PyramidsNight = "StagePyramidsNight";
    public const string Achievement_Cave = "StageCave";
    public const string Achievement_Metropolis = "StageMetropolis";
    public const string Achievement_MetropolisNight = "StageMetropolisNight";
    public const string Achievement_PolarIce = "StagePolarIce";
    public const string Achievement_DeepForest = "StageDeepForest";

    public const string Achievement_MountainsNight = "StageMountainsNight";
    public const string Achievement_Space = "StageSpace";

    public const string APP_URL = "https://play.google.com/store/apps/details?id=com.obsario.retrowings";
    public const string APP_NAME = "Retro Wings : Flappy Wings Aces";
    public const string APP_PIC = "https://shares.example/retry_wings.png";

    public const string URLRetryRun = "https://play.google.com/store/apps/details?id=com.obsario.retryrun";
    public const string URLRetroBird = "https://play.google.com/store/apps/details?id=com.obsario.retrobird";
    public const string URLRetroTapFly = "https://play.google.com/store/apps/details?id=com.obsario.retrotapandfly";
}
