using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a round: loads the balls into the tube, shoots on a tap, scores baskets, ends each shot and
/// ends the round through the continue popup and back to the title.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public static event Action<int> OnLevelUp;

    public static event Action<string> OnMissionStart_InGame;
    public static event Action<string> OnMissionStart_StartButton;
    public static event Action<string> OnMissionStart_Replay;
    public static event Action<string> OnMissionStart_LevelProgressButton;
    public static event Action<string> OnMissionStart_LevelsButton;

    public static event Action OnMissionCompleted_Levels;

    public static event Action<int, int, int, string> OnShowHoops;

    public static event Action<string> OnMissionFailed_Regular;
    public static event Action<string> OnMissionFailed_NoHits;
    public static event Action<string> OnMissionFailed_AfterReward;
    public static event Action<string> OnMissionFailed_Levels;

    public static event Action<AchieveInfo> OnSkinUnlocked;

    // Consecutive perfect baskets that set the ball on fire, and the score step of an extra ball.
    const int PERFECTS_FOR_FIRE = 2;
    const int EXTRA_BALL_SCORE = 10;

    public GameObject[] balls;
    public GameObject ballTube;
    BallTube btScript;
    public GameObject floor;
    Floor floor_sc;
    public GameObject marker;
    SpriteRenderer marker_sr;
    Alpha marker_alpha;
    public GameObject encourageManager;
    EncourageManager encourage_sc;
    public GameObject alert;
    Alert alert_sc;
    public Hoop[] hoops;
    public StarScript[] stars;
    public GameObject gameUI;
    GameUI gameUI_sc;
    public GameObject continueOverlay;
    ContinueOverlay_new continue_sc;
    public GameObject noInternetOverlay;
    NoAdsOverlay noInternet_sc;

    Ball current;
    List<Ball> waiting = new List<Ball>();
    List<Ball> lost = new List<Ball>();

    bool scored;
    bool roundOver;
    bool revived;
    int perfectCount;
    int fireStep;

    void Awake()
    {
        btScript = ballTube.GetComponent<BallTube>();
        floor_sc = floor.GetComponent<Floor>();
        marker_sr = marker.GetComponent<SpriteRenderer>();
        marker_alpha = marker.GetComponent<Alpha>();
        encourage_sc = encourageManager.GetComponent<EncourageManager>();
        alert_sc = alert.GetComponent<Alert>();
        gameUI_sc = gameUI.GetComponent<GameUI>();
        continue_sc = continueOverlay.GetComponent<ContinueOverlay_new>();
        noInternet_sc = noInternetOverlay.GetComponent<NoAdsOverlay>();
    }

    void Start()
    {
        Manager.instance.score = 0;
        Manager.instance.level = 0;
        Manager.instance.hasShot = false;
        Manager.instance.onFire = false;
        Manager.instance.ballNum = Manager.instance.ballSets[Manager.instance.currentBalls, 0];
        Manager.instance.currentSide = btScript.currentSide;

        for (int i = 0; i < balls.Length; i++)
        {
            waiting.Add(balls[i].GetComponent<Ball>());
        }
        loadNextBall("RESET");
        btScript.Setup(Manager.instance.currentSide);
        gameUI_sc.ShowScore(0);

        if (OnMissionStart_StartButton != null)
        {
            OnMissionStart_StartButton("startButton");
        }
        showHoops();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !Manager.instance.hasShot && !roundOver)
        {
            Manager.instance.hasShot = true;
            scored = false;
            floor_sc.Reset();
            current.Shoot();
            btScript.Shoot();
            btScript.HideDots();
        }
    }

    // The first waiting ball goes into the tube and the others move up one rest.
    void loadNextBall(string typeIs)
    {
        current = waiting[0];
        waiting.RemoveAt(0);
        current.Reload();
        restWaiting(typeIs);
    }

    // The waiting balls slide to their rests in the tube, wherever it now stands.
    void restWaiting(string typeIs)
    {
        for (int i = 0; i < waiting.Count; i++)
        {
            waiting[i].MoveToRest(i, typeIs);
        }
    }

    // The hoops stand on the side opposite the tube.
    void showHoops()
    {
        int hoopSide = 1 - Manager.instance.currentSide;
        int shown = 0;
        for (int i = 0; i < hoops.Length; i++)
        {
            bool show = hoops[i].side == hoopSide;
            hoops[i].gameObject.SetActive(show);
            if (show)
            {
                shown++;
            }
        }
        if (OnShowHoops != null)
        {
            OnShowHoops(hoopSide, 0, shown, "");
        }
    }

    /// <summary>
    /// Called by a hoop when the shot ball drops through it; counts once per shot.
    /// </summary>
    public void BasketScored(Ball ball, Hoop hoop)
    {
        if (scored || ball != current)
        {
            return;
        }
        scored = true;
        Manager.instance.score++;
        Manager.instance.level = Manager.instance.score;
        gameUI_sc.ShowScore(Manager.instance.score);
        ball.BasketScored();

        // A perfect basket touched neither the board nor the rim.
        bool perfect = !ball.hitBoard && !ball.hitRim;
        updateFire(ball, perfect);
        encourage_sc.Show(hoop.transform.position, hoop.GetComponentInChildren<Net>().netId, perfect ? "PERFECT!" : "NICE!", perfect);
        EffectsManager.instance.BasketScoredDel();
        AudioManager.instance.Play("score");

        if (OnLevelUp != null)
        {
            OnLevelUp(Manager.instance.score);
        }

        if (Manager.instance.score % EXTRA_BALL_SCORE == 0 && lost.Count > 0)
        {
            Ball extra = lost[0];
            lost.RemoveAt(0);
            bringBack(extra);
            waiting.Add(extra);
            extra.MoveToRest(waiting.Count - 1, "");
            alert_sc.SetText("EXTRA BALL");
            alert_sc.Show("EXTRA BALL");
        }

        btScript.Hide(Manager.instance.currentSide);
        btScript.Show();
        Manager.instance.currentSide = btScript.currentSide;
        showHoops();
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].Activate();
        }
    }

    // Perfect baskets in a row light the ball and step it through its sequence; any other basket
    // puts the fire out.
    void updateFire(Ball ball, bool perfect)
    {
        int b = Manager.instance.currentBalls;
        if (!perfect)
        {
            endStreak(ball);
            return;
        }
        perfectCount++;
        if (perfectCount < PERFECTS_FOR_FIRE || fireStep == 8)
        {
            return;
        }
        fireStep++;
        Manager.instance.ballNum = Manager.instance.ballSets[b, fireStep];
        if (Manager.instance.onFire)
        {
            ball.NextFire(Manager.instance.ballNum);
        }
        else
        {
            Manager.instance.onFire = true;
            ball.UpdateImage(Manager.instance.ballNum);
            ball.StartFire(Manager.instance.ballNum);
        }

        int[] furthest = PlayerPrefsX.GetIntArray("furthestBall");
        if (furthest[b] < fireStep)
        {
            furthest[b] = fireStep;
            PlayerPrefsX.SetIntArray("furthestBall", furthest);
        }
    }

    // The perfect streak is over and the fire, if lit, goes out.
    void endStreak(Ball ball)
    {
        perfectCount = 0;
        if (Manager.instance.onFire)
        {
            Manager.instance.onFire = false;
            fireStep = 0;
            Manager.instance.ballNum = Manager.instance.ballSets[Manager.instance.currentBalls, 0];
            ball.StopFire();
            ball.UpdateImage(Manager.instance.ballNum);
        }
    }

    /// <summary>
    /// Ends the shot once, when the ball leaves through the roof or a wall (true) or lands on the
    /// floor (false). A scored ball comes back; a missed one is lost.
    /// </summary>
    public void Reset(bool wall)
    {
        if (!Manager.instance.hasShot)
        {
            return;
        }
        Manager.instance.hasShot = false;
        current.Reset();

        if (scored)
        {
            current.Reload();
            restWaiting("");
        }
        else
        {
            endStreak(current);
            if (wall)
            {
                current.MissedWall();
            }
            else
            {
                current.MissedDel();
            }
            lost.Add(current);
            if (waiting.Count == 0)
            {
                RoundOver();
                return;
            }
            loadNextBall("");
        }
        btScript.startAgain();
        btScript.ShowDots();
    }

    // A lost ball back in play: in the tube and visible again.
    void bringBack(Ball ball)
    {
        ball.ExtraBall();
        ball.SetAlpha(1f);
    }

    public void ShowMarker(float y, Sprite sprite, Vector3 euler)
    {
        marker.transform.position = new Vector3(current.transform.position.x, y, marker.transform.position.z);
        marker.transform.eulerAngles = euler;
        marker_sr.sprite = sprite;
        marker_alpha.FadeOut(1f);
    }

    public Sprite GetCurrentBall()
    {
        return current.GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// With no ball left the mission has failed; a revive from the continue popup, offered once a
    /// round when ReviveConfig allows it for this score, starts a new one. Otherwise the round ends.
    /// </summary>
    void RoundOver()
    {
        roundOver = true;
        int score = Manager.instance.score;
        Action<string> failed = OnMissionFailed_Regular;
        string failType = "regular";
        if (revived)
        {
            failed = OnMissionFailed_AfterReward;
            failType = "afterReward";
        }
        else if (score == 0)
        {
            failed = OnMissionFailed_NoHits;
            failType = "noHits";
        }
        if (failed != null)
        {
            failed(failType);
        }

        bool newBest = score > PlayerPrefs.GetInt("bestScore");
        if (!revived && score >= ReviveConfig.GetMinScoreForContinue() && (!newBest || ReviveConfig.ShouldShowReviveOnNewBestScore()))
        {
            continue_sc.UpdateBallImage();
            continue_sc.Open();
        }
        else
        {
            EndRound();
        }
    }

    public void GiveRewardedBalls()
    {
        revived = true;
        roundOver = false;
        waiting.AddRange(lost);
        lost.Clear();
        for (int i = 0; i < waiting.Count; i++)
        {
            bringBack(waiting[i]);
        }
        loadNextBall("RESET");
        btScript.startAgain();
        btScript.ShowDots();
        if (OnMissionStart_InGame != null)
        {
            OnMissionStart_InGame("Rewarded");
        }
    }

    public void RvNotRewarded()
    {
        EndRound();
    }

    public void NoThanksTap()
    {
        EndRound();
    }

    public void onContinueNoInternet()
    {
        noInternet_sc.Open();
    }

    void EndRound()
    {
        Manager m = Manager.instance;
        m.lastScore = m.score;
        m.newBestTriggered = m.score > PlayerPrefs.GetInt("bestScore");
        if (m.newBestTriggered)
        {
            PlayerPrefs.SetInt("bestScore", m.score);
        }
        m.gamesCountTotal++;
        PlayerPrefs.SetInt("gamesCountTotal", m.gamesCountTotal);
        m.gamesInSession++;

        unlockBalls();
        GameObject.Find("sceneManager").GetComponent<sManager>().loadTitle();
    }

    // Every locked ball whose target the best score now reaches is unlocked and flagged new.
    void unlockBalls()
    {
        int best = PlayerPrefs.GetInt("bestScore");
        bool[] unlocked = PlayerPrefsX.GetBoolArray("ballsUnlocked");
        int[] notes = PlayerPrefsX.GetIntArray("ballsNotes");
        for (int i = 0; i < unlocked.Length; i++)
        {
            if (!unlocked[i] && best >= Manager.instance.ballTargets[i])
            {
                unlocked[i] = true;
                notes[i] = 1;
                if (OnSkinUnlocked != null)
                {
                    string name = Manager.instance.BALL_NAME[i];
                    OnSkinUnlocked(new AchieveInfo { AchievementName = "Unlock " + name, RewardName = name, ItemName = name, ItemType = "ball" });
                }
            }
        }
        PlayerPrefsX.SetBoolArray("ballsUnlocked", unlocked);
        PlayerPrefsX.SetIntArray("ballsNotes", notes);
    }
}
