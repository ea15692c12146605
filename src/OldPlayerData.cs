/*
 * Holds an older save layout in which worlds are named by string, and converts it into
 * UnobscuredPlayerData. ToUnobscuredPlayerData copies the coins and the plane list, maps known
 * world names to integer IDs and renames the status keys it recognizes. It then rebuilds
 * achievements and the star total from those renamed statuses alone, so the old Achievement flags
 * and Stars value are not carried over. The copy constructor builds new collections, so the copy
 * and its source share no list or dictionary.
 */
using System;
using System.Collections.Generic;

public class OldPlayerData
{
    public int PlaneID;
    public string WorldName;

    public int Coins;
    public int Stars;

    public List<int> PlaneList;
    public List<string> WorldList;

    public Dictionary<string, int> Status;
    public Dictionary<string, bool> Achievement;

    public int lastLoginTimestamp;

    /// <summary>
    /// Defaults: PlaneID 0, a plane list holding only 0, "Pyramids" as both WorldName and the only
    /// WorldList entry, zero coins and stars, empty dictionaries and a timestamp of 0.
    /// </summary>
    public OldPlayerData() {
        PlaneID = 0;
        WorldName = "Pyramids";

        Coins = 0;
        Stars = 0;

        PlaneList = new List<int>();
        PlaneList.Add(0);

        WorldList = new List<string>();
        WorldList.Add("Pyramids");

        Status = new Dictionary<string, int>();
        Achievement = new Dictionary<string, bool>();

        lastLoginTimestamp = 0;
    }

    /// <summary>
    /// Throws if data or any of its collections is null, since each collection constructor needs a
    /// source.
    /// </summary>
    public OldPlayerData(OldPlayerData data) {
        PlaneID = data.PlaneID;
        WorldName = data.WorldName;

        Coins = data.Coins;
        Stars = data.Stars;

        PlaneList = new List<int>(data.PlaneList);
        WorldList = new List<string>(data.WorldList);

        Status = new Dictionary<string, int>(data.Status);
        Achievement = new Dictionary<string, bool>(data.Achievement);

        lastLoginTimestamp = data.lastLoginTimestamp;
    }


    /// <summary>
    /// Builds a new object and leaves this one unchanged; unknown world names and status keys are
    /// dropped.
    /// </summary>
    public UnobscuredPlayerData ToUnobscuredPlayerData() {
        Dictionary<string, int>.Enumerator iter;
        int totalStar = 0;

        UnobscuredPlayerData result = new UnobscuredPlayerData();

        //Convert from world name to ID INT
        {
            // PlaneID and WorldID are set to 0 instead of being derived from PlaneID and
            // WorldName.
            result.PlaneID = 0;
            result.WorldID = 0;

            result.Coins = Coins;
            result.PlaneList = new List<int>(PlaneList);
            result.WorldList = new List<int>();

            // World names map to even IDs (Pyramids 0, Mountains 2, Metropolis 4, DeepForest 6);
            // the list always comes out in that order, whatever the old order was.
            if (WorldList.Contains("Pyramids")) {
                result.WorldList.Add(0);
            }

            if (WorldList.Contains("Mountains")) {
                result.WorldList.Add(2);
            }

            if (WorldList.Contains("Metropolis")) {
                result.WorldList.Add(4);
            }

            if (WorldList.Contains("DeepForest")) {
                result.WorldList.Add(6);
            }
        }

        //Convert Status Key Name
        {
            result.Status = new Dictionary<string, int>();

            // Each old key matches at most one branch, and every branch writes a different new
            // key, so Add never meets a duplicate.
            iter = Status.GetEnumerator();
            while (iter.MoveNext()) {
                KeyValuePair<string, int> current = iter.Current;

                // Some keys are renamed, for example TotalFly becomes TotalFlown and PlayTime
                // becomes TimePlayed; Crashed, DailyLogin and the four BestDistance keys keep
                // their names.
                if (current.Key == "TotalFly") {
                    result.Status.Add("TotalFlown", current.Value);
                }

                if (current.Key == "Crashed") {
                    result.Status.Add("Crashed", current.Value);
                }

                if (current.Key == "BestFly") {
                    result.Status.Add("BestFlown", current.Value);
                }

                if (current.Key == "BestLong") {
                    result.Status.Add("LongestFlown", current.Value);
                }

                if (current.Key == "TotalCoins") {
                    result.Status.Add("CoinsCollected", current.Value);
                }

                if (current.Key == "TotalContinue") {
                    result.Status.Add("ContinueUsed", current.Value);
                }

                if (current.Key == "PlayTime") {
                    result.Status.Add("TimePlayed", current.Value);
                }

                if (current.Key == "CoinsUse") {
                    result.Status.Add("CoinsUsed", current.Value);
                }

                if (current.Key == "TakeOff") {
                    result.Status.Add("TakeOffs", current.Value);
                }

                if (current.Key == "DailyLogin") {
                    result.Status.Add("DailyLogin", current.Value);
                }

                if (current.Key == "BestDistancePyramids") {
                    result.Status.Add("BestDistancePyramids", current.Value);
                }

                if (current.Key == "BestDistanceMountains") {
                    result.Status.Add("BestDistanceMountains", current.Value);
                }

                if (current.Key == "BestDistanceMetropolis") {
                    result.Status.Add("BestDistanceMetropolis", current.Value);
                }

                if (current.Key == "BestDistanceDeepForest") {
                    result.Status.Add("BestDistanceDeepForest", current.Value);
                }
            }

            // The loop calls MoveNext by hand instead of using foreach, so the enumerator has to
            // be disposed explicitly.
            iter.Dispose();
        }

        //Convert Achievement Code using Status
        {
            // Each of ten counters has three tiers worth 1, 2 and 3 stars. The checks are
            // independent, so tiers add up, and statuses absent after renaming, including the
            // BestDistance keys, earn nothing.
            result.Achievement = new Dictionary<string, bool>();

            // Thresholds are strict: a TotalFlown of 2500 earns only tier 1 (1 star), 2501 earns
            // tiers 1 and 2 (3 stars), and anything above 10000 earns all three (6 stars).
            if (result.Status.ContainsKey("TotalFlown")) {
                if (result.Status["TotalFlown"] > 1000) {
                    result.Achievement.Add("TotalFlown1", true);
                    totalStar++;
                }

                if (result.Status["TotalFlown"] > 2500) {
                    result.Achievement.Add("TotalFlown2", true);
                    totalStar += 2;
                }

                if (result.Status["TotalFlown"] > 10000) {
                    result.Achievement.Add("TotalFlown3", true);
                    totalStar += 3;
                }
            }

            if (result.Status.ContainsKey("TakeOffs")) {
                if (result.Status["TakeOffs"] > 5) {
                    result.Achievement.Add("TakeOffs1", true);
                    totalStar++;
                }

                if (result.Status["TakeOffs"] > 25) {
                    result.Achievement.Add("TakeOffs2", true);
                    totalStar += 2;
                }

                if (result.Status["TakeOffs"] > 125) {
                    result.Achievement.Add("TakeOffs3", true);
                    totalStar += 3;
                }
            }

            // Crashed uses 10, 50 and 250, so 60 crashes earn tiers 1 and 2 for 3 stars.
            if (result.Status.ContainsKey("Crashed")) {
                if (result.Status["Crashed"] > 10) {
                    result.Achievement.Add("Crashed1", true);
                    totalStar++;
                }

                if (result.Status["Crashed"] > 50) {
                    result.Achievement.Add("Crashed2", true);
                    totalStar += 2;
                }

                if (result.Status["Crashed"] > 250) {
                    result.Achievement.Add("Crashed3", true);
                    totalStar += 3;
                }
            }

            // BestFlown and LongestFlown come from the renamed BestFly and BestLong keys, with
            // thresholds 300/600/1000 and 500/1000/2000.
            if (result.Status.ContainsKey("BestFlown")) {
                if (result.Status["BestFlown"] > 300) {
                    result.Achievement.Add("BestFlown1", true);
                    totalStar++;
                }

                if (result.Status["BestFlown"] > 600) {
                    result.Achievement.Add("BestFlown2", true);
                    totalStar += 2;
                }

                if (result.Status["BestFlown"] > 1000) {
                    result.Achievement.Add("BestFlown3", true);
                    totalStar += 3;
                }
            }

            if (result.Status.ContainsKey("LongestFlown")) {
                if (result.Status["LongestFlown"] > 500) {
                    result.Achievement.Add("LongestFlown1", true);
                    totalStar++;
                }

                if (result.Status["LongestFlown"] > 1000) {
                    result.Achievement.Add("LongestFlown2", true);
                    totalStar += 2;
                }

                if (result.Status["LongestFlown"] > 2000) {
                    result.Achievement.Add("LongestFlown3", true);
                    totalStar += 3;
                }
            }

            // A CoinsCollected of exactly 200 is not above 200, so it earns tiers 1 and 2 only.
            if (result.Status.ContainsKey("CoinsCollected")) {
                if (result.Status["CoinsCollected"] > 10) {
                    result.Achievement.Add("CoinsCollected1", true);
                    totalStar++;
                }

                if (result.Status["CoinsCollected"] > 50) {
                    result.Achievement.Add("CoinsCollected2", true);
                    totalStar += 2;
                }

                if (result.Status["CoinsCollected"] > 200) {
                    result.Achievement.Add("CoinsCollected3", true);
                    totalStar += 3;
                }
            }

            if (result.Status.ContainsKey("CoinsUsed")) {
                if (result.Status["CoinsUsed"] > 5) {
                    result.Achievement.Add("CoinsUsed1", true);
                    totalStar++;
                }

                // CoinsUsed and ContinueUsed share the thresholds 5, 25 and 100, so a value of 26
                // earns 3 stars.
                if (result.Status["CoinsUsed"] > 25) {
                    result.Achievement.Add("CoinsUsed2", true);
                    totalStar += 2;
                }

                if (result.Status["CoinsUsed"] > 100) {
                    result.Achievement.Add("CoinsUsed3", true);
                    totalStar += 3;
                }
            }

            if (result.Status.ContainsKey("ContinueUsed")) {
                if (result.Status["ContinueUsed"] > 5) {
                    result.Achievement.Add("ContinueUsed1", true);
                    totalStar++;
                }

                if (result.Status["ContinueUsed"] > 25) {
                    result.Achievement.Add("ContinueUsed2", true);
                    totalStar += 2;
                }

                if (result.Status["ContinueUsed"] > 100) {
                    result.Achievement.Add("ContinueUsed3", true);
                    totalStar += 3;
                }
            }

            // DailyLogin thresholds lie close together: 4 logins earn tiers 1 and 2, and 6 earn
            // all three.
            if (result.Status.ContainsKey("DailyLogin")) {
                if (result.Status["DailyLogin"] > 2) {
                    result.Achievement.Add("DailyLogin1", true);
                    totalStar++;
                }

                if (result.Status["DailyLogin"] > 3) {
                    result.Achievement.Add("DailyLogin2", true);
                    totalStar += 2;
                }

                if (result.Status["DailyLogin"] > 5) {
                    result.Achievement.Add("DailyLogin3", true);
                    totalStar += 3;
                }
            }

            // A TimePlayed of 2000 passes 180 and 1800 but not 10800, which adds 3 stars.
            if (result.Status.ContainsKey("TimePlayed")) {
                if (result.Status["TimePlayed"] > 180) {
                    result.Achievement.Add("TimePlayed1", true);
                    totalStar++;
                }

                if (result.Status["TimePlayed"] > 1800) {
                    result.Achievement.Add("TimePlayed2", true);
                    totalStar += 2;
                }

                if (result.Status["TimePlayed"] > 10800) {
                    result.Achievement.Add("TimePlayed3", true);
                    totalStar += 3;
                }
            }
        }

        //Last Login and Star
        {
            result.LastLoginTimestamp = lastLoginTimestamp;
            // Stars is only the sum of earned tiers, at most 60 with all ten counters past their
            // top tier; the timestamp is copied unchanged.
            result.Stars = totalStar;
        }

        return result;
    }
}
