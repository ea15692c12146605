/*
 * Turns reported gameplay figures into tiered, once-only achievements that pay stars and can
 * unlock planes. Each public update method reads a counter from the shared GameData status store
 * and merges in the new figure, either by adding it or by keeping the larger value. It writes the
 * counter back, then tests three ascending thresholds. Each newly passed tier sets an achievement
 * flag, shows a popup, adds stars and reports to analytics. The star total captured at the start
 * of the call lets CheckUnlock, run after saving, find the planes whose star requirement was just
 * crossed.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Achievement flag keys are the status key plus the tier digit, such as TotalFlown1 beside
/// TotalFlown, so changing a counter's name means changing both key spellings together to keep
/// existing progress and flags.
/// </summary>
public class AchievementManager : MonoBehaviour {
    
    #region Singleton
    /// <summary>
    /// Set by the first instance whose Awake runs. Later instances leave it untouched and are not
    /// destroyed, and they are not reachable through this field.
    /// </summary>
    public static AchievementManager Instance = null;
    #endregion

    /// <summary>
    /// GameData reference used by every method. Each method that reads it assigns
    /// Singleton&lt;GameData&gt;.Instance to it first.
    /// </summary>
    private GameData gameData;
    /// <summary>
    /// Star count captured at the start of the latest UpdateResult, UpdateBuy, UpdatePlay or
    /// UpdateLogin call, before any tier adds stars. CheckUnlock uses it as the exclusive lower
    /// bound of the star range just crossed, so CheckUnlock is only meaningful right after one of
    /// those methods has set it.
    /// </summary>
    private int oldPlayerStar;           

    /// <summary>
    /// Each group of three fields is a tier table: entries 1, 2 and 3 are ascending thresholds
    /// paying 1, 2 and 3 stars, so up to 6 stars per counter. These three are compared with the
    /// TotalFlown status, which UpdateResult grows by the bestlong argument of each run, not by
    /// bestfly.
    /// </summary>
    private int TOTALFLY1 = 1000;
    private int TOTALFLY2 = 2500;
    private int TOTALFLY3 = 10000;
    
    /// <summary>
    /// Compared with the TakeOffs sum that UpdatePlay builds from its count argument; a count of 5
    /// on a fresh profile meets the first tier at once.
    /// </summary>
    private int TAKEOFF1 = 5;
    private int TAKEOFF2 = 25;
    private int TAKEOFF3 = 125;
    
    /// <summary>
    /// Compared with the running Crashed total, which UpdateResult builds by adding its crashed
    /// argument.
    /// </summary>
    private int CRASHED1 = 10;
    private int CRASHED2 = 50;
    private int CRASHED3 = 250;

    /// <summary>
    /// Compared with BestFlown, the largest single bestfly value ever passed to UpdateResult;
    /// values from separate runs are never summed, so one run must reach the threshold.
    /// </summary>
    private int BESTFLY1 = 300;
    private int BESTFLY2 = 600;
    private int BESTFLY3 = 1000;

    /// <summary>
    /// Compared with LongestFlown, the largest single bestlong value. The same bestlong argument is
    /// also summed into TotalFlown, so one run can advance both tables.
    /// </summary>
    private int BESTLONG1 = 500;
    private int BESTLONG2 = 1000;
    private int BESTLONG3 = 2000;

    /// <summary>
    /// Compared with CoinsCollected, the sum of every coins argument given to UpdateResult.
    /// </summary>
    private int TOTALCOINS1 = 10;
    private int TOTALCOINS2 = 50;
    private int TOTALCOINS3 = 200;

    /// <summary>
    /// Compared with CoinsUsed, the sum of every coins argument given to UpdateBuy.
    /// </summary>
    private int COINUSE1 = 5;
    private int COINUSE2 = 25;
    private int COINUSE3 = 100;

    /// <summary>
    /// Compared with ContinueUsed, which UpdateResult grows by crashed minus one per run, floored
    /// at zero.
    /// </summary>
    private int CONTINUE1 = 5;
    private int CONTINUE2 = 25;
    private int CONTINUE3 = 100;

    /// <summary>
    /// Compared with the DailyLogin status, which UpdateLogin reads but never writes, so these
    /// tiers can only be reached through a value already stored when it is called.
    /// </summary>
    private int DAILYLOGIN1 = 2;
    private int DAILYLOGIN2 = 3;
    private int DAILYLOGIN3 = 5;

    /// <summary>
    /// Compared with TimePlayed, the sum of playtime arguments. The popup text gets each threshold
    /// divided by 60 with integer division, so it receives 3, 30 and 300.
    /// </summary>
    private int TIMEPLAY1 = 180;
    private int TIMEPLAY2 = 1800;
    private int TIMEPLAY3 = 18000;

    /// <summary>
    /// The per-world tables below are checked only when UpdateResult's switch selects their world.
    /// Pyramids is worldID 0 and is compared with the best single coins value from one run there.
    /// </summary>
    private int STAGE_PYRAMIDS1 = 4;
    private int STAGE_PYRAMIDS2 = 6;
    private int STAGE_PYRAMIDS3 = 8;

    /// <summary>
    /// WorldID 8; compared with the best single coins value from one run in that world.
    /// </summary>
    private int STAGE_GREENFOREST1 = 5;
    private int STAGE_GREENFOREST2 = 7;
    private int STAGE_GREENFOREST3 = 9;
    
    /// <summary>
    /// WorldID 1; compared with the best single coins value from one run there.
    /// </summary>
    private int STAGE_UNDERWORLD1 = 6;
    private int STAGE_UNDERWORLD2 = 9;
    private int STAGE_UNDERWORLD3 = 12;

    /// <summary>
    /// WorldID 2; compared with the best single playtime from one run there, in the same unit as
    /// the TimePlayed thresholds.
    /// </summary>
    private int STAGE_MOUNTAINS1 = 60;
    private int STAGE_MOUNTAINS2 = 120;
    private int STAGE_MOUNTAINS3 = 180;

    /// <summary>
    /// WorldID 9; compared with the best single playtime from one run there.
    /// </summary>
    private int STAGE_PYRAMIDSNIGHT1 = 120;
    private int STAGE_PYRAMIDSNIGHT2 = 180;
    private int STAGE_PYRAMIDSNIGHT3 = 240;

    /// <summary>
    /// WorldID 3; compared with the best single playtime from one run there.
    /// </summary>
    private int STAGE_CAVE1 = 180;
    private int STAGE_CAVE2 = 240;
    private int STAGE_CAVE3 = 300;

    /// <summary>
    /// WorldID 4; compared with the best single bestfly from one run there. Its popup reuses the
    /// ACHIEVE_BESTFLY_1 text with these thresholds.
    /// </summary>
    private int STAGE_METROPOLIS1 = 250;
    private int STAGE_METROPOLIS2 = 300;
    private int STAGE_METROPOLIS3 = 350;
    
    /// <summary>
    /// WorldID 10; same numbers as worldID 4, but with its own StageMetropolisNight status and
    /// flags, so each world pays its own stars.
    /// </summary>
    private int STAGE_METROPOLISNIGHT1 = 250;
    private int STAGE_METROPOLISNIGHT2 = 300;
    private int STAGE_METROPOLISNIGHT3 = 350;

    /// <summary>
    /// WorldID 5; compared with the best single bestfly from one run there.
    /// </summary>
    private int STAGE_POLARICE1 = 300;
    private int STAGE_POLARICE2 = 350;
    private int STAGE_POLARICE3 = 400;

    /// <summary>
    /// WorldID 6; compared with the best EscapeSawblade value found in the tag dictionary. Runs
    /// without that key leave this status and its flags untouched.
    /// </summary>
    private int STAGE_DEEPFOREST1 = 2;
    private int STAGE_DEEPFOREST2 = 4;
    private int STAGE_DEEPFOREST3 = 6;

    /// <summary>
    /// WorldID 11; compared with the best EscapeWindZone value from the tag dictionary.
    /// </summary>
    private int STAGE_MOUNTAINSNIGHT1 = 10;
    private int STAGE_MOUNTAINSNIGHT2 = 20;
    private int STAGE_MOUNTAINSNIGHT3 = 30;

    /// <summary>
    /// WorldID 7; compared with the best EscapeLasers value from the tag dictionary.
    /// </summary>
    private int STAGE_SPACE1 = 3;
    private int STAGE_SPACE2 = 6;
    private int STAGE_SPACE3 = 9;

    /// <summary>
    /// Uses Unity object truthiness, so a previously registered instance that has since been
    /// destroyed counts as empty and is replaced by this one.
    /// </summary>
    void Awake() { 
        if (!Instance) {
            Instance = this;        
        }
    }

    //
    // Standard unity functions
    // 
    void Start() {
        gameData = Singleton<GameData>.Instance;      
    }

    /// <summary>
    /// Update the result.
    /// </summary>
    /// <param name="bestfly">Bestfly.</param>
    /// <param name="bestlong">Bestlong.</param>
    /// <param name="coins">Coins.</param>
    /// <param name="crashed">Crashed.</param>
    /// <param name="tag">Tag.</param>
    public void UpdateResult( int bestfly = 0, 
                            int bestlong = 0,
                            int coins = 0,
                            int crashed = 0,
                            int playtime = 0,
                            Dictionary<string, object> tag = null) {
        // Records one finished run. Summed counters (TotalFlown, Crashed, CoinsCollected,
        // ContinueUsed, TimePlayed) add the arguments, while record counters (BestFlown,
        // LongestFlown and every per-world status) keep the maximum. Default zeros leave sums
        // unchanged and never raise a record, and a null tag skips the three tag-driven worlds.
        // This flag turns true whenever any tier pays, so the plane check runs only when stars
        // were added.
        bool unlockPlane = false;

        gameData = Singleton<GameData>.Instance;
        // Captured before any AddStar call below. If it were captured afterwards, CheckUnlock
        // would see an empty crossed range and show no unlock popups.
        oldPlayerStar = gameData.playerData.Stars;
        
        int totalFly = gameData.GetStatus("TotalFlown", 0);
        // Clamping to 0..bestlong leaves a non-negative value unchanged and turns a negative one
        // into 0. For example, bestlong -40 gives Clamp(-40, 0, -40), which returns the minimum 0
        // because the value is below it, so a run cannot shrink the total.
        totalFly += Mathf.Clamp(bestlong, 0, bestlong);
        gameData.SetStatus("TotalFlown", totalFly);

        // This tier pattern is used throughout. The threshold test plus the unset flag makes each
        // tier pay once. Tiers are separate ifs, not else-ifs, so one call can pay several:
        // TotalFlown going from 900 to 2600 passes 1000 and 2500, giving two popups and 1 + 2 = 3
        // stars, while the 10000 tier waits.
        if (totalFly >= TOTALFLY1 && !gameData.GetAchievement("TotalFlown1", false)) {
            unlockPlane = true;

            // The flag and the star are only written into GameData here; the single Save near the
            // end of the method persists them.
            gameData.SetAchievement("TotalFlown1", true);
            // The popup gets the tier's threshold, not the player's total, as the single format
            // argument, with the tier number passed beside it.
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALFLY_1", new string[] { TOTALFLY1.ToString() }), 1);
            gameData.AddStar(1);                         

            // Analytics receives the bare counter name and the tier number rather than the flag
            // key.
            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TotalFlown", 1 ); 
        }    
        // Checked even when tier 1 paid a moment ago, so one large jump can pay every tier in a
        // single call.
        if (totalFly >= TOTALFLY2 && !gameData.GetAchievement("TotalFlown2", false)) {
            unlockPlane = true;

            gameData.SetAchievement("TotalFlown2", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALFLY_1", new string[] { TOTALFLY2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TotalFlown", 2 ); 
        }    
        if (totalFly >= TOTALFLY3 && !gameData.GetAchievement("TotalFlown3", false)) {
            unlockPlane = true;

            gameData.SetAchievement("TotalFlown3", true);        
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALFLY_1", new string[] { TOTALFLY3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TotalFlown", 3 ); 
        }    

        // Unlike TotalFlown above, this sum adds the crashed argument as given, without clamping.
        int totalcrashed = gameData.GetStatus("Crashed", 0);
        totalcrashed += crashed;
        gameData.SetStatus("Crashed", totalcrashed);

        if (totalcrashed >= CRASHED1 && !gameData.GetAchievement("Crashed1", false)) {
            unlockPlane = true;

            gameData.SetAchievement("Crashed1", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_CRASHED_1", new string[] { CRASHED1.ToString() }), 1);
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "Crashed", 1 ); 
        }    
        if (totalcrashed >= CRASHED2 && !gameData.GetAchievement("Crashed2", false)) {
            unlockPlane = true;

            gameData.SetAchievement("Crashed2", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_CRASHED_1", new string[] { CRASHED2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "Crashed", 2 ); 
        }    
        if (totalcrashed >= CRASHED3 && !gameData.GetAchievement("Crashed3", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("Crashed3", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_CRASHED_1", new string[] { CRASHED3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "Crashed", 3 ); 
        }    

        // Records keep the larger value. For example, with 450 stored, bestfly 300 leaves 450,
        // while bestfly 620 stores 620 and pays every unflagged tier up to 600.
        int bestflown = gameData.GetStatus("BestFlown", 0);        
        if (bestfly > bestflown) bestflown = bestfly;
        gameData.SetStatus("BestFlown", bestflown);
        // Once BestFlown reaches 1000, all three flags are set and later runs pay nothing here,
        // however far they go.
        if (bestflown >= BESTFLY1 && !gameData.GetAchievement("BestFlown1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("BestFlown1", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { BESTFLY1.ToString() }), 1);
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "BestFlown", 1 ); 
        }    
        if (bestflown >= BESTFLY2 && !gameData.GetAchievement("BestFlown2", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("BestFlown2", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { BESTFLY2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "BestFlown", 2 ); 
        }    
        if (bestflown >= BESTFLY3 && !gameData.GetAchievement("BestFlown3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("BestFlown3", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { BESTFLY3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "BestFlown", 3 ); 
        }    

        // Same maximum rule for bestlong. That argument already fed the TotalFlown sum above, so
        // this record and that sum come from one figure.
        int longestflown = gameData.GetStatus("LongestFlown", 0);
        if (bestlong > longestflown) longestflown = bestlong;
        gameData.SetStatus("LongestFlown", longestflown);
        if (longestflown >= BESTLONG1 && !gameData.GetAchievement("LongestFlown1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("LongestFlown1", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTLONG_1", new string[] { BESTLONG1.ToString() }), 1);
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "LongestFlown", 1 ); 
        }    
        if (longestflown >= BESTLONG2 && !gameData.GetAchievement("LongestFlown2", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("LongestFlown2", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTLONG_1", new string[] { BESTLONG2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "LongestFlown", 2 ); 
        }    
        if (longestflown >= BESTLONG3 && !gameData.GetAchievement("LongestFlown3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("LongestFlown3", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTLONG_1", new string[] { BESTLONG3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "LongestFlown", 3 ); 
        }    

        // Sums coins. The same argument later feeds the per-world coin records for worldIDs 0, 1
        // and 8, where only the best single run counts.
        int coindgot = gameData.GetStatus("CoinsCollected", 0);
        coindgot += coins;
        gameData.SetStatus("CoinsCollected", coindgot);
        if (coindgot >= TOTALCOINS1 && !gameData.GetAchievement("CoinsCollected1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("CoinsCollected1", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALCOINS_1", new string[] { TOTALCOINS1.ToString() }), 1);
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "CoinsCollected", 1 ); 
        }    
        if (coindgot >= TOTALCOINS2 && !gameData.GetAchievement("CoinsCollected2", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("CoinsCollected2", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALCOINS_1", new string[] { TOTALCOINS2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "CoinsCollected", 2 ); 
        }    
        if (coindgot >= TOTALCOINS3 && !gameData.GetAchievement("CoinsCollected3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("CoinsCollected3", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALCOINS_1", new string[] { TOTALCOINS3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "CoinsCollected", 3 ); 
        }    

        int continueused = gameData.GetStatus("ContinueUsed", 0);
        // Adds crashed minus one, floored at 0: crashed 0 gives Clamp(-1, 0, 0) = 0, crashed 1
        // gives 0, and crashed 4 gives 3. Crashed minus one is always below the upper bound
        // crashed, so only the floor ever applies.
        continueused += Mathf.Clamp(crashed-1, 0, crashed);
        gameData.SetStatus("ContinueUsed", continueused);
        if (continueused >= CONTINUE1 && !gameData.GetAchievement("ContinueUsed1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("ContinueUsed1", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALCONTINUED_1", new string[] { CONTINUE1.ToString() }), 1);            
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "ContinueUsed", 1 ); 
        }    
        if (continueused >= CONTINUE2 && !gameData.GetAchievement("ContinueUsed2", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("ContinueUsed2", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALCONTINUED_1", new string[] { CONTINUE2.ToString() }), 2);            
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "ContinueUsed", 2 ); 
        }    
        if (continueused >= CONTINUE3 && !gameData.GetAchievement("ContinueUsed3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("ContinueUsed3", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TOTALCONTINUED_1", new string[] { CONTINUE3.ToString() }), 3);            
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "ContinueUsed", 3 ); 
        }    

        // Sums playtime. The thresholds compared below are in the same unit as this argument.
        int timeplayed = gameData.GetStatus("TimePlayed", 0);
        timeplayed += playtime;
        gameData.SetStatus("TimePlayed", timeplayed);
        if (timeplayed >= TIMEPLAY1 && !gameData.GetAchievement("TimePlayed1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("TimePlayed1", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_PLAYTIME_1", new string[] { (TIMEPLAY1 / 60).ToString() }), 1);            
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TimePlayed", 1 ); 
        }    
        if (timeplayed >= TIMEPLAY2 && !gameData.GetAchievement("TimePlayed2", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("TimePlayed2", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_PLAYTIME_1", new string[] { (TIMEPLAY2 / 60).ToString() }), 2);            
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TimePlayed", 2 ); 
        }    
        if (timeplayed >= TIMEPLAY3 && !gameData.GetAchievement("TimePlayed3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("TimePlayed3", true);            
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_PLAYTIME_1", new string[] { (TIMEPLAY3 / 60).ToString() }), 3);            
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TimePlayed", 3 ); 
        }    

        // Chooses one world-specific record from the world reported by NewGameManager. A worldID
        // with no case here, such as 12, updates no world status. Each case keeps a maximum, never
        // a sum, and reuses the once-per-tier pattern of the global counters.
        switch (Singleton<NewGameManager>.Instance.worldProperty.worldID) {
            case 0:
                int ctpyramids = gameData.GetStatus("StagePyramids", 0);
                // Only this run's coins are counted. For example, 5 coins in one run pays the 4
                // tier, but two runs of 3 coins pay nothing.
                if (coins > ctpyramids) ctpyramids = coins;
                gameData.SetStatus("StagePyramids", ctpyramids);
                if (ctpyramids >= STAGE_PYRAMIDS1 && !gameData.GetAchievement("StagePyramids1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StagePyramids1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_PYRAMIDS1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePyramids", 1 ); 
                }    
                if (ctpyramids >= STAGE_PYRAMIDS2 && !gameData.GetAchievement("StagePyramids2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StagePyramids2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_PYRAMIDS2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePyramids", 2 ); 
                }    
                if (ctpyramids >= STAGE_PYRAMIDS3 && !gameData.GetAchievement("StagePyramids3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StagePyramids3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_PYRAMIDS3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePyramids", 3 ); 
                }     
                break;                
            case 1:
                // WorldID 1 uses the same coin rule with its own status key and flags.
                int ctunderworld = gameData.GetStatus("StageUnderworld", 0);
                if (coins > ctunderworld) ctunderworld = coins;
                gameData.SetStatus("StageUnderworld", ctunderworld);
                if (ctunderworld >= STAGE_UNDERWORLD1 && !gameData.GetAchievement("StageUnderworld1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageUnderworld1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_UNDERWORLD1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageUnderworld", 1 ); 
                }    
                if (ctunderworld >= STAGE_UNDERWORLD2 && !gameData.GetAchievement("StageUnderworld2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageUnderworld2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_UNDERWORLD2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageUnderworld", 2 ); 
                }    
                if (ctunderworld >= STAGE_UNDERWORLD3 && !gameData.GetAchievement("StageUnderworld3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StageUnderworld3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_UNDERWORLD3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageUnderworld", 3 ); 
                }      
                break;                
            case 2:
                // Keeps the longest single playtime. For example, a run of 90 pays the 60 tier,
                // and a later run of 130 pays only the 120 tier, since tier 1 is already flagged.
                int ttmountains = gameData.GetStatus("StageMountains", 0);
                if (playtime > ttmountains) ttmountains = playtime;
                gameData.SetStatus("StageMountains", ttmountains);
                if (ttmountains >= STAGE_MOUNTAINS1 && !gameData.GetAchievement("StageMountains1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageMountains1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_MOUNTAINS1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMountains", 1 ); 
                }    
                if (ttmountains >= STAGE_MOUNTAINS2 && !gameData.GetAchievement("StageMountains2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageMountains2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_MOUNTAINS2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMountains", 2 ); 
                }    
                if (ttmountains >= STAGE_MOUNTAINS3 && !gameData.GetAchievement("StageMountains3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StageMountains3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_MOUNTAINS3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMountains", 3 ); 
                }      
                break;                
            case 3:
                // WorldID 3 uses the same playtime record with the higher thresholds 180, 240 and
                // 300.
                int ttcave = gameData.GetStatus("StageCave", 0);
                if (playtime > ttcave) ttcave = playtime;
                gameData.SetStatus("StageCave", ttcave);
                if (ttcave >= STAGE_CAVE1 && !gameData.GetAchievement("StageCave1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageCave1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_CAVE1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageCave", 1 ); 
                }    
                if (ttcave >= STAGE_CAVE2 && !gameData.GetAchievement("StageCave2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageCave2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_CAVE2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageCave", 2 ); 
                }    
                if (ttcave >= STAGE_CAVE3 && !gameData.GetAchievement("StageCave3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StageCave3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_CAVE3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageCave", 3 ); 
                }     
                break;                
            case 4:
                // Best bestfly within this world only, kept apart from the global BestFlown that
                // the same argument updated above.
                int bfmetropolis = gameData.GetStatus("StageMetropolis", 0);                                
                if (bestfly > bfmetropolis) bfmetropolis = bestfly;
                gameData.SetStatus("StageMetropolis", bfmetropolis);
                if (bfmetropolis >= STAGE_METROPOLIS1 && !gameData.GetAchievement("StageMetropolis1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageMetropolis1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_METROPOLIS1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMetropolis", 1 ); 
                }    
                if (bfmetropolis >= STAGE_METROPOLIS2 && !gameData.GetAchievement("StageMetropolis2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageMetropolis2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_METROPOLIS2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMetropolis", 2 ); 
                }    
                if (bfmetropolis >= STAGE_METROPOLIS3 && !gameData.GetAchievement("StageMetropolis3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StageMetropolis3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_METROPOLIS3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMetropolis", 3 ); 
                }      
                break;              
            case 5:
                // WorldID 5 uses the same bestfly record on its own status key.
                int bfpolarice = gameData.GetStatus("StagePolarIce", 0);
                if (bestfly > bfpolarice) bfpolarice = bestfly;
                gameData.SetStatus("StagePolarIce", bfpolarice);
                if (bfpolarice >= STAGE_POLARICE1 && !gameData.GetAchievement("StagePolarIce1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StagePolarIce1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_POLARICE1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePolarIce", 1 ); 
                }    
                if (bfpolarice >= STAGE_POLARICE2 && !gameData.GetAchievement("StagePolarIce2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StagePolarIce2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_POLARICE2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePolarIce", 2 ); 
                }    
                if (bfpolarice >= STAGE_POLARICE3 && !gameData.GetAchievement("StagePolarIce3", false)) {
                    unlockPlane = true;                                
                    gameData.SetAchievement("StagePolarIce3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_POLARICE3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePolarIce", 3 ); 
                }     
                break;                     
            case 6:
                // The key check keeps a run without the entry from failing on the dictionary
                // lookup. When the key is absent, nothing in this world changes and no tier is
                // checked.
                if (tag != null && tag.ContainsKey("EscapeSawblade")) {
                    int esdeepforest = gameData.GetStatus("StageDeepForest", 0);
                    // The value is unboxed with an (int) cast, so it must be stored as a boxed
                    // int. A long, float or string there throws InvalidCastException, and a null
                    // value throws as well.
                    if ((int) tag["EscapeSawblade"] > esdeepforest) esdeepforest = (int) tag["EscapeSawblade"];
                    gameData.SetStatus("StageDeepForest", esdeepforest);
                    if (esdeepforest >= STAGE_DEEPFOREST1 && !gameData.GetAchievement("StageDeepForest1", false)) {
                        unlockPlane = true;
                        
                        gameData.SetAchievement("StageDeepForest1", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE7_1", new string[] { STAGE_DEEPFOREST1.ToString() }), 1);
                        gameData.AddStar(1);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageDeepForest", 1 ); 
                    }    
                    if (esdeepforest >= STAGE_DEEPFOREST2 && !gameData.GetAchievement("StageDeepForest2", false)) {
                        unlockPlane = true;
                        
                        gameData.SetAchievement("StageDeepForest2", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE7_1", new string[] { STAGE_DEEPFOREST2.ToString() }), 2);
                        gameData.AddStar(2);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageDeepForest", 2 ); 
                    }    
                    if (esdeepforest >= STAGE_DEEPFOREST3 && !gameData.GetAchievement("StageDeepForest3", false)) {
                        unlockPlane = true;
                                    
                        gameData.SetAchievement("StageDeepForest3", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE7_1", new string[] { STAGE_DEEPFOREST3.ToString() }), 3);
                        gameData.AddStar(3);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageDeepForest", 3 ); 
                    }                               
                }
                break;             
            case 7:
                // WorldID 7 follows the same tag rules with the EscapeLasers key.
                if (tag != null && tag.ContainsKey("EscapeLasers")) {
                    int esspace = gameData.GetStatus("StageSpace", 0);
                    if ((int) tag["EscapeLasers"] > esspace) esspace = (int) tag["EscapeLasers"];
                    gameData.SetStatus("StageSpace", esspace);
                    if (esspace >= STAGE_SPACE1 && !gameData.GetAchievement("StageSpace1", false)) {
                        unlockPlane = true;
                        
                        gameData.SetAchievement("StageSpace1", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE8_1", new string[] { STAGE_SPACE1.ToString() }), 1);
                        gameData.AddStar(1);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageSpace", 1 ); 
                    }    
                    if (esspace >= STAGE_SPACE2 && !gameData.GetAchievement("StageSpace2", false)) {
                        unlockPlane = true;
                        
                        gameData.SetAchievement("StageSpace2", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE8_1", new string[] { STAGE_SPACE2.ToString() }), 2);
                        gameData.AddStar(2);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageSpace", 2 ); 
                    }    
                    if (esspace >= STAGE_SPACE3 && !gameData.GetAchievement("StageSpace3", false)) {
                        unlockPlane = true;
                                    
                        gameData.SetAchievement("StageSpace3", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE8_1", new string[] { STAGE_SPACE3.ToString() }), 3);
                        gameData.AddStar(3);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageSpace", 3 ); 
                    }                          
                }    
                break;              
            case 8:
                // WorldID 8 reuses the coin rule and the ACHIEVE_STAGE1_1 text with its own
                // thresholds.
                int ctgreen = gameData.GetStatus("StageGreenForest", 0);
                if (coins > ctgreen) ctgreen = coins;
                gameData.SetStatus("StageGreenForest", ctgreen);
                if (ctgreen >= STAGE_GREENFOREST1 && !gameData.GetAchievement("StageGreenForest1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageGreenForest1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_GREENFOREST1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageGreenForest", 1 ); 
                }    
                if (ctgreen >= STAGE_GREENFOREST2 && !gameData.GetAchievement("StageGreenForest2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageGreenForest2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_GREENFOREST2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageGreenForest", 2 ); 
                }    
                if (ctgreen >= STAGE_GREENFOREST3 && !gameData.GetAchievement("StageGreenForest3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StageGreenForest3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE1_1", new string[] { STAGE_GREENFOREST3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageGreenForest", 3 ); 
                }    
                break;                
            case 9:
                // WorldID 9 keeps the longest single playtime, as worldIDs 2 and 3 do.
                int ttpyramidsnight = gameData.GetStatus("StagePyramidsNight", 0);
                if (playtime > ttpyramidsnight) ttpyramidsnight = playtime;
                gameData.SetStatus("StagePyramidsNight", ttpyramidsnight);
                if (ttpyramidsnight >= STAGE_PYRAMIDSNIGHT1 && !gameData.GetAchievement("StagePyramidsNight1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StagePyramidsNight1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_PYRAMIDSNIGHT1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePyramidsNight", 1 ); 
                }    
                if (ttpyramidsnight >= STAGE_PYRAMIDSNIGHT2 && !gameData.GetAchievement("StagePyramidsNight2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StagePyramidsNight2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_PYRAMIDSNIGHT2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePyramidsNight", 2 ); 
                }    
                if (ttpyramidsnight >= STAGE_PYRAMIDSNIGHT3 && !gameData.GetAchievement("StagePyramidsNight3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StagePyramidsNight3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE3_1", new string[] { STAGE_PYRAMIDSNIGHT3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StagePyramidsNight", 3 ); 
                }    
                break;                
            case 10:
                // WorldID 10 mirrors worldID 4 on its own status key.
                int bfmetropolisnight = gameData.GetStatus("StageMetropolisNight", 0);                                
                if (bestfly > bfmetropolisnight) bfmetropolisnight = bestfly;
                gameData.SetStatus("StageMetropolisNight", bfmetropolisnight);
                if (bfmetropolisnight >= STAGE_METROPOLISNIGHT1 && !gameData.GetAchievement("StageMetropolisNight1", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageMetropolisNight1", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_METROPOLISNIGHT1.ToString() }), 1);
                    gameData.AddStar(1);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMetropolisNight", 1 ); 
                }    
                if (bfmetropolisnight >= STAGE_METROPOLISNIGHT2 && !gameData.GetAchievement("StageMetropolisNight2", false)) {
                    unlockPlane = true;
                    
                    gameData.SetAchievement("StageMetropolisNight2", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_METROPOLISNIGHT2.ToString() }), 2);
                    gameData.AddStar(2);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMetropolisNight", 2 ); 
                }    
                if (bfmetropolisnight >= STAGE_METROPOLISNIGHT3 && !gameData.GetAchievement("StageMetropolisNight3", false)) {
                    unlockPlane = true;
                                
                    gameData.SetAchievement("StageMetropolisNight3", true);            
                    GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_BESTFLY_1", new string[] { STAGE_METROPOLISNIGHT3.ToString() }), 3);
                    gameData.AddStar(3);                         

                    Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMetropolisNight", 3 ); 
                }      
                break;                            
            case 11:
                // WorldID 11 takes the EscapeWindZone tag value under the same key and boxed-int
                // rules as worldID 6.
                if (tag != null && tag.ContainsKey("EscapeWindZone")) {
                    int esmountainsnight = gameData.GetStatus("StageMountainsNight", 0);
                    if ((int) tag["EscapeWindZone"] > esmountainsnight) esmountainsnight = (int) tag["EscapeWindZone"];
                    gameData.SetStatus("StageMountainsNight", esmountainsnight);
                    if (esmountainsnight >= STAGE_MOUNTAINSNIGHT1 && !gameData.GetAchievement("StageMountainsNight1", false)) {
                        unlockPlane = true;
                        
                        gameData.SetAchievement("StageMountainsNight1", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE12_1", new string[] { STAGE_MOUNTAINSNIGHT1.ToString() }), 1);
                        gameData.AddStar(1);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMountainsNight", 1 ); 
                    }    
                    if (esmountainsnight >= STAGE_MOUNTAINSNIGHT2 && !gameData.GetAchievement("StageMountainsNight2", false)) {
                        unlockPlane = true;
                        
                        gameData.SetAchievement("StageMountainsNight2", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE12_1", new string[] { STAGE_MOUNTAINSNIGHT2.ToString() }), 2);
                        gameData.AddStar(2);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMountainsNight", 2 ); 
                    }    
                    if (esmountainsnight >= STAGE_MOUNTAINSNIGHT3 && !gameData.GetAchievement("StageMountainsNight3", false)) {
                        unlockPlane = true;
                                    
                        gameData.SetAchievement("StageMountainsNight3", true);            
                        GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_STAGE12_1", new string[] { STAGE_MOUNTAINSNIGHT3.ToString() }), 3);
                        gameData.AddStar(3);                         

                        Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "StageMountainsNight", 3 ); 
                    }                               
                }
                break;                                                          
        } 
               
        // One save covers every status write, flag and star added in this call. CheckUnlock may
        // save again for each plane it adds.
        gameData.Save();

        // Runs after saving, so it compares the final star total of this call with oldPlayerStar.
        if (unlockPlane) CheckUnlock();               
    }

    /// <summary>
    /// Updates the buy.
    /// </summary>
    /// <param name="coins">Coins.</param>
    public void UpdateBuy( int coins = 0) {
        // Adds coins to the CoinsUsed sum and pays its tiers, following the same capture, check,
        // save and plane-check order as UpdateResult. A call with the default 0 changes no count
        // but can still pay a tier whose threshold is already met and unflagged.
        bool unlockPlane = false;

        gameData = Singleton<GameData>.Instance;
        oldPlayerStar = gameData.playerData.Stars;
        
        int coinused = gameData.GetStatus("CoinsUsed", 0);
        coinused += coins;
        gameData.SetStatus("CoinsUsed", coinused);
        // For example, spending 30 on a fresh profile passes both 5 and 25 in this call, giving
        // two popups and 3 stars.
        if (coinused >= COINUSE1 && !gameData.GetAchievement("CoinsUsed1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("CoinsUsed1", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_COINUSED_1", new string[] { COINUSE1.ToString() }), 1);
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "CoinsUsed", 1 );                  
        }    
        if (coinused >= COINUSE2 && !gameData.GetAchievement("CoinsUsed2", false)) {
            unlockPlane = true;
            gameData.SetAchievement("CoinsUsed2", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_COINUSED_1", new string[] { COINUSE2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "CoinsUsed", 2 );                  
        }    
        if (coinused >= COINUSE3 && !gameData.GetAchievement("CoinsUsed3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("CoinsUsed3", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_COINUSED_1", new string[] { COINUSE3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "CoinsUsed", 3 );                  
        }    

        gameData.Save();

        // Stars only grow inside this call, so the plane check is skipped when no tier paid.
        if (unlockPlane) CheckUnlock();            
    }

    /// <summary>
    /// Updates the play.
    /// </summary>
    /// <param name="count">Count.</param>
    public void UpdatePlay( int count = 0) {
        // Adds count to the TakeOffs sum and pays its tiers, in the same order of steps as
        // UpdateBuy.
        bool unlockPlane = false;

        gameData = Singleton<GameData>.Instance;
        oldPlayerStar = gameData.playerData.Stars;
        
        int takeoffs = gameData.GetStatus("TakeOffs", 0);
        takeoffs += count;
        gameData.SetStatus("TakeOffs", takeoffs);
        // For example, 3 stored plus a count of 2 gives 5, which meets TAKEOFF1 exactly because
        // the test is >=.
        if (takeoffs >= TAKEOFF1 && !gameData.GetAchievement("TakeOffs1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("TakeOffs1", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TAKEOFF_1", new string[] { TAKEOFF1.ToString() }), 1);
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TakeOffs", 1 );        
        }    
        if (takeoffs >= TAKEOFF2 && !gameData.GetAchievement("TakeOffs2", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("TakeOffs2", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TAKEOFF_1", new string[] { TAKEOFF2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TakeOffs", 2 );        
        }    
        if (takeoffs >= TAKEOFF3 && !gameData.GetAchievement("TakeOffs3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("TakeOffs3", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_TAKEOFF_1", new string[] { TAKEOFF3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "TakeOffs", 3 );        
        }    

        gameData.Save();

        if (unlockPlane) CheckUnlock();                                    
    }
    
    /// <summary>
    /// Updates the login.
    /// </summary>
    public void UpdateLogin( ) {
        // Pays DailyLogin tiers from the stored status alone. It takes no argument and writes no
        // status, so repeated calls re-check the same number and pay nothing once its tiers are
        // flagged.
        bool unlockPlane = false;

        gameData = Singleton<GameData>.Instance;
        oldPlayerStar = gameData.playerData.Stars;
        
        int dailylogin = gameData.GetStatus("DailyLogin", 0);                
        // For example, a stored value of 3 meets both 2 and 3, so a first call pays tiers 1 and 2
        // together for 3 stars, while 5 waits.
        if (dailylogin >= DAILYLOGIN1 && !gameData.GetAchievement("DailyLogin1", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("DailyLogin1", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_DAILYLOGIN_1", new string[] { DAILYLOGIN1.ToString() }), 1);
            gameData.AddStar(1);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "DailyLogin", 1 );        
        }    
        if (dailylogin >= DAILYLOGIN2 && !gameData.GetAchievement("DailyLogin2", false)) {
            unlockPlane = true;
            
            gameData.SetAchievement("DailyLogin2", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_DAILYLOGIN_1", new string[] { DAILYLOGIN2.ToString() }), 2);
            gameData.AddStar(2);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "DailyLogin", 2 );        
        }    
        if (dailylogin >= DAILYLOGIN3 && !gameData.GetAchievement("DailyLogin3", false)) {
            unlockPlane = true;
                        
            gameData.SetAchievement("DailyLogin3", true);
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get("ACHIEVE_DAILYLOGIN_1", new string[] { DAILYLOGIN3.ToString() }), 3);
            gameData.AddStar(3);                         

            Singleton<GameAnalyticsManager>.Instance.PlayerAchievements( "DailyLogin", 3 );        
        }    

        // Saves unconditionally, like the other update methods, because flags and stars may have
        // been set above.
        gameData.Save();

        if (unlockPlane) CheckUnlock();                                   
    }

    /// <summary>
    /// Checks the unlock.
    /// </summary>
    private void CheckUnlock() {
        // Grants and announces planes by star requirement. For notification, it tests each plane's
        // unlockStars against the range from oldPlayerStar, exclusive, to the current total,
        // inclusive. Separately, it adds every plane the current total covers that the player does
        // not own. It is called only from the update methods, after a tier has paid.
        gameData = Singleton<GameData>.Instance;
        // Read after the calling method's AddStar calls, so it holds the new total.
        int playerStar = gameData.playerData.Stars;        
        bool notifyUnlock = false;
        
        // Planes are visited in planeProperty order, and popups and additions follow that order.
        foreach (PlaneProperty planeInfo in gameData.planeData.planeProperty) {
            // Coming-soon and hidden planes get neither the popup nor the grant, whatever their
            // star requirement.
            if (planeInfo.isComingSoon || planeInfo.isHidden) continue;

            // Crossed range: old 4 and new 7 match unlockStars 5, 6 and 7, but not 4, which was
            // already reachable, and not 8. The popup test runs before the grant below in the same
            // iteration, so a newly reached plane is still unowned here and gets its popup.
            if (planeInfo.unlockStars > oldPlayerStar && planeInfo.unlockStars <= playerStar) {
                notifyUnlock = true;
                if (!gameData.ContainPlane(planeInfo.planeID)) {
                    // An owned plane gets no popup, yet notifyUnlock is already set, so the
                    // selection screen still refreshes.
                    GameUI<GameUIAchievementPopup>.Instance.SetUnlockPlane(planeInfo.planeNameKey, planeInfo.unlockStars);                                        
                }     
            }

            // Checked independently of the interval above. Every plane within the current star
            // count that the player does not own yet is added and reported to analytics.
            if (gameData.playerData.Stars >= planeInfo.unlockStars && !gameData.ContainPlane(planeInfo.planeID)) {
                notifyUnlock = true;
                // For example, with old 4, a missing plane needing 3 stars gets no popup above but
                // is still added here.
                gameData.AddPlane(planeInfo.planeID);                                   
                // Saving inside the loop persists each added plane as soon as it is added.
                gameData.Save();     
                // Track unlocked plane
                Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUnlocked( planeInfo, "Stars");                                
            }            
        }    

        // Runs once after the loop, and only when some plane matched either test.
        if (notifyUnlock) GameUI<GameUIPlaneSelection>.Instance.Refresh();        
    }
}
