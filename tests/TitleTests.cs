/*
 * Launches the game and plays the title screen through the World host, and also holds the Title
 * helpers that the shop tests share. Overlays are checked by their local x, which is 0 when shown
 * and TitleScene.OFF when away, and fades by CanvasRenderer alpha. Services are checked through
 * lines the host prints, such as "[sound]", "[url]", "[billing]" and "[rate]". A test takes
 * Output's length as a mark and reads World.Since(mark) so that only what a step prints is
 * counted. Title.LoseRound plays a whole missed round and comes back to a freshly loaded title,
 * and Title.Clicks reads the uiInteraction events recorded by PublishingService.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Program start and the title screen, played through the host: the preload scene bringing up
/// the title, the menu buttons, the overlays and the back key.
/// </summary>
public class TitleTests : System.IDisposable
{
    // A script exception is logged and the frame goes on, as in Unity; none may happen.
    public void Dispose() => Assert.DoesNotContain("Exception:", World.Output);

    /// <summary>
    /// A first launch seeds sfx and vibe to 1 and unlocks only ball 0. All three score labels read
    /// 0.
    /// </summary>
    [Fact]
    public void LaunchSeedsPrefsLaysOutTheTitleAndKeepsItsPersistentObjects()
    {
        World.Start();

        Assert.Equal("title", Manager.instance.currentScene);
        Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
        Assert.Equal(1, PlayerPrefs.GetInt("vibe"));
        Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("ballsUnlocked").Take(2));
        Assert.True(World.Get<Button>("playBu").interactable);
        Assert.Equal(new[] { "0", "0", "0" }, new[] { World.Text("bestScoreText"), World.Text("starsText"), World.Text("lastText") });
        // A 117 inset is enlarged by 1.4: the top row drops 163.8, the bottom row rises as much.
        Assert.Equal(1180 - 163.8f, World.Find("settingsBu").transform.localPosition.y, 2);
        // The bottom row is raised by the same 163.8 that the top row drops.
        Assert.Equal(163.8f, World.Find("lower").transform.localPosition.y, 2);
        // The shop note stays hidden because no ball is flagged as new at launch.
        Assert.Equal(0f, Title.Alpha("nattyImage"));
        Assert.Equal(0f, Title.Alpha("shopNoteText"));

        // The glint sweeps the levels button and starts again after each pause.
        World.Act("wait 1");
        // One second in, the glint sits at its start of -550 and the 3D ball is moving up. Another
        // second later the glint has swept past -500.
        Assert.Equal(-550f, World.Find("levelsGlint").transform.localPosition.x, 2);
        Assert.True(World.Get<Rigidbody>("ball_3d").velocity.y > 0);
        World.Act("wait 1");
        Assert.True(World.Find("levelsGlint").transform.localPosition.x > -500);
        Assert.Equal(0f, Title.Alpha("sceneChangerOverlay_preload"));
        // The 3D ball gets its first kick up a second after the title starts.
        Assert.Contains("thrustUp", World.Output);

        // What the preload scene keeps outlives the title.
        World.Act("click playBu", "wait 0.6");
        // World.Find asserts each object exists after the title scene has been left for gameplay.
        foreach (string name in new[] { "Manager", "AudioManager", "Main Camera", "AnalyticsController", "testing" })
        {
            World.Find(name);
        }
    }

    [Fact]
    public void PlayFadesTheMenuStartsAnEndlessRoundAndRemovesTheTitle()
    {
        World.Start();
        float logoY = World.Find("logo").transform.localPosition.y;

        // Balls slow the game to 0.85: the 0.4 s slide ends before the title goes at 0.5 s.
        World.Act("click playBu", "wait 0.5");

        // The gameplay load is printed, and the round is started in play mode 0. The logo has slid
        // up 1000, the particles are stopped and the menu buttons are off.
        Assert.Contains("[scene] load gameplay", World.Output);
        Assert.Equal(0, Manager.instance.playMode);
        Assert.Equal(logoY + 1000, World.Find("logo").transform.localPosition.y, 1);
        Assert.True(World.Get<UIParticleSystem>("levelParticles0").IsStopped);
        Assert.False(World.Get<Button>("settingsBu").interactable);
        // 0.1 s more passes the point where the title unloads.
        World.Act("wait 0.1");
        Assert.Contains("[scene] unload title", World.Output);
        // Engine.Find is used here because World.Find would fail the test on the missing object
        // instead of returning null.
        Assert.Null(Engine.Find("Canvas_title"));
    }

    [Fact]
    public void SettingsSwitchesSaveSoundAndVibrationOffAndCloseBack()
    {
        World.Start();
        World.Act("click settingsBu", "wait 0.6");
        Assert.Equal(0f, Title.X("settingsOverlay"), 2);
        Assert.Equal("settings", Manager.instance.currentScene);
        float faceX = Title.X("sfxToggleFace");

        int mark = World.Output.Length;
        // The slide sound still plays on the click that turns sfx off. The toggle face moves 100
        // to the right.
        World.Act("click sfxToggle", "wait 0.2");
        Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
        Assert.Contains("[sound] slide", World.Since(mark));
        Assert.Equal(faceX + 100, Title.X("sfxToggleFace"), 2);

        mark = World.Output.Length;
        World.Act("click vibeToggle", "click settingsCloseBu", "wait 0.6");
        Assert.Equal(0, PlayerPrefs.GetInt("vibe"));
        Assert.False(iOSHapticFeedback.Instance.IsEnabled);
        // With sfx now 0, neither the vibration toggle nor closing settings prints any sound line.
        Assert.DoesNotContain("[sound]", World.Since(mark));
        Assert.Equal(TitleScene.OFF, Title.X("settingsOverlay"), 2);
        Assert.Equal("title", Manager.instance.currentScene);
    }

    [Fact]
    public void PrivacyOverlayTakesSettingsPlaceAndOpensTheLegalPages()
    {
        World.Start();
        // The 0.7 s wait covers settings sliding out and the privacy overlay sliding in.
        World.Act("click settingsBu", "wait 0.6", "click privacyBu", "wait 0.7");
        Assert.Equal(TitleScene.OFF, Title.X("settingsOverlay"), 2);
        Assert.Equal(0f, Title.X("gdprOverlay"), 2);

        World.Act("click gdprToggle", "click termsBu", "click gdprPrivacyBu", "click forgetBu");
        Assert.Equal("NO", World.Text("gdprToggleText"));
        // Terms and privacy each print an https address, and these two addresses differ.
        Assert.Equal(2, Regex.Matches(World.Output, @"\[url\] https://\S+").Select(m => m.Value).Distinct().Count());
        // Each of the four clicks records one uiInteraction event, in click order.
        Assert.Equal(new[] { "Button_TurnOff", "TermsOfUseButton", "PrivacyPolicyButton", "ForgetMeButton" }, Title.Clicks().TakeLast(4));

        World.Act("click gdprCloseBu", "wait 0.7");
        Assert.Equal(TitleScene.OFF, Title.X("gdprOverlay"), 2);
        Assert.Equal(0f, Title.X("settingsOverlay"), 2);

        // The choice outlives the title scene, which a round reloads.
        float offX = Title.X("gdprToggleFace");
        // NoThanksTap ends the round and brings the title back. Reopening privacy shows that the
        // NO choice and the face position were kept.
        World.Act("click settingsCloseBu", "wait 0.6", "click playBu", "wait 1");
        World.Get<GameLogic>("GameLogic").NoThanksTap();
        World.Act("wait 1", "click settingsBu", "wait 0.6", "click privacyBu", "wait 0.7");
        Assert.Equal("NO", World.Text("gdprToggleText"));
        Assert.Equal(offX, Title.X("gdprToggleFace"), 2);
    }

    [Fact]
    public void NoAdsShowsTheNoInternetPopupOfflineAndBuysOnline()
    {
        World.Start();
        // While offline, the no-ads button opens the no-internet popup and sets the scene to
        // no_internet_title. OK closes it back to the title.
        World.Act("offline", "click noAdsBu", "wait 0.6");
        Assert.Equal(0f, Title.X("noInternetOverlay"), 2);
        Assert.Equal("no_internet_title", Manager.instance.currentScene);
        World.Act("click noInternetOkBu", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("noInternetOverlay"), 2);
        Assert.Equal("title", Manager.instance.currentScene);

        World.Act("online", "click noAdsBu");
        // Online, the store reports a failed purchase and the button stays.
        Assert.Contains("IAP:title:noAdsFailed", World.Output);
        Assert.True(World.Find("noAdsBu").activeSelf);

        // Confirming the product the button asked for hides the button.
        PublishingService.Instance.ConfirmPurchaseForTest(Title.NoAdsProduct(), false);
        Assert.False(World.Find("noAdsBu").activeSelf);
    }

    [Fact]
    public void RestoreAsksTheStoreOnlineAndOfflineSwapsSettingsForTheNoInternetPopupAndBack()
    {
        World.Start();
        // The store finds nothing to restore until it reports the no-ads item (asked for unpaid) restored.
        World.Act("online", "click noAdsBu", "click settingsBu", "wait 0.6", "click restoreBu");
        Assert.Contains("[billing] restore", World.Output);
        Assert.True(World.Find("noAdsBu").activeSelf);
        PublishingService.Instance.ConfirmPurchaseForTest(Title.NoAdsProduct(), true);
        Assert.False(World.Find("noAdsBu").activeSelf);

        // An offline restore swaps settings for the no-internet popup within 0.9 s. OK swaps them
        // back and the scene returns to settings.
        World.Act("offline", "click restoreBu", "wait 0.9");
        Assert.Equal(TitleScene.OFF, Title.X("settingsOverlay"), 2);
        Assert.Equal(0f, Title.X("noInternetOverlay"), 2);
        Assert.Equal("no_internet_settings", Manager.instance.currentScene);

        World.Act("click noInternetOkBu", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("noInternetOverlay"), 2);
        Assert.Equal(0f, Title.X("settingsOverlay"), 2);
        Assert.Equal("settings", Manager.instance.currentScene);
    }

    [Fact]
    public void LeaderboardMoreAppsAndShareGoToThePublisher()
    {
        World.Start();
        World.Act("click leaderBu", "click moreBu", "click shareBu");

        // Each button prints to its service: leaderboard, more apps and a share message with a
        // store address. The clicks are recorded in that order.
        Assert.Contains("[leaderboard] leaderboard", World.Output);
        Assert.Contains("[appshelf] more apps", World.Output);
        Assert.Matches(@"\[share\] .+ https://play\.google\.com/store/apps/details\?id=\S+", World.Output);
        Assert.Equal(new[] { "LeaderboardButton", "MoreAppsButton", "ShareButton" }, Title.Clicks().TakeLast(3));
    }

    [Fact]
    public void FifthGameBringsTheRatePopupWhoseYesOpensTheStoreRating()
    {
        World.Start();
        // One lost round raises the total from 4 to 5, which brings up the rate popup and saves
        // that it was shown.
        Manager.instance.gamesCountTotal = 4;
        Title.LoseRound();
        Assert.Equal(0f, Title.X("rateOverlay"), 2);
        Assert.Equal("rate", Manager.instance.currentScene);
        Assert.Equal(1, PlayerPrefs.GetInt("rate us has been shown"));

        // Yes prints the store rating dialog request and closes the popup back to the title.
        World.Act("click rateYesBu", "wait 0.6");
        Assert.Contains("[rate] store rating dialog", World.Output);
        Assert.Equal(TitleScene.OFF, Title.X("rateOverlay"), 2);
        Assert.Equal("title", Manager.instance.currentScene);
    }

    [Fact]
    public void BackKeyOnTheTitleOpensTheQuitPopupAndAgainClosesIt()
    {
        World.Start();
        // On the title, escape opens the quit popup and turns the play button off. A second escape
        // closes it and turns play back on.
        World.Act("key escape", "wait 0.6");
        Assert.Equal(0f, Title.X("quitOverlay"), 2);
        Assert.Equal("quit", Manager.instance.currentScene);
        Assert.False(World.Get<Button>("playBu").interactable);

        World.Act("key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("quitOverlay"), 2);
        Assert.True(World.Get<Button>("playBu").interactable);
    }

    [Fact]
    public void QuitPopupQuitsOnYesAndGoesBackOnNo()
    {
        World.Start();
        // No closes the popup without printing a quit line. Yes prints the quit.
        World.Act("key escape", "wait 0.6", "click quitNoBu", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("quitOverlay"), 2);
        Assert.Equal("title", Manager.instance.currentScene);
        Assert.DoesNotContain("[app] quit", World.Output);

        World.Act("key escape", "wait 0.6", "click quitYesBu");
        Assert.Contains("[app] quit", World.Output);
    }

    [Fact]
    public void LevelsOverlayOpensClosesAndComesBackOpenWithTheTitle()
    {
        World.Start();
        World.Act("click levelsBu", "wait 0.6");
        Assert.Equal(0f, Title.X("levelsOverlay"), 2);
        Assert.Equal("levels", Manager.instance.currentScene);
        World.Act("click levelsCloseBu", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("levelsOverlay"), 2);
        Assert.Equal("title", Manager.instance.currentScene);

        // A title that comes back with the levels overlay shows it at once.
        World.Get<CanvasScript>("Canvas_title").transitionToTitle(1);
        Assert.Equal(0f, Title.X("levelsOverlay"), 2);
        // Escape puts the overlay at OFF at once, while currentScene reads title only after the
        // 0.6 s wait.
        World.Act("wait 0.1", "key escape");
        Assert.Equal(TitleScene.OFF, Title.X("levelsOverlay"), 2);
        World.Act("wait 0.6");
        Assert.Equal("title", Manager.instance.currentScene);
    }

    [Fact]
    public void TheLevelsGlintStoppedBetweenSweepsStaysStill()
    {
        World.Start();
        ButtonEffects effects = World.Get<ButtonEffects>("levelsBuUnder");
        // Waits up to 30 × 0.1 s until the next sweep is pending as an Invoke, which means the
        // glint is in its pause.
        for (int i = 0; i < 30 && !effects.IsInvoking("AnimateGlint"); i++)
        {
            World.Act("wait 0.1");
        }
        Assert.True(effects.IsInvoking("AnimateGlint"));
        // Stopping during the pause cancels the pending sweep, so two seconds later the glint is
        // still at startX.
        effects.StopAnimateGlint();
        World.Act("wait 2");

        Assert.Equal(effects.startX, Title.X("levelsGlint"), 2);
    }

    [Fact]
    public void SevenLogoTapsTurnDebugModeOnAndNoFewer()
    {
        World.Start();
        // Six logo taps leave debug off. The seventh turns it on, and debugText fades up to 0.5
        // alpha within 0.3 s.
        for (int i = 0; i < 6; i++)
        {
            World.Act("click logoBu");
        }
        Assert.False(Manager.instance.debugOn);

        World.Act("click logoBu", "wait 0.3");
        Assert.True(Manager.instance.debugOn);
        Assert.Equal(0.5f, Title.Alpha("debugText"), 3);
        // The shop's ball descriptions now name ball and sheet.
        World.Act("click shopBu", "wait 0.6", "click infoBu 2");
        Assert.Equal("REACH A BEST SCORE OF 5 (ball 1, sheet 0)", World.Text("ballSubDesc"));
    }

    [Fact]
    public void NativeCampaignMovesTheMenuWhenShownAndBackWhenHidden()
    {
        World.Start();
        Transform level = World.Find("levelsBu").transform, play = World.Find("playBu").transform;
        // The round trip to the shop makes the title lay itself out again with the campaign ready.
        NativeCampaignStatus.Instance.NativeCampaignReady = true;
        World.Act("click shopBu", "wait 0.6", "click shopBackBu", "wait 0.6");

        // With the campaign shown, the lower row moves under buttonPanelNative, the logo shrinks
        // to 0.8 and the levels button sits 350 × SCALE below play.
        Assert.True(World.Find("nativeCampaign").activeSelf);
        Assert.Same(World.Find("buttonPanelNative").transform, World.Find("lower").transform.parent);
        Assert.Equal(0.8f, World.Find("logo").transform.localScale.x);
        Assert.Equal(play.position.y - 350 * TitleScene.SCALE, level.position.y, 2);

        // Opening the shop hides the campaign and restores the other layout: logo 0.95, and a gap
        // of 400 × SCALE.
        World.Act("click shopBu");
        Assert.False(World.Find("nativeCampaign").activeSelf);
        Assert.Same(World.Find("buttonPanelNoNative").transform, World.Find("lower").transform.parent);
        Assert.Equal(0.95f, World.Find("logo").transform.localScale.x);
        Assert.Equal(play.position.y - 400 * TitleScene.SCALE, level.position.y, 2);
    }

    [Fact]
    public void ChosenHapticConfigIsWhatTheFloorPlays()
    {
        World.Start();
        // Config 2 is saved on Manager and makes a ball's floor hit play a light impact.
        World.Act("click haptic2Bu");
        Assert.Equal(2, Manager.instance.hapticConfig);

        World.Act("click playBu", "wait 1", "tap", "wait 0.3", "hit ball1 floor");
        Assert.Contains("[haptic] ImpactLight", World.Output);
    }

    // Faults the jobs above rest on.

    [Fact]
    public void BackKeyClosesWhateverIsOpenAndIsIgnoredMidTransitionOrOffAndroid()
    {
        // Escape during the settings slide-in is ignored, so the overlay still arrives at 0. Once
        // it has arrived, escape closes it.
        World.Start();
        // A panel still sliding in ignores the key.
        World.Act("click settingsBu", "key escape", "wait 0.6");
        Assert.Equal(0f, Title.X("settingsOverlay"), 2);
        World.Act("key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("settingsOverlay"), 2);

        // Escape on the no-internet popup opened from settings returns to settings, not to the
        // title.
        World.Act("offline", "click settingsBu", "wait 0.6", "click restoreBu", "wait 0.9", "key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("noInternetOverlay"), 2);
        Assert.Equal("settings", Manager.instance.currentScene);
        // Escape also closes the no-internet popup opened from the title's no-ads button.
        World.Act("key escape", "wait 0.6", "click noAdsBu", "wait 0.6", "key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("noInternetOverlay"), 2);

        World.Act("click levelsBu", "wait 0.6", "key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("levelsOverlay"), 2);
        // rateOpen is called directly so that escape can be checked on the rate popup.
        World.Get<CanvasScript>("Canvas_title").rateOpen();
        World.Act("wait 0.6", "key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("rateOverlay"), 2);
        Assert.Equal("title", Manager.instance.currentScene);

        // On an iPhone device, escape no longer opens the quit popup.
        Engine.SetDevice(1125, 2436, new Rect(0, 117, 1125, 2202), RuntimePlatform.IPhonePlayer);
        World.Act("key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("quitOverlay"), 2);
    }

    [Fact]
    public void RatePromptNeedsFiveGamesAConnectionAndAndroidAndComesOnce()
    {
        World.Start();
        // The first round brings the total to 4. The offline round reaches 5 but shows no popup,
        // and the shown flag stays 0.
        Manager.instance.gamesCountTotal = 3;
        Title.LoseRound();
        World.Act("offline");
        Title.LoseRound();
        Assert.Equal(TitleScene.OFF, Title.X("rateOverlay"), 2);
        Assert.Equal(0, PlayerPrefs.GetInt("rate us has been shown"));

        World.Act("online");
        // Online on iPhone, the next round opens no rate overlay but asks the store for its rating
        // dialog directly.
        Engine.SetDevice(1125, 2436, new Rect(0, 117, 1125, 2202), RuntimePlatform.IPhonePlayer);
        Title.LoseRound();
        Assert.Equal(TitleScene.OFF, Title.X("rateOverlay"), 2);
        Assert.Contains("[rate] store rating dialog", World.Output);

        int mark = World.Output.Length;
        // Back on Android, a further round prints no rate line at all, since the prompt has
        // already been asked for.
        Engine.SetDevice(1125, 2436, new Rect(0, 117, 1125, 2202), RuntimePlatform.Android);
        Title.LoseRound();
        Assert.Equal(TitleScene.OFF, Title.X("rateOverlay"), 2);
        Assert.DoesNotContain("[rate]", World.Since(mark));
    }

    [Fact]
    public void SoundOffAlsoSilencesDelayedAndRoundClips()
    {
        World.Start();
        World.Act("click settingsBu", "wait 0.6", "click sfxToggle", "click settingsCloseBu", "wait 0.6");
        int mark = World.Output.Length;
        // With sfx off, the round's clips print nothing. That includes clips played after a delay,
        // which the final one-second wait covers.
        World.Act("click playBu", "wait 1", "tap", "wait 0.3", "hit ball1 floor", "wait 1");
        Assert.DoesNotContain("[sound]", World.Since(mark));
    }

    [Fact]
    public void PurchaseResultsCountOnlyForNoAdsAndOnlyWhileTheTitleIsUp()
    {
        World.Start();
        World.Act("click noAdsBu");
        string noAds = Title.NoAdsProduct();
        int mark = World.Output.Length;
        // A result for a different product id leaves the button up, and the title prints no IAP
        // line.
        PublishingService.Instance.ConfirmPurchaseForTest(noAds + ".other", false);
        Assert.True(World.Find("noAdsBu").activeSelf);
        Assert.DoesNotContain("IAP:title", World.Since(mark));

        // Once the round has replaced the title, neither a confirmed purchase nor a new purchase
        // request prints a title IAP line.
        World.Act("click playBu", "wait 1");
        mark = World.Output.Length;
        PublishingService.Instance.ConfirmPurchaseForTest(noAds, true);
        PublishingService.Instance.PurchaseItem(noAds);
        Assert.DoesNotContain("IAP:title", World.Since(mark));
    }
}

/// <summary>
/// What the title and shop tests read and do, in a player's terms.
/// </summary>
static class Title
{
    // Local x in canvas units; overlays wait at TitleScene.OFF and show at 0.
    public static float X(string name) => World.Find(name).transform.localPosition.x;

    // The product the no-ads button last asked the store for.
    public static string NoAdsProduct() => Regex.Matches(World.Output, @"\[billing\] purchase (\S+)").Last().Groups[1].Value;

    /// <summary>
    /// This is the CanvasRenderer alpha that the fades drive, not the Image color.
    /// </summary>
    public static float Alpha(string name) => World.Find(name).GetComponent<CanvasRenderer>().GetAlpha();

    // The UI names of the uiInteraction events so far.
    public static string[] Clicks() => PublishingService.Instance.Events
        .Where(e => e.Key == "uiInteraction").Select(e => (string)e.Value["UIName"]).ToArray();

    // A round from the title that misses with all three balls and declines to continue.
    public static void LoseRound()
    {
        // The one-second wait lets the title leave and the round start before the first tap.
        World.Act("click playBu", "wait 1");
        // i runs from 1 to 3 to name ball1, ball2 and ball3. Each ball is tapped and then hits the
        // floor, so the round is lost.
        for (int i = 1; i <= 3; i++)
        {
            World.Act("tap", "wait 0.3", "hit ball" + i + " floor", "wait 0.5");
        }
        // After declining to continue, the 2 s wait brings back a freshly loaded title.
        World.Act("wait 1", "click noThanksBu", "wait 2");
    }
}
