/*
 * Chooses revive rules by the stored GLD version and turns them into a score threshold for
 * offering a continue. The choice is looked up once and cached for the rest of the run, and
 * unknown versions use the default entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReviveConfig {
    private struct ReviveInfo {
        public float minScoreForContinue;
        public bool showContinueOnNewBestScore;
    }

    private static float? smMinScoreForContinue;
    private static ReviveInfo? smReviveInfo;
    private static readonly Dictionary<string, ReviveInfo> smOptions;

    static ReviveConfig() {
        smOptions = new Dictionary<string, ReviveInfo> {
            {
                "default",
                new ReviveInfo {minScoreForContinue = 1.0f, showContinueOnNewBestScore = false}
            },
            {
                "gameConfig",
                new ReviveInfo {minScoreForContinue = 1.0f, showContinueOnNewBestScore = false}
            },
            {
                "limitlessRevive",
                new ReviveInfo {minScoreForContinue = 0.0f, showContinueOnNewBestScore = true}
            },
            {
                "10percentRevive",
                new ReviveInfo {minScoreForContinue = 0.1f, showContinueOnNewBestScore = false}
            },
            {
                "50percentRevive",
                new ReviveInfo {minScoreForContinue = 0.5f, showContinueOnNewBestScore = false}
            }
        };
    }

    /// <summary>
    /// Scales the saved best score on every call. With bestScore 40, "10percentRevive" gives 4.0
    /// and "default" gives 40. With no saved best the result is 0.
    /// </summary>
    public static float GetMinScoreForContinue() {
        smMinScoreForContinue = GetReviveInfo().minScoreForContinue * PlayerPrefs.GetInt("bestScore");
        return (float) smMinScoreForContinue;
    }

    public static bool ShouldShowReviveOnNewBestScore() => GetReviveInfo().showContinueOnNewBestScore;

    private static ReviveInfo GetReviveInfo() {
        // Because of this cache, a GLD version stored later in the same run does not change the
        // rules.
        if (smReviveInfo == null) {
            var gldVersion = EngagementState.GldVersion;
            if (smOptions.ContainsKey (gldVersion)) {
                smReviveInfo = smOptions[gldVersion];
            } else {
                smReviveInfo = smOptions["default"];
            }
        }

        return (ReviveInfo) smReviveInfo;
    }

}
