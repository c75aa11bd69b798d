/*
 * Plays rounds to their end through GameplayTests' helpers, then checks the continue popup, the
 * title shown afterwards, stored unlocks and the events logged to PublishingService. LoseAll sends
 * all three balls through the roof, which ends the round with whatever score it has. The popup's
 * position is read from its local x: 0 when shown, -1504 once slid away. Params reads each event
 * value as an invariant-culture string, so numbers and flags compare as text such as "1". Dispose
 * fails a test if any exception was printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The end of a round: the continue popup and its ways out, the title after the round, skin
/// unlocks and the analytics a round reports (jobs 25 and 26).
/// </summary>
public class RoundEndTests : IDisposable
{
    // A script exception is logged and the frame goes on, as in Unity; none may happen.
    public void Dispose() => Assert.DoesNotContain("Exception:", World.Output);

    static void LoseAll() => GameplayTests.Miss("ball1", "ball2", "ball3");

    static float X(string name) => World.Find(name).transform.localPosition.x;

    /// <summary>
    /// Any uiInteraction event named ContinuePopupImpression logged at any point in the test counts
    /// as the popup being shown.
    /// </summary>
    static bool PopupShown() => PublishingService.Instance.Events.Any(e => e.Key == "uiInteraction" && (string)e.Value["UIName"] == "ContinuePopupImpression");

    static Params Ev(string name) => new Params(GameplayTests.Ev(name));

    // An event's parameters, read as the strings they are logged as.
    class Params
    {
        readonly IDictionary<string, object> p;
        public Params(IDictionary<string, object> p) { this.p = p; }
        /// <summary>
        /// Convert.ToString with InvariantCulture makes 1 read "1" and true read "True" whatever
        /// the machine's culture.
        /// </summary>
        public string this[string key] => Convert.ToString(p[key], CultureInfo.InvariantCulture);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheContinuePopupSlidesInAndNoThanksOrItsCountdownEndsTheRound(bool tapNoThanks)
    {
        GameplayTests.Play();
        LoseAll();
        World.Act("wait 0.5");
        // Half a second after the loss the popup is at x 0, rounded to one decimal, yet a click on
        // noThanksBu right away is expected to be refused.
        Assert.Equal(0, X("continuePopup"), 1);
        Assert.False(Engine.Click("noThanksBu"));

        int mark = World.Output.Length;
        if (tapNoThanks)
        {
            World.Act("wait 1", "click noThanksBu", "wait 0.5");
        }
        else
        {
            // The countdown must not end the round within 4 seconds but must end it by 6.
            World.Act("wait 4");
            Assert.DoesNotContain("[scene] load title", World.Since(mark));
            World.Act("wait 2");
        }

        string printed = World.Since(mark);
        Assert.Contains("[scene] load title", printed);
        // The click sound appears only on the noThanks path; nothing was scored, so the title
        // shows 0 and failType is noHits.
        Assert.Equal(tapNoThanks, printed.Contains("[sound] click"));
        Assert.Equal("0", World.Text("lastText"));
        Assert.Equal("noHits", Ev("missionFailed")["failType"]);
    }

    /// <summary>
    /// Each row gives the group, the stored best score, and whether a score of 1 should offer the
    /// popup. default offers it only at best 1, limitlessRevive even at best 0, and 50percentRevive
    /// at best 2 but not at 4.
    /// </summary>
    [Theory]
    [InlineData("default", 0, false)]
    [InlineData("default", 1, true)]
    [InlineData("limitlessRevive", 0, true)]
    [InlineData("50percentRevive", 2, true)]
    [InlineData("50percentRevive", 4, false)]
    public void TheContinuePopupFollowsTheReviveGroupForAScoreOfOne(string group, int best, bool shown)
    {
        GameplayTests.Play();
        EngagementState.SetEngagementInfo(group, "variant", false);
        PlayerPrefs.SetInt("bestScore", best);
        GameplayTests.Basket("ball1");
        World.Act("wait 0.5");
        int mark = World.Output.Length;
        LoseAll();

        Assert.Equal(shown, PopupShown());
        // When the popup is offered the round must not return to the title.
        Assert.Equal(shown, !World.Since(mark).Contains("[scene] load title"));
    }

    [Fact]
    public void WatchingTheVideoBringsTheBallsBackOnceARound()
    {
        GameplayTests.Play();
        LoseAll();
        World.Act("wait 0.5");
        Assert.Equal("1", Ev("rvImpression")["rvAvailable"]);
        // The failed mission is reported before the revive starts a new one.
        Assert.Equal("noHits", Ev("missionFailed")["failType"]);
        // Choosing the video logs ReviveButton and rvWatched, starts mission 2 as a revive, slides
        // the popup away and brings all three balls back at full alpha, with ball1 at rest6.
        World.Act("click continueBu", "wait 0.5");

        Assert.Equal("ReviveButton", Ev("uiInteraction")["UIName"]);
        Assert.Equal("revive", Ev("rvWatched")["rvType"]);
        Assert.Equal("revive", Ev("missionStarted")["missionStartedType"]);
        Assert.Equal("2", Ev("missionStarted")["missionID"]);
        Assert.Equal(-1504, X("continuePopup"), 1);
        Assert.Equal(World.Find("rest6").transform.position, World.Find("ball1").transform.position);
        Assert.All(new[] { "ball1", "ball2", "ball3" }, b => Assert.Equal(1, World.Get<SpriteRenderer>(b).color.a));
        World.Act("tap");
        Assert.True(Manager.instance.hasShot);

        int mark = World.Output.Length;
        // Losing all three balls again goes straight to the title with failType afterReward, so no
        // second offer is made.
        World.Act("enter ball1 roof", "wait 0.3");
        GameplayTests.Miss("ball2", "ball3");
        Assert.Contains("[scene] load title", World.Since(mark));
        Assert.Equal("afterReward", Ev("missionFailed")["failType"]);
    }

    [Fact]
    public void AVideoNotRewardedEndsTheRound()
    {
        GameplayTests.Play();
        LoseAll();
        World.Act("wait 0.5");
        int mark = World.Output.Length;
        // RvNotRewarded is called directly on the GameLogic component to stand for an unrewarded
        // video.
        World.Get<GameLogic>("GameLogic").RvNotRewarded();
        World.Act("wait 0.5");

        Assert.Contains("[scene] load title", World.Since(mark));
        Assert.Equal("noHits", Ev("missionFailed")["failType"]);
    }

    [Fact]
    public void WithoutAVideoTheNoInternetPopupStopsTheCountdownAndItsOkEndsTheRound()
    {
        GameplayTests.Play();
        PublishingService.Instance.RewardedVideoAvailable = false;
        LoseAll();
        World.Act("wait 0.5");
        Assert.Equal("0", Ev("rvImpression")["rvAvailable"]);

        int mark = World.Output.Length;
        // Seven seconds is longer than the six the countdown needs to end the round, yet the title
        // does not load, because the no-internet popup has taken the popup's place.
        World.Act("click continueBu", "wait 7");
        Assert.Equal("NoAdsPopupImpression", Ev("uiInteraction")["UIName"]);
        Assert.Equal(0, X("gameplayNoInternet"), 1);
        Assert.Equal(-1504, X("continuePopup"), 1);
        Assert.DoesNotContain("[scene] load title", World.Since(mark));

        // Only the no-internet popup's OK ends the round, with a click sound and no rvWatched
        // event.
        World.Act("click gameplayNoInternetOkBu", "wait 0.5");
        string printed = World.Since(mark);
        Assert.Contains("[sound] click", printed);
        Assert.Contains("[scene] load title", printed);
        Assert.DoesNotContain("rvWatched", printed);
    }

    [Fact]
    public void AContinuePopupOpenedAgainAfterClosingRunsOneCountdown()
    {
        GameplayTests.Play();
        PublishingService.Instance.RewardedVideoAvailable = false;
        LoseAll();
        World.Act("wait 0.5", "click continueBu", "wait 1");
        int mark = World.Output.Length;
        // Open is called again on the popup after it has closed. Over six seconds exactly one
        // title load may follow.
        World.Get<ContinueOverlay_new>("continuePopup").Open();
        World.Act("wait 6");

        Assert.Single(System.Text.RegularExpressions.Regex.Matches(World.Since(mark), @"\[scene\] load title"));
    }

    [Fact]
    public void TheTitleShowsTheLastAndBestScoresAndCelebratesOnlyANewBest()
    {
        GameplayTests.Play();
        GameplayTests.Basket("ball1");
        GameplayTests.Basket("ball1");
        LoseAll();
        World.Act("wait 1");
        Assert.Equal("2", World.Text("lastText"));
        Assert.Equal("2", World.Text("bestScoreText"));
        Assert.True(World.Find("newBestText").activeSelf);
        // The first finished round leaves gamesCountTotal at 1 and marks 2 as a new best.
        Assert.Equal(1, PlayerPrefs.GetInt("gamesCountTotal"));

        // A second round that scores 0 keeps the best at 2 and hides newBestText.
        World.Act("click playBu", "wait 1");
        LoseAll();
        World.Act("wait 1");
        Assert.Equal("0", World.Text("lastText"));
        Assert.Equal("2", World.Text("bestScoreText"));
        Assert.False(World.Find("newBestText").activeSelf);
    }

    [Fact]
    public void ABestScoreReachingABallsTargetUnlocksItOnce()
    {
        GameplayTests.Play();
        for (int i = 0; i < 5; i++)
        {
            GameplayTests.Basket("ball1");
        }
        LoseAll();

        bool[] unlocked = PlayerPrefsX.GetBoolArray("ballsUnlocked");
        int[] notes = PlayerPrefsX.GetIntArray("ballsNotes");
        // A best score of 5 unlocks ball slot 1 and sets its note flag. Slot 2 stays locked, and
        // exactly one achievement event is logged.
        Assert.Equal(new[] { true, true, false }, unlocked.Take(3));
        Assert.Equal(new[] { 0, 1, 0 }, notes.Take(3));
        Assert.Single(PublishingService.Instance.Events, e => e.Key == "achievement");
        Assert.Equal("Unlock Retro", Ev("achievement")["achievementName"]);
        Assert.Equal("1", Ev("achievement")["achievementID"]);
        Assert.Equal("5", Ev("achievement")["userScore"]);
    }

    [Fact]
    public void ARoundReportsItsStartLevelUpsAndFailure()
    {
        GameplayTests.Play();
        Assert.Equal("1", Ev("missionStarted")["missionID"]);
        Assert.Equal("new", Ev("missionStarted")["missionStartedType"]);
        Assert.Equal("Classic", Ev("missionStarted")["skinName"]);
        Assert.Equal("PlayButton", Ev("uiInteraction")["UIName"]);

        GameplayTests.Basket("ball1");
        Assert.Equal("1", Ev("levelUp")["userScore"]);
        // After one basket, star1 is entered before the roof, so the failure reports score 1 and
        // XP 1 under mission 1.
        World.Act("tap", "enter ball1 star1", "enter ball1 roof", "wait 0.3");
        GameplayTests.Miss("ball2", "ball3");

        Assert.Equal("regular", Ev("missionFailed")["failType"]);
        Assert.Equal("1", Ev("missionFailed")["userScore"]);
        Assert.Equal("1", Ev("missionFailed")["userXP"]);
        Assert.Equal("1", Ev("missionFailed")["missionID"]);
        Assert.Equal("3 Fixed Hoops - Left Side", Ev("missionFailed")["obstacleName"]);
        Assert.Equal("2", Ev("missionFailed")["obstacleNumber"]);
    }

    [Fact]
    public void TheNativeCampaignIsReadyFromTheFifthGameOver()
    {
        World.Start();
        for (int i = 0; i < 5; i++)
        {
            // The flag is checked before each of the five rounds, so it must be false through the
            // first four game overs and true only after the fifth.
            Assert.False(NativeCampaignStatus.Instance.NativeCampaignReady);
            World.Act("click playBu", "wait 1");
            LoseAll();
            // The 1.5-second wait lets the popup finish sliding in so that noThanksBu accepts the
            // click.
            World.Act("wait 1.5", "click noThanksBu", "wait 1");
        }
        Assert.True(NativeCampaignStatus.Instance.NativeCampaignReady);
    }
}
