/*
 * Drives the menu side of the game with the same Play session pattern. It covers world and plane
 * selection and purchase, the coin store, achievements, options, music, language, links to other
 * games, the back key and the quit dialog. Device.Press returns text beginning "not on screen"
 * when the control is not shown, and the tests use this to check which buttons are offered.
 * Purchases are checked by the coin balance left afterwards, and Reopen checks that choices are
 * saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TapToStart_RunsTheSavedWorldWithTheSavedPlane()
    {
        using (Play play = new Play(() => { }))
        {
            // The plane is owned, chosen and applied with SetPlane before the start press. The run
            // then uses the Jet in world 0 and counts one take-off.
            play.Data.AddPlane(2);
            play.Data.playerData.PlaneID = 2;
            play.Game.SetPlane();
            Play.Press("GameUIStart.Button_StartGame");
            Assert.True(Play.Showing("InGame"));
            Assert.False(Play.Showing("Start"));
            Assert.True(play.Game.IsInGameplay);
            Assert.Equal("Jet", play.Game.planeProperty.planeName);
            Assert.Equal(0, play.Game.worldProperty.worldID);
            Assert.Equal(1, play.Data.GetStatus("TakeOffs"));
        }
    }

    [Fact]
    public void WorldSelection_PagesSelectsAnOwnedWorldAndStartsFromItsCard()
    {
        using (Play play = new Play())
        {
            play.Data.AddWorld(5);
            Play.Press("GameUISideMenu.OnButtonWorldPressed");
            Assert.True(Play.Showing("World"));
            // Twelve world cards are built.
            Assert.Equal(12, Object.FindObjectsOfType<WorldSelectorElement>().Length);
            Transform scroll = Object.FindObjectsOfType<UIScrollView>()[0].transform;
            // One step right moves the scroll view to -260 after a second of movement, and one
            // step left moves it back to 0.
            Play.Press("GameUIWorldSelection.OnButtonCursorRight");
            Device.Wait(1f);
            Assert.Equal(-260f, scroll.localPosition.x);
            Play.Press("GameUIWorldSelection.OnButtonCursorLeft");
            Device.Wait(1f);
            Assert.Equal(0f, scroll.localPosition.x);

            // World 1 was never added, and its select button is not on screen, while owned world 5
            // can be selected and started.
            Assert.StartsWith("not on screen", Device.Press("WorldSelectorElement[1].OnButtonSelect"));
            Play.Press("WorldSelectorElement[5].OnButtonSelect");
            Assert.Equal(5, (int)play.Data.playerData.WorldID);
            Assert.Equal("PolarIce", play.Game.worldProperty.worldName);
            Play.Press("WorldSelectorElement[5].OnButtonStart");
            Device.Wait(0.5f);
            Assert.True(Play.Showing("InGame"));
            Assert.True(play.Game.IsInGameplay);
            // The selected world survives a reopen.
            using (Play again = play.Reopen()) Assert.Equal(5, (int)again.Data.playerData.WorldID);
        }
    }

    [Fact]
    public void BuyWorld_WithEnoughCoins_AndWithTooFewGoesToTheStore()
    {
        using (Play play = new Play())
        {
            play.Data.AddCoin(40);
            Play.Press("GameUISideMenu.OnButtonWorldPressed");
            Play.Press("WorldSelectorElement[1].OnButtonUnlock");
            Assert.Contains("Clear Pyramids to unlock it", Play.Screen());
            // Buying world 1 takes 40 down to 10, so its price is 30. It also marks Pyramids
            // cleared.
            Play.Press("GameUIBuyWorld.OnButtonBuyPressed");
            Assert.True(play.Data.ContainWorld(1));
            Assert.True(play.Data.GetAchievement("ClearedPyramids"));
            Assert.Equal(10, (int)play.Data.playerData.Coins);

            Play.Press("WorldSelectorElement[2].OnButtonUnlock");
            // With 10 coins world 2 stays locked, no coins are taken and the coin store opens.
            Play.Press("GameUIBuyWorld.OnButtonBuyPressed");
            Assert.False(play.Data.ContainWorld(2));
            Assert.Equal(10, (int)play.Data.playerData.Coins);
            Assert.True(Play.Showing("GetCoin"));
            using (Play again = play.Reopen()) Assert.True(again.Data.ContainWorld(1));
        }
    }

    [Fact]
    public void PlaneSelection_SelectsAnOwnedPlaneForTheNextRun()
    {
        using (Play play = new Play())
        {
            play.Data.AddPlane(3);
            Play.Press("GameUISideMenu.OnButtonPlanePressed");
            Assert.True(Play.Showing("Plane"));
            // Five plane cards are built. Plane 2 is not owned, so its select button is not on
            // screen.
            Assert.Equal(5, Object.FindObjectsOfType<PlaneSelectorElement>().Length);
            Assert.StartsWith("not on screen", Device.Press("PlaneSelectorElement[2].OnButtonSelectClick"));
            Play.Press("PlaneSelectorElement[3].OnButtonSelectClick");
            Assert.Equal(3, (int)play.Data.playerData.PlaneID);
            Play.Press("GameUIPlaneSelection.OnButtonClosePressed");
            Play.Press("GameUIStart.Button_StartGame");
            Assert.Equal("Seaplane", play.Game.planeProperty.planeName);
        }
    }

    [Fact]
    public void BuyPlane_WithEnoughCoins_AndWithTooFewGoesToTheStore()
    {
        using (Play play = new Play())
        {
            play.Data.AddCoin(120);
            Play.Press("GameUISideMenu.OnButtonPlanePressed");
            Play.Press("PlaneSelectorElement[2].OnButtonUnlockClick");
            Assert.Contains("GameUIBuyPlane: ", Play.Screen());
            // Buying plane 2 takes 120 down to 20, a price of 100. With 20 left, plane 3 cannot be
            // bought and the coin store opens.
            Play.Press("GameUIBuyPlane.OnButtonBuyPressed");
            Assert.True(play.Data.ContainPlane(2));
            Assert.Equal(20, (int)play.Data.playerData.Coins);

            Play.Press("PlaneSelectorElement[3].OnButtonUnlockClick");
            Play.Press("GameUIBuyPlane.OnButtonBuyPressed");
            Assert.False(play.Data.ContainPlane(3));
            Assert.True(Play.Showing("GetCoin"));
        }
    }

    [Fact]
    public void Planes_UnlockWhenTheStarsReachTheirThreshold()
    {
        using (Play play = new Play())
        {
            // The start press makes 25 take-offs. That brings the stars to 3, unlocks plane 1 but
            // not plane 2, and fires two achievement triggers then one plane-unlock trigger.
            play.Data.SetStatus("TakeOffs", 24);
            Play.Press("GameUIStart.Button_StartGame");
            Assert.Equal(3, (int)play.Data.playerData.Stars);
            Assert.True(play.Data.ContainPlane(1));
            Assert.False(play.Data.ContainPlane(2));
            GameUIAchievementPopup popup = Object.FindObjectsOfType<GameUIAchievementPopup>()[0];
            Assert.Equal(new[] { "AchievementEnable", "AchievementEnable", "UnlockPlaneEnable" }, popup.GetComponent<Animator>().triggers);
            Assert.Contains("New plane unlocked! | PLANE_2 | 3", Play.Screen());
        }
    }

    [Fact]
    public void Store_GivesAFreeCoinForAVideo_AndCoinPacksAnswerAsBillingDoes()
    {
        using (VersionServer server = new VersionServer("13"))
        using (Play play = new Play(server.Point))
        {
            // Waits until the version check reports latest and the network is available before the
            // store is opened.
            Play.Until(() => VersionControl.isLatest && NetworkAbility.isNetworkAvailable);
            Play.Press("GameUISideMenu.OnButtonMoneyPressed");
            Play.Press("GameUIGetCoins.OnButtonGetFreeCoinPressed");
            // The free coin is credited within 1.5 s, and its button is then no longer on screen.
            Device.Wait(1.5f);
            Assert.Equal(1, (int)play.Data.playerData.Coins);
            Assert.False(GameUIManager.IsAnimating);
            Assert.StartsWith("not on screen", Device.Press("GameUIGetCoins.OnButtonGetFreeCoinPressed"));

            Play.Press("GameUIGetCoins.OnButtonGet25CoinPressed");
            // While answersPaid is unset the pack purchase is refused and the balance stays at 1.
            Assert.Contains("GameUIAlert: The purchase did not go through.", Play.Screen());
            Assert.Equal(1, (int)play.Data.playerData.Coins);
            Play.Press("GameUIAlert.OnButtonPressed");

            GoogleIAB.answersPaid = true;
            Play.Press("GameUIGetCoins.OnButtonGet25CoinPressed");
            Assert.Contains("GameUIAlert: Thank you for your purchase!", Play.Screen());
            // Once billing answers paid, 1 + 25 gives 26.
            Assert.Equal(26, (int)play.Data.playerData.Coins);
            Play.Press("GameUIAlert.OnButtonPressed");
            Play.Press("GameUIGetCoins.OnButtonGetRemoveAdsPressed");
            Assert.True(play.Data.GetAchievement("RemoveAds"));
            Play.Press("GameUIAlert.OnButtonPressed");
            Play.Press("GameUIGetCoins.OnButtonNoBuyRemoveAdsPressed");
            // Asking for RemoveAds again after owning it brings the "already own" alert.
            Assert.Contains("GameUIAlert: You already own this.", Play.Screen());
            Play.Press("GameUIAlert.OnButtonPressed");
            Play.Press("GameUIGetCoins.OnButtonAllWorldPressed");
            // The all-worlds pack makes every listed world owned and records a business event.
            Assert.All(play.Data.worldData.worldProperty, w => Assert.True(play.Data.ContainWorld(w.worldID)));
            Assert.Contains("business IAP:AllWorlds USD 499", GarnoviaGameAnalytics.events);
        }
    }

    [Fact]
    public void Store_ExplainsOffersThatCannotBeHad()
    {
        using (Play play = new Play())
        {
            Play.Until(() => NetworkAbility.isNetworkAvailable);
            Play.Press("GameUISideMenu.OnButtonMoneyPressed");
            // Without the version server the coin pack button is not shown, and the explanation
            // button is offered instead.
            Assert.StartsWith("not on screen", Device.Press("GameUIGetCoins.OnButtonGet25CoinPressed"));
            Play.Press("GameUIGetCoins.OnButtonNoBuyCoinsPressed");
            Assert.Contains("GameUIAlert: The store is not available right now.", Play.Screen());
            Device.Back();
            // The back key closes only the alert and leaves the store showing.
            Device.Wait(0.5f);
            Assert.False(Play.Showing("Alert"));
            Assert.True(Play.Showing("GetCoin"));
        }
    }

    [Fact]
    public void AchievementsScreen_ListsTheCatalogueWithProgressAndStars()
    {
        using (Play play = new Play())
        {
            play.Data.SetStatus("TakeOffs", 7);
            play.Data.SetAchievement("TakeOffs1", true);
            Play.Press("GameUISideMenu.OnButtonAchievementPressed");
            Assert.True(Play.Showing("Achievements"));
            Assert.True(Play.Showing("Stars"));
            // There are 22 achievement sets and 66 tiers, three per set.
            Assert.Equal(22, Object.FindObjectsOfType<AchievementSet>().Length);
            AchievementElement[] tiers = Object.FindObjectsOfType<AchievementElement>();
            Assert.Equal(66, tiers.Length);
            string screen = Play.Screen();
            Assert.Contains("Take-offs | 7 take-offs", screen);
            Assert.Contains("Take off 5 times | Cleared", screen);
            // With 7 take-offs and tier 1 set, the 5-times tier shows as cleared and the 25-times
            // tier does not.
            Assert.DoesNotContain("Take off 25 times | Cleared", screen);
            Assert.Contains("Play time | Played 00:00:00", screen);
            // Reads the private stars sprite of the third tier found, by reflection.
            Assert.Equal("achievement3", ((UISprite)typeof(AchievementElement).GetField("stars", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tiers[2])).spriteName);
        }
    }

    [Fact]
    public void Options_TurnSoundEffectsOffAndKeepRecordingOff()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUISideMenu.OnButtonOptionPressed");
            Assert.True(Play.Showing("Option"));
            Play.Press("GameUIOption.OnButtonSFXPressed");
            Assert.False(GameOption.OptionSFX);
            // Turning sound effects off stores 0 under GameOptionSFX, and the setting survives a
            // reopen.
            Assert.Equal(0, PlayerPrefs.GetInt("GameOptionSFX"));
            // The recording option button is not on screen, and its option stays off.
            Assert.StartsWith("not on screen", Device.Press("GameUIOption.OnButtonEveryplayPressed"));
            Assert.False(GameOption.OptionEveryplay);
            using (Play again = play.Reopen()) Assert.False(GameOption.OptionSFX);
        }
    }

    [Fact]
    public void MusicSelection_PlaysTheChosenTrackOrNone()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUISideMenu.OnButtonOptionPressed");
            Play.Press("GameUIOption.OnButtonBGMPressed");
            Assert.True(Play.Showing("MusicSelect"));
            // A fade still running does not pause the track chosen after it began.
            SoundManager.PauseBGM(0.2f);
            // Choosing track 2 plays Gameplay2 and stores 2 as the chosen track ID.
            Play.Press("GameUIMusicSelect.OnButtonMusic2Pressed");
            Assert.Contains("music: Gameplay2\n", Play.Screen());
            Assert.Equal(2, PlayerPrefs.GetInt("GameOptionBGMID"));
            Play.Press("GameUIMusicSelect.OnButtonMusicRandomPressed");
            Assert.True(GameOption.OptionEnableRandomBGM);
            Play.Press("GameUIMusicSelect.OnButtonNoMusicPressed");
            // No music pauses the track and turns OptionBGM off. The options screen then labels it
            // "No music".
            Assert.Contains("(paused)", Play.Screen());
            Assert.False(GameOption.OptionBGM);
            Play.Press("GameUIMusicSelect.OnButtonClosePressed");
            Assert.Contains("Music | No music", Play.Screen());
        }
    }

    [Fact]
    public void LanguageSelection_RelocalisesTheLabelsAndIsRemembered()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUISideMenu.OnButtonOptionPressed");
            Play.Press("GameUIOption.OnButtonLocalizationPressed");
            Assert.True(Play.Showing("Localization"));
            UILabel title = Object.FindObjectsOfType<GameUIStart>()[0].GetComponentInChildren<UILabel>();
            // The title is cleared first, so the expected text proves that the language change
            // rewrote it.
            title.text = string.Empty;
            Play.Press("GameUILocalization.OnButtonLocalizationTH");
            Assert.Equal(LanguageCode.TH, GarnoviaLocalization.CurrentLanguage);
            Assert.Equal("Tap to start", title.text);
            // The chosen language survives a reopen.
            using (Play again = play.Reopen()) Assert.Equal(LanguageCode.TH, Language.CurrentLanguage());
        }
    }

    [Fact]
    public void MoreGames_OpensTheStoreLinks()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUIMoreGamesButton.OnButtonPressed");
            Assert.True(Play.Showing("MoreGames"));
            Play.Press("GameUIMoreGames.OnRetryRunPressed");
            Play.Press("GameUIMoreGames.OnRetroBirdPressed");
            Play.Press("GameUIMoreGames.OnRetroTapFlyPressed");
            // Each of the three buttons writes its store link to the output.
            Assert.Contains("id=com.example.retryrun", play.Output);
            Assert.Contains("id=com.example.retrobird", play.Output);
            Assert.Contains("id=com.example.retrotapandfly", play.Output);
            Play.Press("GameUIMoreGames.OnButtonClosePressed");
            Assert.False(Play.Showing("MoreGames"));
        }
    }

    [Fact]
    public void Back_ClosesMenusAndTheQuitDialogQuitsOnYes()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUISideMenu.OnButtonAchievementPressed");
            // The back key closes the achievements screen back to Start. On Start it opens the
            // quit dialog.
            Device.Back();
            Device.Wait(1f);
            Assert.False(Play.Showing("Achievements"));
            Assert.True(Play.Showing("Start"));
            Device.Back();
            Device.Wait(0.5f);
            Assert.Contains("GameUIConfilm: Quit the game? | Yes | No", Play.Screen());
            // The red button closes the dialog without quitting, and the green one quits.
            Play.Press("GameUIConfilm.OnRedButton");
            Assert.False(Play.Showing("Confilm"));
            Device.Back();
            Device.Wait(0.5f);
            Play.Press("GameUIConfilm.OnGreenButton");
            Assert.True(Application.hasQuit);
        }
    }

    [Fact]
    public void SecretPlane_IsGrantedAfterAHundredPressesWithMusicOffAndSoundOn()
    {
        using (Play play = new Play())
        {
            Play.Press("GameUISideMenu.OnButtonOptionPressed");
            Play.Press("GameUIOption.OnButtonBGMPressed");
            // Music is turned off while sound effects keep their default.
            Play.Press("GameUIMusicSelect.OnButtonNoMusicPressed");
            // A hundred presses are not enough; the plane is granted on the 101st.
            for (int i = 0; i < 100; i++) Device.Press("SecretData.DIDYOUKNOWVIVIVI");
            Assert.False(play.Data.ContainPlane(50));
            Device.Press("SecretData.DIDYOUKNOWVIVIVI");
            Assert.True(play.Data.ContainPlane(50));
            Device.Wait(0.1f);
            // The unlock popup labels plane 50 as PLANE_51.
            Assert.Contains("New plane unlocked! | PLANE_51", Play.Screen());
        }
    }
}
