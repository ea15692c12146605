/*
 * Runs the flight game end to end under xUnit. Each test opens a Play session in a using block, so
 * the session is disposed when the test ends. It drives the game with button presses, back-key
 * presses, timed waits and flight, then asserts on game state, saved data, the screen text, logs
 * and analytics events. Reopen opens a second session that must read the same saved values, which
 * is how persistence is checked. Assertions placed after a wait or a flight depend on the
 * durations chosen.
 */
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class FlightTests
{
    /// <summary>
    /// Reads a non-public instance field by reflection, for state that has no public member. If no
    /// field of that name exists, GetField returns null and the GetValue call throws
    /// NullReferenceException.
    /// </summary>
    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    // Starts a run in the given world.
    static Play StartIn(int world)
    {
        Play play = new Play();
        // The world is selected before the start press, so the run begins in that world rather
        // than in the saved one.
        play.Select(world);
        Play.Press("GameUIStart.Button_StartGame");
        return play;
    }

    [Fact]
    public void Fly_TakesOffFromTheRunwayClimbsAndFalls()
    {
        using (Play play = new Play())
        {
            Device.Press("GameUIStart.Button_StartGame");
            Transform plane = play.Game.player.transform;
            // After two seconds with no input the plane is still parked: the run is not over, the
            // plane is at runway height and the distance is still 0.
            Device.Wait(2f);
            Assert.False(play.Game.IsGameOver);
            Assert.Equal(Content.PlayerStart.y, plane.position.y, 2);
            Assert.Equal(0, play.Game.InProgressDistance);
            // Holding for one second rolls the plane along the runway: height and roll stay at
            // their start values to two decimals while the distance grows to 2 to 4 m.
            Device.Hold(1f);
            Assert.Equal(Content.PlayerStart.y, plane.position.y, 2);
            Assert.Equal(0f, plane.eulerAngles.z, 2);
            Assert.InRange(play.Game.InProgressDistance, 2, 4);
            // A further 0.8 s hold lifts the plane more than 0.3 above the start height, and its x
            // stays at the start x.
            Device.Hold(0.8f);
            Assert.True(plane.position.y > Content.PlayerStart.y + 0.3f);
            Assert.Equal(Content.PlayerStart.x, plane.position.x, 2);
            string screen = Play.Screen();
            Assert.Contains("GameUIInGame: " + play.Game.InProgressDistance + " m", screen);
            // On the first attempt the hint names the 60 m target and the two worlds it unlocks.
            Assert.Contains("InGameText: Attempt 1 | Fly 60 m to unlock Underworld, Green Forest", screen);
            // With input released, frames are stepped one at a time and the peak height is tracked
            // until the plane drops 0.3 below it. The 150-frame cap ends the loop if it never
            // falls, and the assert after the loop then fails.
            float top = plane.position.y;
            for (int i = 0; i < 150 && plane.position.y > top - 0.3f; i++)
            {
                Engine.Frame(Device.FrameTime);
                top = Mathf.Max(top, plane.position.y);
            }
            Assert.True(plane.position.y < top - 0.3f);
            Assert.True(play.Game.smoke.particle.isPlaying);
        }
    }

    [Fact]
    public void Coins_AreCollectedShownAndSaved()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            // Flies frame by frame until the first coin is counted, for at most 600 frames;
            // exactly one coin is expected at that point.
            for (int i = 0; i < 600 && play.Data.playerData.Coins == 0; i++) play.Fly(Device.FrameTime);
            int coins = play.Data.playerData.Coins;
            Assert.Equal(1, coins);
            Assert.Contains("CoinEffect: +1", Play.Screen());
            // The +1 effect must be gone within 1.1 s. Reopening then reads the same count, which
            // shows the coin was saved.
            Device.Wait(1.1f);
            Assert.Empty(Object.FindObjectsOfType<CoinEffect>());
            using (Play again = play.Reopen()) Assert.Equal(coins, (int)again.Data.playerData.Coins);
        }
    }

    [Fact]
    public void Crash_IntoTheGroundOrOffTheScreen_OffersToContinue()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            play.Crash();
            Assert.True(play.Game.player.isDead);
            // The offer shows a single-digit value and a price of 3.
            Assert.Matches(@"GameUIContinue: Continue\? \| Fly on \| \d \| 3\n", Play.Screen());
            // The crash has already raised this world's attempt counter to 2.
            Assert.Equal(2, play.Data.GetStatus("AttempPyramids"));

            Play.Press("GameUIContinue.OnButtonClosePressed");
            Play.Press("GameUIResult.OnButtonRetryPressed");
            // After closing the offer and retrying, the plane is moved to height 6. Within a
            // second this brings the continue offer again, so leaving the screen counts as a
            // crash.
            play.Game.player.transform.position = new Vector3(0, 6, 0);
            Device.Wait(1f);
            Assert.True(Play.Showing("Continue"));
        }
    }

    [Fact]
    public void Obstacles_MoveRotateBlinkAndFire()
    {
        using (Play play = new Play())
        {
            play.Select(1);
            Transform mover = Object.FindObjectsOfType<ObstracleMove>()[0].transform;
            float y = mover.localPosition.y;
            Device.Wait(0.5f);
            // The mover rises 0.5 in 0.5 s, which is about 1 unit per second, checked to one
            // decimal.
            Assert.Equal(y + 0.5f, mover.localPosition.y, 1);

            play.Select(2);
            Transform bar = Object.FindObjectsOfType<ObstracleRotator>()[0].transform;
            float angle = bar.localEulerAngles.z;
            Device.Wait(1f);
            // The bar turns 90° in one second. The % 360 keeps the expected value in the 0 to 360
            // range that localEulerAngles returns: for example, 300 + 90 = 390 becomes 30.
            Assert.Equal((angle + 90f) % 360f, bar.localEulerAngles.z, 0);

            play.Select(7);
            Collider2D laser = Object.FindObjectsOfType<ObstracleLaser>()[0].GetComponent<Collider2D>();
            // The laser's collider is on at 0.5 s and off by 1.5 s.
            Device.Wait(0.5f);
            Assert.True(laser.enabled);
            Device.Wait(1f);
            Assert.False(laser.enabled);

            play.Select(3);
            GameObject stalactite = Object.FindObjectsOfType<ObstracleBlink>()[0].gameobj[0];
            bool shown = stalactite.activeSelf;
            // The stalactite's visibility flips within 1.1 s.
            Device.Wait(1.1f);
            Assert.NotEqual(shown, stalactite.activeSelf);

            // A blinking line is lit for half of each period and dimmed, harmless, for the other.
            play.Select(4);
            // Array.Find returns null when no blink has isActiveLine set, and GetComponent then
            // throws.
            Collider2D line = System.Array.Find(Object.FindObjectsOfType<ObstracleBlink>(), b => b.isActiveLine).GetComponent<Collider2D>();
            // The collider is off at 0.75 s and on again by 1.25 s.
            Device.Wait(0.75f);
            Assert.False(line.enabled);
            Device.Wait(0.5f);
            Assert.True(line.enabled);
        }
    }

    [Fact]
    public void Obstacles_PortalsWindZonesTagsAndTriggersAct()
    {
        using (Play play = StartIn(3))
        {
            int before = 0;
            bool jumped = false;
            // A rise of more than 3 m in distance within a single frame counts as the portal jump.
            // The loop stops on that jump, on game over or after 900 frames.
            for (int i = 0; i < 900 && !jumped && !play.Game.IsGameOver; i++)
            {
                play.Fly(Device.FrameTime);
                jumped = play.Game.InProgressDistance - before > 3;
                before = play.Game.InProgressDistance;
            }
            Assert.True(jumped);
        }
        using (Play play = StartIn(6))
        {
            play.Fly(12f);
            // Twelve seconds in world 6 must record exactly one EscapeSawblade tag.
            Assert.Equal(1, play.Game.gameplayTag["EscapeSawblade"]);
        }
        using (Play play = StartIn(11))
        {
            play.Fly(12f);
            Assert.Equal(1, play.Game.gameplayTag["EscapeWindZone"]);
            // The wind zone's private player field must point at the game's own plane.
            Assert.Same(play.Game.player, Field<PlaneControl>(Object.FindObjectsOfType<ObstracleWindZone>()[0], "player"));
        }
        using (Play play = StartIn(8))
        {
            // The trigger's target gate starts with its collider enabled, and flying past the
            // trigger disables it.
            Collider2D gate = Object.FindObjectsOfType<ObstracleTrigger>()[0].target.GetComponent<Collider2D>();
            Assert.True(gate.enabled);
            play.Fly(12f);
            Assert.False(gate.enabled);
        }
    }

    [Fact]
    public void FinishLine_ClearsTheWorldUnlocksTheNextAndShowsTheFinishScreen()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            // Flying 60 reaches the finish line. The world is marked cleared, time slows to 0.3,
            // worlds 1 and 8 are unlocked and particles are spawned.
            play.Fly(60f);
            Assert.True(play.Data.GetAchievement("ClearedPyramids"));
            Assert.Equal(0.3f, Time.timeScale);
            Assert.True(play.Data.ContainWorld(1));
            Assert.True(play.Data.ContainWorld(8));
            Assert.NotEmpty(Object.FindObjectsOfType<ParticleSystem>());
            // After 5.5 s normal time is restored, and the popup has received UnlockWorldEnable
            // twice, once for each unlocked world.
            Device.Wait(5.5f);
            Assert.Equal(1f, Time.timeScale);
            Animator popup = Object.FindObjectsOfType<GameUIAchievementPopup>()[0].GetComponent<Animator>();
            Assert.Equal(2, popup.triggers.FindAll(t => t == "UnlockWorldEnable").Count);
            Assert.Contains("GameUIFinish: Congratulations! | World cleared! Unlocked: Underworld , Green Forest", Play.Screen());
            // The unlock survives a reopen, and starting the cleared world again runs it in
            // Endless mode.
            using (Play again = play.Reopen())
            {
                Assert.True(again.Data.ContainWorld(8));
                Play.Press("GameUIStart.Button_StartGame");
                Assert.Equal(NewGameManager.GameMode.Endless, again.Game.gameMode);
            }
        }
    }

    [Fact]
    public void Pause_ByButtonBackOrLeavingTheApp_ResumesRestartsAndExits()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            play.Fly(2f);
            Play.Press("GameUIInGame.OnButtonPausePressed");
            Assert.True(Play.Showing("Pause"));
            // Pausing sets the time scale to 0, and resuming sets it back to 1.
            Assert.Equal(0f, Time.timeScale);
            Play.Press("GameUIPause.OnButtonResumePressed");
            Assert.True(Play.Showing("InGame"));
            Assert.Equal(1f, Time.timeScale);

            // The back key pauses a run, and a second back key resumes it.
            Device.Back();
            Device.Wait(0.5f);
            Assert.True(Play.Showing("Pause"));
            Device.Back();
            Device.Wait(0.5f);
            Assert.False(play.Game.IsPaused);
            // Pausing the engine, as when the app loses focus, also brings up the pause screen.
            Engine.Pause(true);
            Device.Wait(0.5f);
            Assert.True(Play.Showing("Pause"));

            // Restart begins a new run at distance 0, still in gameplay.
            Play.Press("GameUIPause.OnButtonRestartPressed");
            Device.Wait(0.5f);
            Assert.True(Play.Showing("InGame"));
            Assert.Equal(0, play.Game.InProgressDistance);
            Assert.True(play.Game.IsInGameplay);

            Device.Back();
            Device.Wait(0.5f);
            Assert.True(Play.Showing("Pause"));
            Play.Press("GameUIPause.OnButtonMenuPressed");
            Device.Wait(0.5f);
            Assert.True(Play.Showing("Start"));
            Assert.False(play.Game.IsInGameplay);
        }
    }

    [Fact]
    public void Continue_PaysTheDeathsPriceToRevive_OrGetsCoinsAndComesBack()
    {
        using (Play play = new Play())
        {
            // With 4 coins, continuing at the price of 3 leaves 1 coin. The plane is revived and
            // flagged deadInvisible.
            play.Data.AddCoin(4);
            Play.Press("GameUIStart.Button_StartGame");
            play.Crash();
            Play.Press("GameUIContinue.OnButtonContinuePressed");
            Assert.False(play.Game.IsGameOver);
            Assert.True(Play.Showing("InGame"));
            Assert.Equal(1, (int)play.Data.playerData.Coins);
            Assert.True(play.Game.player.deadInvisible);

            Device.Wait(3f);
            play.Crash();
            // The second crash in the same run shows a price of 6. With only 1 coin, Continue
            // opens the coin store instead of reviving.
            Assert.Matches(@"GameUIContinue: Continue\? \| Fly on \| \d \| 6\n", Play.Screen());
            Play.Press("GameUIContinue.OnButtonContinuePressed");
            Assert.True(Play.Showing("GetCoin"));
            Play.Press("GameUIGetCoins.OnButtonClosePressed");
            // Closing the store returns to the offer, and after 3.5 s the offer lapses to the
            // result screen.
            Assert.True(Play.Showing("Continue"));
            Device.Wait(3.5f);
            Assert.True(Play.Showing("Result"));

            // Giving up with the back key, on the offer and back from the store, stops its
            // countdown: the next run waits on the runway past it, and its back key pauses.
            foreach (bool fromStore in new[] { false, true })
            {
                Play.Press("GameUIResult.OnButtonRetryPressed");
                play.Crash();
                if (fromStore)
                {
                    Play.Press("GameUIContinue.OnButtonContinuePressed");
                    Play.Press("GameUIGetCoins.OnButtonClosePressed");
                }
                Device.Back();
                Device.Wait(0.5f);
                Play.Press("GameUIResult.OnButtonRetryPressed");
                Device.Wait(5f);
                Device.Back();
                Device.Wait(0.5f);
                Assert.True(Play.Showing("Pause"));
                Play.Press("GameUIPause.OnButtonResumePressed");
                // Crashing and closing the offer leaves the result screen showing, so the next
                // pass starts from the same point as the first.
                play.Crash();
                Play.Press("GameUIContinue.OnButtonClosePressed");
            }
        }
    }

    [Fact]
    public void Result_ShowsTheDistancesAndRetriesOrGoesToTheMenu()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            play.Fly(5f);
            play.Crash();
            // On the first run the best distance equals this run's distance.
            int distance = play.Game.LastDistance;
            Play.Press("GameUIContinue.OnButtonClosePressed");
            Assert.Contains("GameUIResult: Result | Distance: " + distance + " m | Best: " + distance + " m", Play.Screen());
            Play.Press("GameUIResult.OnButtonRetryPressed");
            Assert.True(Play.Showing("InGame"));
            Assert.True(play.Game.IsInGameplay);
            // The retry shows the best line at that distance and counts attempt 2.
            Assert.Contains("PositionLine: Best: " + distance + " m", Play.Screen());
            Assert.Contains("InGameText: Attempt 2", Play.Screen());

            play.Crash();
            Play.Press("GameUIContinue.OnButtonClosePressed");
            Play.Press("GameUIResult.OnButtonMenuPressed");
            Device.Wait(0.5f);
            Assert.True(Play.Showing("Start"));
        }
    }

    [Fact]
    public void FinishScreen_GoesOnToTheNextWorldOrTheMenu()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            play.Fly(60f);
            Device.Wait(5.5f);
            // After the finish screen, restart moves on to world 1 and starts a run there.
            Device.Press("GameUIFinish.OnButtonRestartPressed");
            Device.Wait(0.3f);
            Assert.Equal(1, play.Game.worldProperty.worldID);
            Assert.True(play.Game.IsInGameplay);
            Assert.True(Play.Showing("InGame"));

            // Flying 80 finishes world 1. The menu button then returns to Start, and world 2 is
            // unlocked.
            play.Fly(80f);
            Device.Wait(5.5f);
            Play.Press("GameUIFinish.OnButtonMenuPressed");
            Device.Wait(0.5f);
            Assert.True(Play.Showing("Start"));
            Assert.True(play.Data.ContainWorld(2));
        }
    }

    [Fact]
    public void Interstitials_ShowBetweenRuns_UnlessRemoveAdsIsOwned()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            play.Crash();
            Play.Press("GameUIContinue.OnButtonClosePressed");
            Play.Press("GameUIResult.OnButtonRetryPressed");
            // The retry between runs writes an interstitial request to the log.
            Assert.Contains("JalnovexChartboost|ShowAds|ShowInterstitial", play.Log);

            // RemoveAds is saved before the reopen. The crash, close and menu sequence in the new
            // session must then log no interstitial.
            play.Data.SetAchievement("RemoveAds", true);
            play.Data.Save();
            using (Play again = play.Reopen())
            {
                Play.Press("GameUIStart.Button_StartGame");
                again.Crash();
                Play.Press("GameUIContinue.OnButtonClosePressed");
                Play.Press("GameUIResult.OnButtonMenuPressed");
                Assert.True(Play.Showing("Start"));
                Assert.DoesNotContain("ShowInterstitial", again.Log);
            }
        }
    }

    [Fact]
    public void FacebookShare_PostsTheResultAndShowsTheSuccessDialog()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIStart.Button_StartGame");
            play.Crash();
            Play.Press("GameUIContinue.OnButtonClosePressed");
            // The result screen's back handler is kept so it can be compared after the share.
            System.Action resultBack = AndroidManager.Instance.actionEscapeButton;
            Play.Press("GameUIResult.OnButtonFacebookPressed");
            Device.Wait(1f);
            Assert.Contains("GameUIAlert: Shared on Facebook!", Play.Screen());
            Assert.Contains("/me/feed", play.Log);
            Assert.Contains("New best: ", play.Log);
            // Sharing records a best-score share event with value 1.
            Assert.Contains("design Player:FacebookShare:BestScore 1", GarnoviaGameAnalytics.events);
            Play.Press("GameUIAlert.OnButtonPressed");
            // Closing the alert restores the result screen's back handler, so the next back key
            // goes to Start.
            Assert.Same(resultBack, AndroidManager.Instance.actionEscapeButton);
            Device.Back();
            Device.Wait(0.5f);
            Assert.True(Play.Showing("Start"));
        }
    }

    [Fact]
    public void Runs_UpdateAchievementTiersStarsAndPopups()
    {
        using (Play play = new Play())
        {
            // Nine prior crashes plus this one reach 10. That completes tier Crashed1, gives the
            // player 1 star, fires the popup trigger and records the event.
            play.Data.SetStatus("Crashed", 9);
            Play.Press("GameUIStart.Button_StartGame");
            play.Fly(3f);
            play.Crash();
            Play.Press("GameUIContinue.OnButtonClosePressed");
            Assert.Equal(10, play.Data.GetStatus("Crashed"));
            Assert.True(play.Data.GetAchievement("Crashed1"));
            Assert.Equal(1, (int)play.Data.playerData.Stars);
            Assert.True(play.Data.GetStatus("TotalFlown") > 0);
            Assert.Contains("AchievementEnable", Object.FindObjectsOfType<GameUIAchievementPopup>()[0].GetComponent<Animator>().triggers);
            Assert.Contains("design Player:Achievements:Crashed:1star 1", GarnoviaGameAnalytics.events);
        }
    }

    [Fact]
    public void Analytics_RecordsMenuRunAndPlayerEvents()
    {
        using (Play play = new Play())
        {
            // The coin total is reported when the session opens, the world screen when it is
            // opened, and the plane when a run starts.
            Assert.Contains("design Player:Coins 0", GarnoviaGameAnalytics.events);
            Play.Press("GameUISideMenu.OnButtonWorldPressed");
            Assert.Contains("design GUI:WorldSelection:Opened 1", GarnoviaGameAnalytics.events);
            Play.Press("GameUIWorldSelection.OnButtonClosePressed");
            Play.Press("GameUIStart.Button_StartGame");
            Assert.Contains("design Player:PlaneUse:Biplane 1", GarnoviaGameAnalytics.events);
            play.Crash();
            Play.Press("GameUIContinue.OnButtonClosePressed");
            // The distance value depends on the run, so only the event's prefix is matched.
            Assert.Contains(GarnoviaGameAnalytics.events, e => e.StartsWith("design Player:WorldPlayed:Pyramids:Distance "));
        }
    }

    [Fact]
    public void AntiCheat_EncryptsTheSaveStartsTheDetectorsAndFlagsForeignSaves()
    {
        using (Play play = new Play())
        {
            play.Data.AddCoin(123);
            play.Data.Save();
            // The saved prefs file must contain neither the field name nor the coin value in plain
            // text.
            string file = File.ReadAllText(play.Prefs);
            Assert.DoesNotContain("Coins", file);
            Assert.DoesNotContain("123", file);
            // SpeedHackDetector.Instance is asserted true, so the speed detector must already be
            // running.
            Assert.True(SpeedHackDetector.Instance);

            // With a different ObscuredPrefs crypto key the saved player data no longer reads
            // back, and the anti-cheat component sets its private foreignSavesDetected flag.
            ObscuredPrefs.SetNewCryptoKey("another device");
            Assert.Equal(string.Empty, ObscuredPrefs.GetString("PlayerData"));
            Assert.True(Field<bool>(Object.FindObjectsOfType<GarnoviaAntiCheat>()[0], "foreignSavesDetected"));
        }
    }

    [Fact]
    public void Screen_StaysInLandscape()
    {
        using (Play play = new Play())
        {
            // A forced portrait orientation is undone within 0.1 s. Turning the device to
            // landscape right is followed.
            UnityEngine.Screen.orientation = ScreenOrientation.Portrait;
            Device.Wait(0.1f);
            Assert.Equal(ScreenOrientation.LandscapeLeft, UnityEngine.Screen.orientation);
            Input.deviceOrientation = DeviceOrientation.LandscapeRight;
            Device.Wait(0.1f);
            Assert.Equal(ScreenOrientation.LandscapeRight, UnityEngine.Screen.orientation);
        }
    }
}
