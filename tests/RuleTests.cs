/*
 * Checks game rules by running the game through Play: migration of an old save, how the daily
 * streak treats login gaps, rising continue prices, when a world turns endless, achievement tiers
 * and stage bests, and the store while offline. Tests set state on the save or the data object,
 * often save and reopen to see the next launch, then read results from the game data, the shown
 * panels and the screen text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void Migration_AwardsTiersOnlyAboveTheirThresholdsAndRenamesTheStatistics()
    {
        // The old format names worlds instead of numbering them and uses older statistic names;
        // PlayTime comes out as TimePlayed below, while the Unknown entry and the Secret
        // achievement are dropped.
        string old = "{\"PlaneID\":3,\"WorldName\":\"DeepForest\",\"Coins\":0,\"Stars\":40,\"PlaneList\":[0],"
            + "\"WorldList\":[\"Metropolis\",\"DeepForest\"],\"Status\":{\"TotalFly\":1000,\"TakeOff\":26,\"PlayTime\":90,"
            + "\"CoinsUse\":5,\"DailyLogin\":4,\"Unknown\":7},\"Achievement\":{\"Secret\":true},\"lastLoginTimestamp\":0}";
        using (Play play = new Play(() => PlayerPrefs.SetString("PlayerData", old)))
        {
            // TotalFly 1000 earns no distance tier here, while 1500 in the startup migration test
            // earns TotalFlown1, so the first threshold is above 1000 and at most 1500.
            Assert.False(play.Data.GetAchievement("TotalFlown1"));
            Assert.True(play.Data.GetAchievement("TakeOffs1"));
            Assert.True(play.Data.GetAchievement("TakeOffs2"));
            Assert.False(play.Data.GetAchievement("CoinsUsed1"));
            Assert.False(play.Data.GetAchievement("Secret"));
            Assert.True(play.Data.GetAchievement("DailyLogin2"));
            Assert.False(play.Data.GetAchievement("DailyLogin3"));
            // The stored 40 stars are not kept: the save ends with 6, just as 9 stored stars
            // become 1 in the startup migration test.
            Assert.Equal(6, (int)play.Data.playerData.Stars);
            Assert.Equal(90, play.Data.GetStatus("TimePlayed"));
            Assert.Equal(0, play.Data.GetStatus("Unknown"));
            // World names become ids, and the selected world falls back to 0 even though the old
            // save named a world in its list.
            Assert.Equal(new[] { 4, 6 }, play.Data.playerData.WorldList);
            Assert.Equal(0, (int)play.Data.playerData.WorldID);
        }
    }

    [Fact]
    public void DailyLogin_TheSameDayGivesNothingAndAfterAGapTheStreakRestarts()
    {
        using (Play play = new Play())
        {
            play.Data.SetStatus("DailyLogin", 4);
            // A stamp one minute into today makes the next launch count as the same day, so
            // nothing is paid.
            play.Data.SetLoginTimestamp((int)TimeStamp.Today + 60);
            play.Data.Save();
            using (Play sameDay = play.Reopen())
            {
                Assert.False(Play.Showing("DailyLogin"));
                Assert.Equal(0, (int)sameDay.Data.playerData.Coins);
                Assert.Equal(4, sameDay.Data.GetStatus("DailyLogin"));

                // An hour before the start of yesterday leaves a gap of more than a day, so the
                // streak restarts at 1 instead of growing from 4.
                sameDay.Data.SetLoginTimestamp((int)TimeStamp.Yesterday - 3600);
                sameDay.Data.Save();
                using (Play later = sameDay.Reopen())
                {
                    Assert.True(Play.Showing("DailyLogin"));
                    // A restarted streak still shows the popup and pays one coin, and the
                    // DailyLogin2 tier stays set although the streak is back at 1.
                    Assert.Equal(1, (int)later.Data.playerData.Coins);
                    Assert.Equal(1, later.Data.GetStatus("DailyLogin"));
                    Assert.True(later.Data.GetAchievement("DailyLogin2"));
                }
            }
        }
    }

    [Fact]
    public void Continue_PricesRiseWithEachDeathAndTheFourthDeathEndsTheRun()
    {
        using (Play play = new Play())
        {
            play.Data.AddCoin(100);
            play.Select(9);
            Play.Press("GameUIStart.Button_StartGame");
            // Each continue doubles the price, 3, 6, then 12, and the balance must drop by exactly
            // that; 100 coins cover all three.
            foreach (int price in new[] { 3, 6, 12 })
            {
                play.Crash();
                Assert.True(Play.Showing("Continue"));
                Assert.Equal(price, play.Game.GetNextResurrectPrice);
                int coins = play.Data.playerData.Coins;
                Device.Press("GameUIContinue.OnButtonContinuePressed");
                Play.Until(() => !play.Game.IsGameOver);
                Assert.Equal(coins - price, (int)play.Data.playerData.Coins);
                // Gives the resumed run time before Crash, which only rolls off the runway while
                // the distance is still 0.
                Device.Wait(3f);
            }
            play.Crash();
            Assert.False(Play.Showing("Continue"));
            Assert.True(Play.Showing("Result"));
            // The fourth crash goes straight to the result screen, and ContinueUsed ends at 3, one
            // less than the deaths.
            Assert.Equal(4, play.Data.GetStatus("ContinueUsed") + 1);
        }
    }

    [Fact]
    public void Mode_IsNormalUntilTheWorldIsClearedAndEndlessForWorldsThatUnlockNothing()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            Assert.Equal(NewGameManager.GameMode.Normal, play.Game.gameMode);
            Assert.NotEmpty(Object.FindObjectsOfType<InGameText>());
            // Passing true includes inactive children, so the empty result later means no finish
            // line exists, not that one is hidden.
            Assert.NotEmpty(play.Game.levelManager.GetComponentsInChildren<FinishLine>(true));

            // The cleared flag takes effect when a run starts again, here by pausing, going to the
            // menu and starting.
            play.Data.SetAchievement("ClearedPyramids", true);
            Play.Press("GameUIInGame.OnButtonPausePressed");
            Play.Press("GameUIPause.OnButtonMenuPressed");
            Play.Press("GameUIStart.Button_StartGame");
            Assert.Equal(NewGameManager.GameMode.Endless, play.Game.gameMode);
            Assert.Empty(Object.FindObjectsOfType<InGameText>());
            Assert.Empty(play.Game.levelManager.GetComponentsInChildren<FinishLine>(true));

            play.Select(9);
            Assert.Equal(NewGameManager.GameMode.Endless, play.Game.gameMode);
        }
    }

    [Fact]
    public void Achievements_AJumpAwardsSeveralTiersOnceAndStageBestsAreKept()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            // One result of 3000 crosses several tiers at once, and their stars add up to 10.
            AchievementManager.Instance.UpdateResult(0, 3000, 5, 1, 10, null);
            Assert.True(play.Data.GetAchievement("TotalFlown2"));
            Assert.False(play.Data.GetAchievement("TotalFlown3"));
            Assert.True(play.Data.GetAchievement("LongestFlown3"));
            Assert.True(play.Data.GetAchievement("StagePyramids1"));
            Assert.Equal(3 + 6 + 1, (int)play.Data.playerData.Stars);
            Assert.True(play.Data.ContainPlane(2));

            // A smaller second result crosses no new tier, so stars stay at 10; totals add (3000 +
            // 100 = 3100) while the longest flight and the stage best keep their higher values.
            AchievementManager.Instance.UpdateResult(0, 100, 2, 1, 10, new Dictionary<string, object>());
            Assert.Equal(10, (int)play.Data.playerData.Stars);
            Assert.Equal(5, play.Data.GetStatus("StagePyramids"));
            Assert.Equal(3100, play.Data.GetStatus("TotalFlown"));
            Assert.Equal(3000, play.Data.GetStatus("LongestFlown"));
        }
    }

    [Fact]
    public void Store_OfflineExplainsTheMissingConnectionAndChecksAgain()
    {
        // The network is unreachable before the scene is built, so the launch's own check already
        // finds no connection.
        using (Play play = new Play(() => Application.internetReachability = NetworkReachability.NotReachable))
        {
            Play.Press("GameUISideMenu.OnButtonMoneyPressed");
            // Kept to check that closing the alert puts back the store's back handler itself.
            System.Action storeBack = AndroidManager.Instance.actionEscapeButton;
            Play.Press("GameUIGetCoins.OnButtonNoBuyAllWorldsPressed");
            Assert.Contains("GameUIAlert: No internet connection. | OK", Play.Screen());
            Assert.False(NetworkAbility.isNetworkAvailable);
            // Reconnecting alone does not set the flag; the store button has to be pressed again
            // to check, and Until waits for that.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Play.Press("GameUIAlert.OnButtonPressed");
            // The store's own back handler is put back as it was, not wrapped once more.
            Assert.Same(storeBack, AndroidManager.Instance.actionEscapeButton);
            Play.Press("GameUIGetCoins.OnButtonNoBuyAllWorldsPressed");
            Play.Until(() => NetworkAbility.isNetworkAvailable);
            Play.Press("GameUIAlert.OnButtonPressed");
            Play.Press("GameUIGetCoins.OnButtonNoBuyAllWorldsPressed");
            Assert.Contains("GameUIAlert: The store is not available right now.", Play.Screen());
        }
    }
}
