/*
 * Calls the game's helper classes directly, without playing a round, and checks their results and
 * the prefs they read or write. xUnit builds a new instance for every test, so the constructor's
 * Engine.Reset runs before each one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

/// <summary>
/// The small library classes the game calls: JSON formatting, leaderboard ids, the engagement
/// group and the revive rules it selects.
/// </summary>
public class LibraryTests
{
    public LibraryTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void JsonNestsOnlyPlainDictionariesAndQuotesEveryOtherValue()
    {
        var inner = new Dictionary<string, object> { { "itemAmount", 1 }, { "none", null } };
        var json = JsonUtils.ToJsonString(new Dictionary<string, object> { { "ok", true }, { "item", inner } });

        // Every value that is not a dictionary is quoted as its string form, so true becomes
        // "True" and null becomes "". An empty dictionary gives braces with two spaces between
        // them.
        Assert.Equal("{ \"ok\": \"True\", \"item\": { \"itemAmount\": \"1\", \"none\": \"\" } }", json);
        Assert.Equal("{  }", JsonUtils.ToJsonString(new Dictionary<string, object>()));
    }

    [Fact]
    public void LeaderboardIdGivesThePlatformsId()
    {
        Assert.Equal("board", LeaderboardId.NewCommonId("board").GetId());
        Assert.Equal("android", LeaderboardId.NewPerPlatformId("ios", "android").GetId());
        // On the iPhone device the per-platform id returns its first argument; before that it
        // returned the second.
        Engine.SetDevice(1125, 2436, new Rect(0, 117, 1125, 2202), RuntimePlatform.IPhonePlayer);
        Assert.Equal("ios", LeaderboardId.NewPerPlatformId("ios", "android").GetId());
    }

    [Fact]
    public void EngagementUpgradeClearsTheStoredGroup()
    {
        // A second copy of the game has its own statics, so its EngagementState starts as at launch.
        var context = new AssemblyLoadContext("launch", true);
        // A collectible load context gives a separate copy of the game's statics. Its types differ
        // from the compiled-in ones, so they can only be reached by reflection.
        Assembly game = context.LoadFromAssemblyPath(typeof(EngagementState).Assembly.Location);
        Type prefs = game.GetType("UnityEngine.PlayerPrefs");
        // The stored values are set before EngagementState is first used in that copy, so its
        // startup reads them. It is then expected to report no engagement info, group "default"
        // and engagement_version 1.
        prefs.GetMethod("SetInt").Invoke(null, new object[] { "has_engagement_info", 1 });
        prefs.GetMethod("SetString").Invoke(null, new object[] { "gld_version", "limitlessRevive" });
        Type state = game.GetType("EngagementState");

        Assert.False((bool)state.GetProperty("HasEngagementInfo").GetValue(null));
        Assert.Equal("default", state.GetProperty("GldVersion").GetValue(null));
        Assert.Equal(1, prefs.GetMethod("GetInt").Invoke(null, new object[] { "engagement_version", 0 }));
        context.Unload();
    }

    [Fact]
    public void SetEngagementInfoStoresTheGroup()
    {
        EngagementState.SetEngagementInfo("50percentRevive", "a", false);

        Assert.True(EngagementState.HasEngagementInfo);
        Assert.Equal("50percentRevive", EngagementState.GldVersion);
        Assert.Equal("a", EngagementState.VariantName);
        Assert.False(EngagementState.ExcludeUser);
    }

    [Theory]
    [InlineData("limitlessRevive", 0f, true)]
    [InlineData("10percentRevive", 20f, false)]
    [InlineData("unknownGroup", 200f, false)]
    public void ReviveConfigScalesTheBestScoreByTheGroup(string group, float minScore, bool onNewBest)
    {
        PlayerPrefs.SetInt("bestScore", 200);
        EngagementState.SetEngagementInfo(group, "a", false);

        // With a best score of 200: limitlessRevive gives 0 and also revives on a new best,
        // 10percentRevive gives 20, and an unknown group gives the full 200.
        Assert.Equal(minScore, ReviveConfig.GetMinScoreForContinue());
        Assert.Equal(onNewBest, ReviveConfig.ShouldShowReviveOnNewBestScore());
    }

    [Fact]
    public void ReviveConfigKeepsTheGroupItFirstReadUntilRestart()
    {
        PlayerPrefs.SetInt("bestScore", 100);
        EngagementState.SetEngagementInfo("10percentRevive", "a", false);
        Assert.Equal(10f, ReviveConfig.GetMinScoreForContinue());

        EngagementState.SetEngagementInfo("limitlessRevive", "a", false);
        // The second group is ignored: the minimum stays 10, which is 10 percent of 100.
        Assert.Equal(10f, ReviveConfig.GetMinScoreForContinue());
    }
}
