/*
 * Checks what a launch does through Play: the title screen and music, loading, migrating and
 * keeping a save across launches, the daily reward and the flag for a clock set back, restoring
 * purchases after the network check, the update alert when a newer version is served, ad set-up,
 * and reminders set when the app is left. VersionServer answers the version request on this
 * machine, and its Point method, passed as the arrange step, aims the game's update address at it
 * before the scene is built.
 */
using System;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void Boot_ShowsTheTitleWithItsTextAndPlaysTheMusic()
    {
        using (Play play = new Play())
        {
            string screen = Play.Screen();
            // After boot the title, side menu and more-games panels are up in this order, each
            // showing its text.
            Assert.Contains("panels: GameUIStart, GameUISideMenu, GameUIMoreGamesButton", screen);
            Assert.Contains("GameUIStart: Tap to start", screen);
            Assert.Contains("GameUIMoreGamesButton: More games", screen);
            Assert.Contains("music: Gameplay1", screen);
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(0, Engine.errors);
        }
    }

    [Fact]
    public void Save_IsKeptAcrossLaunches_AndAnOldSaveIsMigrated()
    {
        string old = "{\"PlaneID\":1,\"WorldName\":\"Mountains\",\"Coins\":42,\"Stars\":9,\"PlaneList\":[0,1],"
            + "\"WorldList\":[\"Pyramids\",\"Mountains\",\"Atlantis\"],\"Status\":{\"TotalFly\":1500,\"BestDistanceMountains\":88},"
            + "\"Achievement\":{},\"lastLoginTimestamp\":0}";
        // The arrange step writes the old save under PlayerData before the game starts, so the
        // first load finds it.
        using (Play play = new Play(() => PlayerPrefs.SetString("PlayerData", old)))
        {
            Assert.Equal(42, (int)play.Data.playerData.Coins);
            // Three old world names turn into two ids; TotalFly is renamed TotalFlown while the
            // per-world best keeps its name.
            Assert.Equal(new[] { 0, 2 }, play.Data.playerData.WorldList);
            Assert.Equal(1500, play.Data.GetStatus("TotalFlown"));
            Assert.Equal(88, play.Data.GetStatus("BestDistanceMountains"));
            Assert.True(play.Data.GetAchievement("TotalFlown1"));
            Assert.Equal(1, (int)play.Data.playerData.Stars);
            Assert.Equal(0, (int)play.Data.playerData.PlaneID);
            // After migration the old PlayerData key is gone.
            Assert.False(PlayerPrefs.HasKey("PlayerData"));
            play.Data.AddCoin(8);
            play.Data.Save();

            using (Play again = play.Reopen())
            {
                // The 42 migrated coins plus the 8 added before saving give 50 on the next launch,
                // and the migrated world list is kept too.
                Assert.Equal(50, (int)again.Data.playerData.Coins);
                Assert.True(again.Data.ContainWorld(2));
            }
        }
    }

    [Fact]
    public void DailyLogin_RewardsAReturnTheNextDay_AndFlagsAClockMovedBack()
    {
        using (Play play = new Play())
        {
            // A first launch counts as day one of the streak without showing the reward popup.
            Assert.Equal(1, play.Data.GetStatus("DailyLogin"));
            Assert.False(Play.Showing("DailyLogin"));
            // An hour into yesterday makes the next launch the following day, so the streak grows
            // to 2 and one coin is paid.
            play.Data.SetLoginTimestamp((int)TimeStamp.Yesterday + 3600);
            play.Data.Save();

            using (Play next = play.Reopen())
            {
                Assert.True(Play.Showing("DailyLogin"));
                Assert.Contains("GameUIDailyLogin: 1 | Daily reward", Play.Screen());
                Assert.Equal(1, (int)next.Data.playerData.Coins);
                Assert.Equal(2, next.Data.GetStatus("DailyLogin"));
                Assert.True(next.Data.GetAchievement("DailyLogin1"));
                Play.Press("GameUIDailyLogin.OnButtonDonePressed");
                Assert.False(Play.Showing("DailyLogin"));

                // A stamp in tomorrow means the device clock now reads earlier than the last
                // login.
                next.Data.SetLoginTimestamp((int)TimeStamp.Tomorrow + 3600);
                next.Data.Save();
                using (Play cheat = next.Reopen())
                {
                    Assert.True(cheat.Data.GetAchievement("Cheater"));
                    // A clock set back pays nothing, so coins stay at 1, and it is recorded both
                    // as the Cheater achievement and as an analytics event.
                    Assert.Equal(1, (int)cheat.Data.playerData.Coins);
                    Assert.Contains("design Player:Hacker:DailyHack 1", GarnoviaGameAnalytics.events);
                }
            }
        }
    }

    [Fact]
    public void NetworkCheck_RestoresOwnedPurchases()
    {
        Action owned = () =>
        {
            // Buys the plane pack on the billing object before launch; answersPaid is cleared
            // again once the purchase is made.
            GoogleIAB.answersPaid = true;
            GoogleIAB.init(string.Empty);
            GoogleIAB.purchaseProduct("allplane");
            GoogleIAB.answersPaid = false;
        };
        using (Play play = new Play(owned))
        {
            // Purchases are restored after the network check, so the test waits for the check
            // before reading them.
            Play.Until(() => NetworkAbility.isNetworkAvailable);
            Assert.True(play.Data.GetAchievement("AllPlanes"));
            Assert.True(play.Data.ContainPlane(4));
            // The pack unlocks plane 4 but not an id as high as 50.
            Assert.False(play.Data.ContainPlane(50));
            Assert.True(JalnovexAndroidIAP.IsItemAvailable("new25coins"));

            // A ping that gets no reply means no network.
            typeof(NetworkAbility).GetField("pingAddress", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetworkAbility.Instance, string.Empty);
            // Stays null until the check calls back, so Until can tell an answer of false from no
            // answer yet.
            bool? connected = null;
            NetworkAbility.Instance.Check(ok => connected = ok);
            Play.Until(() => connected != null);
            Assert.False(connected.Value);
            Assert.False(NetworkAbility.isNetworkAvailable);
        }
    }

    [Fact]
    public void VersionCheck_ANewerVersionOpensTheUpdateAlertTheStoreAndQuits()
    {
        // The using blocks close in reverse order, so the server outlives the game run.
        using (VersionServer server = new VersionServer("14"))
        using (Play play = new Play(server.Point))
        {
            // The version reply comes over real HTTP, so the test waits in real time rather than a
            // fixed number of frames.
            Play.Until(() => Play.Showing("Alert"));
            Device.Wait(0.5f);
            Assert.False(VersionControl.isLatest);
            Assert.Contains("A new version is out", Play.Screen());
            // Device.Press is called directly so its exact reply can be asserted.
            Assert.Equal("pressed GameUIAlert.OnButtonPressed", Device.Press("GameUIAlert.OnButtonPressed"));
            Device.Wait(0.5f);
            // The store link is printed to standard output, which Play captures.
            Assert.Contains("Open URL: https://store.example/apps/details?id=", play.Output);
            Assert.True(Application.hasQuit);
        }
    }

    [Fact]
    public void AdSetUp_CachesAVideoAndOffersTheFreeCoin()
    {
        using (Play play = new Play())
        {
            Assert.True(JalnovexChartboost.Instance.isInit);
            Assert.True(JalnovexChartboost.Instance.isCacheVideoAds);
            Play.Press("GameUISideMenu.OnButtonMoneyPressed");
            Assert.True(Play.Showing("GetCoin"));
            // Device.Press reports a button that is not on screen instead of failing, so both
            // outcomes are checked as text.
            Assert.Equal("not on screen: GameUIGetCoins.OnButtonNoAdsPressed", Device.Press("GameUIGetCoins.OnButtonNoAdsPressed"));
            Assert.Equal("pressed GameUIGetCoins.OnButtonGetFreeCoinPressed", Device.Press("GameUIGetCoins.OnButtonGetFreeCoinPressed"));
        }
    }

    [Fact]
    public void Notifications_AreClearedAtStartAndSetWhenTheAppIsLeft()
    {
        using (Play play = new Play())
        {
            Assert.Contains("GarnoviaActivity.ClearPendingNotification(currentActivity, 101001)", play.Log);
            Assert.DoesNotContain("SetPendingNotificationBySeconds", play.Log);
            Engine.Pause(true);
            // Pausing the engine sets the reminder under the same id that was cleared at start.
            Assert.Contains("GarnoviaActivity.SetPendingNotificationBySeconds(currentActivity, 101001, 5, ", play.Log);
            // Coming back sets no reminder.
            int set = play.Log.Split("SetPendingNotificationBySeconds(currentActivity").Length;
            Engine.Pause(false);
            // The count of split pieces is unchanged after resuming, so no further reminder was
            // set.
            Assert.Equal(set, play.Log.Split("SetPendingNotificationBySeconds(currentActivity").Length);
        }
    }
}

// Serves the newest version number on this machine; the game's fixed address is pointed at it.
public sealed class VersionServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string prefix;

    public VersionServer(string version)
    {
        // Next excludes its upper bound, so the port falls between 20000 and 59999.
        int port = new System.Random().Next(20000, 60000);
        prefix = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(prefix);
        listener.Start();
        // Answers every request with the version text on a background task until the listener
        // stops.
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, which ends the serving task.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                byte[] body = System.Text.Encoding.UTF8.GetBytes(version);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
    }

    /// <summary>
    /// Run as Play's arrange step, so the redirect is in place before the scene is built and the
    /// game's version request reaches this server.
    /// </summary>
    public void Point()
    {
        WWW.redirects["https://updates.example/"] = prefix;
    }

    public void Dispose()
    {
        listener.Close();
    }
}
