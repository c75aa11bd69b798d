/*
 * Turns game, UI and rewarded-video events into analytics events sent through
 * PublishingService.Instance.LogEvent, filling shared fields from Manager.instance and
 * PlayerPrefs. A mission start sets the state that later failure and completion events read:
 * mission id and name, start type, star baselines and the start timestamp. OnShowHoops records the
 * latest hoop layout and counts obstacles for those end events. Mission, achievement and game-over
 * counters are kept in PlayerPrefs, and the game-over counts decide when NativeCampaignStatus is
 * marked ready.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsController : MonoBehaviour
{
       
    /// <summary>
    /// Both are counters saved under keys of the same name; missionID advances on start-button,
    /// revive and try-again starts, missionName only on start-button starts.
    /// </summary>
    private int missionID;
    private int missionName;
    private int currentSide;
    private int moveType;
    private int hoopsOut;
    private string movingType;
    private int obstacleNumber;
    /// <summary>
    /// starsBeforeMission is taken at every mission start, starsBeforeNewMission only on "new"
    /// starts, so the in-run star count spans revives and replays.
    /// </summary>
    private int starsBeforeMission;
    private int starsBeforeNewMission;
    private int achievementID;
    private int countGameOver_All;
    private int countGameOver_CurrentSession;
    /// <summary>
    /// Holds the start timestamp until CalculateMissionPlayTime replaces it with the elapsed
    /// seconds.
    /// </summary>
    private float mMissionPlayTime;
    private float mPreRevivePlayTime;
    private GameLogic mGameLogic;
    private bool isMissionAbandoned;
    private string missionStartedType = string.Empty;
    private string obstacleName = string.Empty;

    public static int LastScoreAchieved;

    private string tempMissionID;
    private string tempMissionName;


    private void Awake()
    {
        SetUpSingleton();

        GameLogic.OnLevelUp += OnLevelUp;

        // Five start events share one handler, which tells them apart by the string each passes.
        GameLogic.OnMissionStart_InGame += OnMissionStart;
        GameLogic.OnMissionStart_StartButton += OnMissionStart;
        GameLogic.OnMissionStart_Replay += OnMissionStart;
        GameLogic.OnMissionStart_LevelProgressButton += OnMissionStart;
        GameLogic.OnMissionStart_LevelsButton += OnMissionStart;

        GameLogic.OnMissionCompleted_Levels += OnMissionCompleted;

        GameLogic.OnShowHoops += OnShowHoops;

        GameLogic.OnMissionFailed_Regular += OnMissionFailed;
        GameLogic.OnMissionFailed_NoHits += OnMissionFailed;
        GameLogic.OnMissionFailed_AfterReward += OnMissionFailed;
        GameLogic.OnMissionFailed_Levels += OnMissionFailed;

        UiEventDispatcher.OnClick += OnUiButtonClick;
        UiEventDispatcher.OnPopup += OnUiPopupOpen;

        ContinueOverlay_new.OnRvImpression += OnRvImpression;
        ContinueOverlay_new.OnRvWatched += OnRvWatched;

        GameLogic.OnSkinUnlocked += OnSkinUnlocked;

        // Each counter is loaded if saved, otherwise the key is seeded with 0 to match the field
        // default.
        if (PlayerPrefs.HasKey("missionID"))
        {
            missionID = PlayerPrefs.GetInt("missionID");
        }
        else
        {
            PlayerPrefs.SetInt("missionID", 0);
        }

        if (PlayerPrefs.HasKey("missionName"))
        {
            missionName = PlayerPrefs.GetInt("missionName");
        }
        else
        {
            PlayerPrefs.SetInt("missionName", 0);
        }

        if (PlayerPrefs.HasKey("achievementID"))
        {
            achievementID = PlayerPrefs.GetInt("achievementID");
        }
        else
        {
            PlayerPrefs.SetInt("achievementID", 0);
        }

        if (PlayerPrefs.HasKey("countGameOver_All"))
        {
            countGameOver_All = PlayerPrefs.GetInt("countGameOver_All");
        }
        else
        {
            PlayerPrefs.SetInt("countGameOver_All", 0);
        }

        // The session game-over count restarts at 0 whenever this Awake runs.
        PlayerPrefs.SetInt("countGameOver_CurrentSession", 0);
    }

    void SetUpSingleton()
    {
        // The first instance finds only itself and survives scene loads; a later duplicate finds
        // more than one and destroys its GameObject.
        int numOfInstances = FindObjectsOfType<AnalyticsController>().Length;

        if (numOfInstances > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    private void OnLevelUp(int score)
    {
        // The score fills name, level and score alike; userXP is stars gained since the last "new"
        // start.
        PublishingService.Instance.LogEvent("levelUp", new Dictionary<string, object>
        {
            {"levelUpName", score.ToString()},
            {"userLevel", score},
            {"userScore", score},
            {"userXP", GetStarsCollectedInRun()}
        });
    }

    //call for mission start
    private void OnMissionStart(string typeIs)
    {

        //reset isMissionAbandoned check 
        isMissionAbandoned = false;

        // Read before SetMissionName can raise it, so a start-button start makes it differ:
        // missionName 4 becomes 5 and the start counts as "new".
        int previousMissionName = GetMissionName();

        // Other types take the level number instead: Manager seqLevel 2 gives "3" for both id and
        // name.
        if ((typeIs == "startButton") || (typeIs == "Rewarded") || (typeIs == "TRY AGAIN"))
        {
            SetMissionID();

            tempMissionID = GetMissionID().ToString();

            if (typeIs == "startButton") {
                SetMissionName();
            }

            tempMissionName = GetMissionName().ToString();
            
        }
        else
        {
            int levelNumber = Manager.instance.seqLevel + 1;

            tempMissionID = levelNumber.ToString();
            tempMissionName = levelNumber.ToString();
        }


        // A start that matches no branch, such as "TRY AGAIN" (which leaves missionName
        // unchanged), keeps the previous start type, obstacle count and star baseline.
        if (typeIs == "Rewarded")
        {
            missionStartedType = "revive";
            obstacleNumber = 1;
        }
        else if (typeIs == "replay")
        {
            missionStartedType = "replay";
            obstacleNumber = 1;
        }
        else if ((previousMissionName != GetMissionName()) || typeIs == "levels")
        {
            missionStartedType = "new";
            obstacleNumber = 0;
            starsBeforeNewMission = PlayerPrefs.GetInt("stars");
        }

        //mission Playing Time

        if (typeIs == "Rewarded")
        {
            // A revive adds the elapsed time of the failed run to what earlier revives carried;
            // mMissionPlayTime already holds that duration after CalculateMissionPlayTime ran.
            mPreRevivePlayTime += mMissionPlayTime;
        }
        else {
            // Any non-revive start drops time carried from earlier revives.
            mPreRevivePlayTime = 0.0f;
        }

        // Set after the revive carry above reads the old value, so these two steps must stay in
        // this order.
        mMissionPlayTime = Time.time;

        //score achieved
        if (typeIs == "TRY AGAIN")
        {
            LastScoreAchieved = 0;
        }
        else {
            LastScoreAchieved = GetLastScoreAchieved();
        }
        
        // Baseline for GetStarsCollected, taken on every kind of start.
        starsBeforeMission = PlayerPrefs.GetInt("stars");

        PublishingService.Instance.LogEvent("missionStarted", new Dictionary<string, object>
        {
            {"isTutorial", false},
            {"missionID", tempMissionID},
            {"missionName", tempMissionName},
            {"missionStartedType", missionStartedType},
            {"missionType", Manager.instance.missionType},
            {"skinName", Manager.instance.BALL_NAME[Manager.instance.currentBalls]},
            {"skinNameHoop", Manager.instance.HOOP_NAME[Manager.instance.currentHoop]},
            {"userLevel", GetBestScore()},
            {"userScore", LastScoreAchieved},
            {"userXP", GetAllStarsCollected()}
        });
    }

    //call when the mission went back to the menu or next level OR if the player is on GameOverscreen
    private void OnMissionFailed(string failType)
    {
        // Logged and counted only while isMissionAbandoned is false, which each mission start
        // sets.
        if (isMissionAbandoned == false)
        {
            PublishingService.Instance.LogEvent("missionFailed", new Dictionary<string, object>
                {
                    {"failType", failType},
                    {"isTutorial", false},
                    {"missionID", tempMissionID},
                    {"missionName", tempMissionName},
                    {"missionStartedType", missionStartedType},
                    {"missionPlayTime", CalculateMissionPlayTime()},
                    {"missionType", Manager.instance.missionType},
                    {"obstacleName", GetObstacleName()},
                    {"obstacleNumber", obstacleNumber},
                    {"skinName", Manager.instance.BALL_NAME[Manager.instance.currentBalls]},
                    {"skinNameHoop", Manager.instance.HOOP_NAME[Manager.instance.currentHoop]},
                    {"userLevel", GetBestScore()},
                    {"userScore", Manager.instance.score},
                    {"userXP", GetStarsCollected()}
                });

            // Failures and completions both add to the game-over counts.
            SetCountGameOver();
        }
    }

    //call when the mission is Complete
    private void OnMissionCompleted()
    {

        PublishingService.Instance.LogEvent("missionCompleted", new Dictionary<string, object>
        {
            {"isTutorial", false},
            {"missionID", tempMissionID},
            {"missionName", tempMissionName},
            {"missionStartedType", missionStartedType},
            {"missionPlayTime", CalculateMissionPlayTime()},
            {"missionType", Manager.instance.missionType},
            {"obstacleName", GetObstacleName()},
            {"obstacleNumber", obstacleNumber},
            {"skinName", Manager.instance.BALL_NAME[Manager.instance.currentBalls]},
            {"skinNameHoop", Manager.instance.HOOP_NAME[Manager.instance.currentHoop]},
            {"userLevel", GetBestScore()},
            {"userScore", Manager.instance.score},
            {"userXP", GetStarsCollected()}
        });

        SetCountGameOver();
    }

    //call for every button click on menu system
    private void OnUiButtonClick(ClickInfo clickInfo)
    {
        // Button clicks and popups are both logged as "uiInteraction" with the same fields.
        var m_Params = new Dictionary<string, object>
        {
            {"UIAction", clickInfo.UIAction},
            {"UILocation", clickInfo.UILocation},
            {"UIName", clickInfo.UIName},
            {"UIType", clickInfo.UIType},
            {"userLevel", GetBestScore()},
            {"userScore", GetLastScoreAchieved()},
            {"userXP", GetAllStarsCollected()}
        };


        PublishingService.Instance.LogEvent("uiInteraction", m_Params);
    }

    //call for every popup open event
    void OnUiPopupOpen(PopupInfo popupInfo)
    {
        var m_Params = new Dictionary<string, object>
        {
            {"UIAction", popupInfo.UIAction},
            {"UILocation", popupInfo.UILocation},
            {"UIName", popupInfo.UIName},
            { "UIType", popupInfo.UIType},
            {"userLevel", GetBestScore()},
            {"userScore", GetLastScoreAchieved()},
            {"userXP", GetAllStarsCollected()}
        };


        PublishingService.Instance.LogEvent("uiInteraction", m_Params);
    }

    //call for every RV impression
    private void OnRvImpression(RvInfo rvInfo)
    {
        var m_Params = new Dictionary<string, object>
        {
            {"location", rvInfo.Location},
            {"missionName", GetMissionName().ToString()},
            {"missionType", "endless"},
            {"rvAvailable", CheckIsRvAvailable(rvInfo.IsRvAvailable)},
            {"rvType", rvInfo.RvType},
            {"userLevel", GetBestScore()},
            {"userScore", Manager.instance.score},
            {"userXP", GetStarsCollectedInRun()}
        };

        PublishingService.Instance.LogEvent("rvImpression", m_Params);
    }

    //call for every successful RV impression
    private void OnRvWatched(RvInfo rvInfo)
    {
        var m_Params = new Dictionary<string, object>
        {
            {"location", rvInfo.Location},
            {"missionName", GetMissionName().ToString()},
            {"missionType", "endless"},
            {"rvType", rvInfo.RvType},
            {"userLevel", GetBestScore()},
            {"userScore", Manager.instance.score},
            {"userXP", GetStarsCollectedInRun()}
        };

        PublishingService.Instance.LogEvent("rvWatched", m_Params);
    }

    //call when new skin is unlocked
    private void OnSkinUnlocked(AchieveInfo achieveInfo)
    {

        // Raised and saved before the event is built, so the first unlock in a fresh install sends
        // "1".
        achievementID += 1;

        PlayerPrefs.SetInt("achievementID", achievementID);

        // The reward nests one item of amount 1 inside rewardProducts.items.
        var m_Params = new Dictionary<string, object>
        {
            {"achievementID", achievementID.ToString()},
            {"achievementName", achieveInfo.AchievementName},
            {"reward", new Dictionary<string, object>
                {
                    {"rewardName",achieveInfo.RewardName },
                    {"rewardProducts", new Dictionary<string, object>
                        {
                            {"items", new Dictionary<string, object>[]
                                {
                                    new Dictionary<string, object>
                                    {
                                        {"item", new Dictionary<string, object>
                                            {
                                                {"itemAmount", 1},
                                                {"itemName", achieveInfo.ItemName},
                                                {"itemType", achieveInfo.ItemType}
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            },
            {"skinName", Manager.instance.BALL_NAME[Manager.instance.currentBalls]},
            {"skinNameHoop", Manager.instance.HOOP_NAME[Manager.instance.currentHoop]},
            {"userLevel", GetBestScore()},
            {"userScore", Manager.instance.score},
            {"userXP", GetStarsCollectedInRun()}
        };

        PublishingService.Instance.LogEvent("achievement", m_Params);
    }

    //Increments the Mission ID
    private void SetMissionID()
    {
        missionID = missionID + 1;

        // Saved at once so the count carries over to later sessions.
        PlayerPrefs.SetInt("missionID", missionID);
    }

    //Return Mission ID
    private int GetMissionID()
    {
        return missionID;
    }

    //Increments the Mission Name
    private void SetMissionName()
    {
        missionName = missionName + 1;

        PlayerPrefs.SetInt("missionName", missionName);
    }

    //Return Mission Name
    private int GetMissionName()
    {
        return missionName;
    }

    //Return best score
    private int GetBestScore()
    {
        return PlayerPrefs.GetInt("bestScore");
    }

    //Return if RV is included (1) or not (0)
    private int CheckIsRvAvailable(bool IsRvAvailable)
    {
        if (IsRvAvailable == true)
        {
            return 1;
        }

        return 0;
    }

    //Return Score Achieved at the moment
    private int GetLastScoreAchieved()
    {
        return Manager.instance.lastScore;
    }
        
    //stars collected 
    private int GetStarsCollected()
    {
        // With 120 stars now and 100 at mission start, this returns 20; GetStarsCollectedInRun
        // uses the "new"-start baseline instead, and GetAllStarsCollected returns the raw total.
        return PlayerPrefs.GetInt("stars") - starsBeforeMission;
    }

    //stars collected upon preparing of new mission
    private int GetStarsCollectedInRun()
    {
        return PlayerPrefs.GetInt("stars") - starsBeforeNewMission;
    }

    //return all stars collected till the methid is called
    private int GetAllStarsCollected()
    {
        return PlayerPrefs.GetInt("stars");
    }

    //Calculate lenght of mission
    private int CalculateMissionPlayTime()
    {
        //set the playing time 
        mMissionPlayTime = Time.time - mMissionPlayTime; // stops the timer

        //return totaltime
        return Mathf.RoundToInt((mMissionPlayTime + mPreRevivePlayTime) * 1000);
    }

    /// <summary>
    /// Obstacle Name return e.g. 2 hoops, both left, Fixed
    /// </summary>
    private string GetObstacleName()
    {
        // With moveType 0, currentSide 1 and hoopsOut 2 this gives "2 Fixed Hoops - Right Side"; a
        // moveType or side other than 0 or 1 adds nothing.
        obstacleName = string.Empty;

        if (moveType == 0)
        {
            obstacleName = obstacleName + " Fixed Hoops - ";
        }
        if (moveType == 1)
        {
            obstacleName = obstacleName + " " + movingType + " Moving Hoops - ";
        }
        if (currentSide == 0)
        {
            obstacleName = obstacleName + "Left Side";
        }
        if (currentSide == 1)
        {
            obstacleName = obstacleName + "Right Side";
        }

        return hoopsOut.ToString() + obstacleName;
    }

    private void OnShowHoops(int currentSide, int moveType, int hoopsOut, string moving_Type)

    {
        this.currentSide = currentSide;
        this.moveType = moveType;
        this.hoopsOut = hoopsOut;
        this.movingType = moving_Type;

        // Counts hoop sets shown since the start; a "new" start resets it to 0, a revive or replay
        // to 1.
        obstacleNumber = obstacleNumber + 1;

    }

    private void SetCountGameOver()
    {
        countGameOver_All = countGameOver_All + 1;
        countGameOver_CurrentSession = countGameOver_CurrentSession + 1;

        PlayerPrefs.SetInt("countGameOver_CurrentSession", countGameOver_CurrentSession);
        PlayerPrefs.SetInt("countGameOver_All", countGameOver_All);

        // Ready at exactly the fifth game over overall, and after that whenever this session has
        // had two or more: a total of 8 with one this session is not ready, with two it is.
        if ((countGameOver_All == 5))
        {
            NativeCampaignStatus.Instance.NativeCampaignReady = true;
        }
        else if ((countGameOver_All >= 5) && (countGameOver_CurrentSession >= 2))
        {
            NativeCampaignStatus.Instance.NativeCampaignReady = true;
        }
    }
}
