/*
 * Runs a round of zombie waves across a set of lanes and ends it with scoring and saving. Start
 * picks a round id, and launchNewRound shows the mission screen and any tutorial, then enables
 * controls. It then either waits for cubeDestroyed after spawning a start cube, or goes straight
 * to launchNewRoundEnd, which calls setNewRound to initialise every lane. Lanes report back
 * through setLaneWaveComplete and setLaneCleared, and launchNewWave advances per-lane wave
 * counters that decide when nurses and the boss lane join. When every lane is done, or the 10 s
 * poll finds nothing left, roundComplete fires RoundOver, and RoundComplete records sensor data,
 * saves and shows the score screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class RoundManager : MonoBehaviour
{

    //Array of statically loaded mobs
    public MobInformation[] staticMobs;
    public MobInformation[] staticBosses;
    public MobInformation[] staticNurses;

    //Delegates for event handling
    public delegate void RoundCompleteHandleEvent();
    public event RoundCompleteHandleEvent roundComplete;

    //Round information for current round run (used by external objects)
    public RoundInformation roundInformation;
    public LaneController[] lanes;
    public LaneController[] nurseLanes;
    /// <summary>
    /// Maps each started lane to its LaneState; filled by setNewRound and read by both completion
    /// checks.
    /// </summary>
    private Hashtable lanesState = new Hashtable();

    //Config manager
    public GameDesignConfigManager configManager;

    //Boss Checking
    int bossWaveIndex = -1;
    /// <summary>
    /// Round ids in which the boss lane plays; reset to -1 in Awake, then replaced by the boss
    /// lane's own array.
    /// </summary>
    int[] bossRoundId = new int[2];

    //Lane wave checking
    private Dictionary<LaneController, int> laneWavesStates = new Dictionary<LaneController, int>();
    /// <summary>
    /// Wave indexes that have already sent nurses, so each index sends them at most once;
    /// laneWavesStates above counts waves launched per non-boss lane, starting at -1.
    /// </summary>
    private List<int> alreadyReachedWave = new List<int>();

    //Lane wave checking for boss
    private Dictionary<LaneController, int> laneWavesStatesForBoss = new Dictionary<LaneController, int>();

    //Score screen
    public GameObject scoreGUIPrefab;

    //HUD
    private GameObject hudSystem;

    private vp_FPSPlayer m_Player;
    private vp_FPSCamera m_camera;
    private DataManager dataManager;
    private PlayerDataManager playerDataManager;
    private ScoreManager scoreManager;
    private PlayerStatusManager playerStatusManager;
    private GyroController gyroController;
    private SensorManager sensorManager;

    //Tutorial manager
    private TutoManager tutoManager;

    /// <summary>
    /// Set when the boss lane is launched and never cleared here, so the boss lane is started at
    /// most once for this component's lifetime.
    /// </summary>
    private bool hasReachedBoss;

    //Sensor variables
    private int headshotStreak;
    private int dismemberStreak;

    //Starting cube
    public Transform cubeToStartPos;
    public GameObject cubeToStartPrefab;
    private GameObject cubeToStart;
    /// <summary>
    /// Guards RoundComplete, so repeated roundComplete raises save and show the score only once.
    /// </summary>
    private bool alreadyComplete;

    //MissionScreen
    public GameObject missionScreenGUIPrefab;
    public GameObject shootToStartPrefab;
    private GameObject shootToStart;

    //Save load
    private int currentLevelId;
    /// <summary>
    /// Round id handed from launchNewRound to setNewRound across the start-cube wait; -2 means
    /// advance by one.
    /// </summary>
    private int newRoundIdToSet;

    //Buttons
    public EasyButton fireButton;
    public EasyButton reloadButton;
    public EasyJoystick currentCameraJoystick;

    public enum LaneState
    {
        STARTED,
        PAUSED,
        COMPLETE,
        CLEARED
    }

    void Awake()
    {
        //Clean array if new round has been kept and replayed
        for (int i = 0; i < bossRoundId.Length; i++)
        {
            bossRoundId[i] = -1;
        }

        //Do it before the start because of the override load
        configManager = FindObjectOfType(typeof(GameDesignConfigManager)) as GameDesignConfigManager;

        //Initialize lanes strange values
        for (int j = 0; j < lanes.Length; j++)
        {
            // Boss lanes get no wave counter, so they never hold back the nurse or boss checks.
            if (!lanes[j].isBossLane) laneWavesStates.Add(lanes[j], -1);
            if (!lanes[j].isBossLane) laneWavesStatesForBoss.Add(lanes[j], -1);
        }

        dataManager = DataManager.GetInstance();
        sensorManager = SensorManager.GetInstance();
        // The kept round id becomes the starting id; -1 here plus the -2 request from Start makes
        // setNewRound begin at round 0.
        roundInformation.currentRoundId = dataManager.roundIdToKeep;
        playerDataManager = dataManager.getPlayerDataManager();
        scoreManager = dataManager.getScoreManager();
        gyroController = FindObjectOfType(typeof(GyroController)) as GyroController;
        tutoManager = FindObjectOfType(typeof(TutoManager)) as TutoManager;

        foreach (LaneController lc in lanes)
        {
            // Only the first boss lane found supplies bossWaveIndex and bossRoundId, and the array
            // is shared by reference with that lane.
            if (lc.isBossLane)
            {
                bossWaveIndex = lc.bossWaveIndex;
                bossRoundId = lc.bossRoundId;
                break;
            }
        }
    }

    /// <summary>
    /// Polled every 10 s as a fallback. When no lane has living mobs or mobs still to send (a lane
    /// between two waves or in a wave), the round ends, even if lane states were never set to CLEARED.
    /// </summary>
    void checkForAvailableZombies()
    {
        bool roundCompleteCondition = true;
        foreach (LaneController lc in lanes)
        {
            LaneState state = (LaneState)lanesState[lc];
            // A boss lane still STARTED does not block, but one with living mobs does; COMPLETE
            // lanes block only while mobs are alive.
            if (lc.getLivingMobs().Count > 0 || state == LaneState.PAUSED || (state == LaneState.STARTED && !lc.isBossLane))
            {
                roundCompleteCondition = false;
                break;
            }
        }

        if (roundCompleteCondition && roundComplete != null)
        {
            roundComplete();
            // Polling stops after the first completion; the event fires only when a handler is
            // attached, and setNewRound attaches RoundOver.
            this.CancelInvoke("checkForAvailableZombies");
        }
    }

    // Use this for initialization
    void Start()
    {
        //Get GUI elements
        hudSystem = GameObject.FindGameObjectWithTag("[GUI]Hud");

        //Get Protoype components
        m_Player = FindObjectOfType(typeof(vp_FPSPlayer)) as vp_FPSPlayer;
        playerStatusManager = m_Player.GetComponent<PlayerStatusManager>();
        m_camera = FindObjectOfType(typeof(vp_FPSCamera)) as vp_FPSCamera;

        // With a missing or disabled config manager the kept round id decides; otherwise the test
        // round id in gdValuesForTest does.
        if (configManager == null || !configManager.enabled)
        {
            if (dataManager.roundIdToKeep != -1)
            {
                if (configManager != null)
                    configManager.gdValues.roundId = dataManager.roundIdToKeep;
                StartCoroutine("launchNewRound", dataManager.roundIdToKeep);
            }
            else
            {
                // -2 tells setNewRound to increment the current id rather than set it.
                StartCoroutine("launchNewRound", -2);
            }
        }
        else
        {
            StartCoroutine("launchNewRound", roundInformation.gdValuesForTest.roundId);
        }
    }

    public void StopAISounds()
    {
        foreach (LaneController lc in lanes)
            lc.stopZombieSounds();
    }

    //Methods
    public RoundInformation getRoundInformation()
    {
        return roundInformation;
    }

    public void setLaneWaveComplete(LaneController lane, bool allWavesComplete, bool currentWaveCleared)
    {
        if (lanesState.ContainsKey(lane))
        {
            // A lane with waves left is PAUSED, which keeps the round open in both completion
            // checks; the next wave is queued only when the current one was also cleared.
            lanesState[lane] = allWavesComplete ? LaneState.COMPLETE : LaneState.PAUSED;
            if (!allWavesComplete && currentWaveCleared)
                StartCoroutine("launchNewWave", lane);
        }
        else
        {
            Debug.Log("[ERROR] Impossible to find lane ");
        }
    }

    public void setLaneCleared(LaneController lane)
    {
        bool roundCompleteCondition = true;
        // Writing through the indexer adds the lane if it was missing. The round ends only when
        // every lane in lanesState is CLEARED, including boss lanes that setNewRound set CLEARED.
        lanesState[lane] = LaneState.CLEARED;
        foreach (System.Collections.DictionaryEntry de in lanesState)
        {
            if ((LaneState)de.Value != LaneState.CLEARED)
            {
                roundCompleteCondition = false;
                break;
            }
        }

        if (roundCompleteCondition)
            if (roundComplete != null)
                roundComplete();
    }

    private bool allLanesReachedNurseWave(LaneController lane)
    {
        bool allReached = true;
        // Nurses come only on waves flagged 1 in nursesWavePop. They come once every lane that has
        // started is at or past this lane's wave index. A round file saved without its waves has none.
        if ((roundInformation.gdValuesForTest.nursesWavePop != null && roundInformation.gdValuesForTest.nursesWavePop.Length > lane.getCurrentLaneWavesInfo().currentWaveIndex)
        && (roundInformation.gdValuesForTest.nursesWavePop[lane.getCurrentLaneWavesInfo().currentWaveIndex] == 1)
        && (!alreadyReachedWave.Contains(lane.getCurrentLaneWavesInfo().currentWaveIndex)))
        {
            int currentWaveIndex = lane.getCurrentLaneWavesInfo().currentWaveIndex;
            // Lanes still at -1 have launched no wave and are ignored; e.g. with this lane at
            // index 2, a lane whose counter is 1 holds the nurses back, while counters 2 and 3 do
            // not.
            foreach (int otherWaveNumber in laneWavesStates.Values)
            {
                if (otherWaveNumber != -1 && otherWaveNumber < currentWaveIndex)
                {
                    allReached = false;
                    break;
                }
            }
        }
        else
        {
            allReached = false;
        }

        return allReached;
    }

    private bool allLanesReachedBossWave(LaneController lane)
    {
        bool allLanesReached = true;

        //Check with round id for doing this test
        bool checkThisRound = false;
        // Boss arrival is tested only in rounds listed in bossRoundId.
        for (int i = 0; i < bossRoundId.Length; i++)
        {
            if (roundInformation.currentRoundId == bossRoundId[i])
            {
                checkThisRound = true;
                break;
            }
        }

        if (!checkThisRound)
            return false;

        foreach (KeyValuePair<LaneController, int> pair in laneWavesStatesForBoss)
        {
            // Each non-boss lane needs counter + 1 to reach bossWaveIndex: with bossWaveIndex 3,
            // counters of 2 pass, while a counter of 1 gives 2 and blocks.
            if ((pair.Value + 1) < bossWaveIndex && !pair.Key.isBossLane)
            {
                allLanesReached = false;
                break;
            }
        }

        return allLanesReached;
    }

    private IEnumerator launchNewWave(LaneController lane)
    {
        if (!lane.isBossLane)
        {
            // Counters move first, so this lane's new wave counts in the nurse and boss checks
            // below.
            laneWavesStates[lane]++;
            laneWavesStatesForBoss[lane]++;
        }

        bool canSendNurse = allLanesReachedNurseWave(lane);
        if (canSendNurse)
        {
            // The index is recorded here even when gdValuesForTest is null and no nurse is sent.
            alreadyReachedWave.Add(lane.getCurrentLaneWavesInfo().currentWaveIndex);
        }

        bool canSendBoss = allLanesReachedBossWave(lane);

        // Without the round's design values the waves are spaced by the round information's own delay.
        if (roundInformation.gdValuesForTest == null)
        {
            yield return new WaitForSeconds(roundInformation.timeBetweenRounds);
        }
        else
        {
            if (canSendNurse)
            {
                // Random.Range with int bounds excludes the upper bound, so any nurse lane can be
                // picked.
                LaneController chosenLane = nurseLanes[UnityEngine.Random.Range(0, nurseLanes.Length)];
                chosenLane.Init(roundInformation, staticNurses, false);
            }

            if (canSendBoss && !hasReachedBoss)
            {
                hasReachedBoss = true;

                //Start the boss lane
                LaneController bossLane = null;
                // Without a break, the last boss lane in the array is the one used.
                foreach (LaneController lanecontroller in lanes)
                {
                    if (lanecontroller.isBossLane)
                    {
                        bossLane = lanecontroller;
                    }
                }

                if (bossLane != null)
                    bossLane.Init(roundInformation, staticBosses, true);
            }

            yield return new WaitForSeconds(roundInformation.gdValuesForTest.delayBetweenWaves);
        }

        //Init next wave
        lane.Init(roundInformation, staticMobs, false);
        // The lane is marked STARTED again only after the delay, so it stays PAUSED and the round
        // stays open during the wait.
        lanesState[lane] = LaneState.STARTED;
    }

    private void RoundOver()
    {
        StartCoroutine("RoundComplete");
    }

    public void setHeadshotStreak(int offset)
    {
        // Any non-zero offset adds one to the streak, whatever its value; zero resets it and
        // cancels the streak sensor data. Three hits in a row report 3.
        if (offset == 0)
        {
            headshotStreak = 0;
            sensorManager.cancelSensorData(SensorType.MOB_HEADSHOT_STREAK);
        }
        else
        {
            headshotStreak++;
            sensorManager.addSensorData(new SensorData(SensorType.MOB_HEADSHOT_STREAK, headshotStreak));
        }
    }

    /// <summary>
    /// Same counting rule as setHeadshotStreak, applied to dismemberments.
    /// </summary>
    public void setDismemberStreak(int offset)
    {
        if (offset == 0)
        {
            dismemberStreak = 0;
            sensorManager.cancelSensorData(SensorType.MOB_DISMEMBER_STREAK);
        }
        else
        {
            dismemberStreak++;
            sensorManager.addSensorData(new SensorData(SensorType.MOB_DISMEMBER_STREAK, dismemberStreak));
        }

    }

    private IEnumerator RoundComplete()
    {
        if (alreadyComplete)
            yield break;
        alreadyComplete = true;
        // -1 when the level has no saved player data; otherwise the stored score for this round,
        // passed to the score screen if no new high score is set.
        int oldScore = playerDataManager.getPlayerDataForLevel(currentLevelId) != null ? playerDataManager.getPlayerDataForLevel(currentLevelId).levelRoundScores[roundInformation.currentRoundId] : -1;

        //Sensor data score
        float playerHP = playerStatusManager.getCurrentStatusInfo().health;
        // The end health is sent as both the max and the min end-of-level HP sensor value.
        sensorManager.addSensorData(new SensorData(SensorType.ENDLEVEL_HPMAX, playerHP));
        sensorManager.addSensorData(new SensorData(SensorType.ENDLEVEL_HPMIN, playerHP));

        int nbShotReceivedByMobs = 0;
        foreach (LaneController lc in lanes)
        {
            nbShotReceivedByMobs += lc.nbShotReceived;
        }

        sensorManager.addSensorData(new SensorData(SensorType.GUNSLINGER, playerStatusManager.nbWeaponChange));

        // Accuracy is shots received by all lanes' mobs divided by shots the player fired, as a
        // float: 30 over 60 gives 0.5.
        sensorManager.addSensorData(new SensorData(SensorType.SHOOT_ACCURACY, (float)nbShotReceivedByMobs / m_Player.nbShotGiven));

        // NO_HURT is compared with EQUALS against nbTimesHurt, which counts every damage call
        // while alive.
        sensorManager.addSensorData(new SensorData(SensorType.NO_HURT, playerStatusManager.nbTimesHurt, SensorOperandType.EQUALS));

        // Stored before the delay; the next Awake reads it back as the starting round id.
        DataManager.GetInstance().roundIdToKeep = roundInformation.currentRoundId;
        yield return new WaitForSeconds(1.5f);
        m_camera.displayGUI = false;
        m_camera.StopCameraAndDisable();
        m_Player.LockCursor = false;
        m_Player.wonRound = true;
        hudSystem.SetActiveRecursively(false);

        SensorPlayerInformation[] playerSavedDataResult = playerDataManager.getCurrentSensorSavedData(
            dataManager.currentLevelId,
            roundInformation.currentRoundId).playerSensor;

        // Counts objectives already completed in the previously saved sensor data for this level
        // and round; the total is passed to saveLevelData as the saved stars.
        int starsSaved = 0;
        foreach (SensorPlayerInformation spi in playerSavedDataResult)
        {
            if (sensorManager.isObjectiveCompletedInSaveData(spi.id))
            {
                starsSaved++;
            }
        }
        // Returns whether the score is a new high score, which decides whether the score screen
        // also gets the old best.
        bool newHighScore = playerDataManager.saveLevelData(
            dataManager.currentLevelId,
            roundInformation.currentRoundId,
            scoreManager.getCurrentScore(),
            sensorManager,
            starsSaved,
            scoreManager.getGoldEarned());

        dataManager.saveAchievements();

        GameObject scoreGui = (GameObject)Instantiate(scoreGUIPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        scoreGui.GetComponent<ScoreGUIManager>().newHighScore = newHighScore;

        if (!newHighScore)
        {
            scoreGui.GetComponent<ScoreGUIManager>().oldBestScore = oldScore;
        }


    }

    private IEnumerator launchNewRound(int roundIdToSet)
    {
        // Kept for launchNewRoundEnd, which may run much later, after the start cube is shot.
        newRoundIdToSet = roundIdToSet;
        currentLevelId = dataManager.currentLevelId;

        yield return new WaitForSeconds(0.25f);
        GameObject missionScreen = (GameObject)Instantiate(missionScreenGUIPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);

        MissionScreenGUI missionGUI = missionScreen.GetComponent<MissionScreenGUI>();

        // Yielding 0 waits one frame per loop until the mission screen closes.
        while (missionGUI.isDisplayed)
        {
            yield return 0;
        }
        if (currentLevelId == 0 || currentLevelId == 1)
        {
            // Tutorials appear only in levels 0 and 1 and are keyed on
            // roundInformation.currentRoundId before setNewRound changes it: level 1 shows BIKER
            // and CLEANER for rounds 0 and 1, and level 0 shows THROWER, SOLDIER and NURSE for
            // rounds 2 to 4.
            switch (roundInformation.currentRoundId)
            {
                case 0:
                    if (currentLevelId == 1)
                    {
                        tutoManager.activateTuto(TutoType.BIKER);
                    }
                    break;
                case 1:
                    if (currentLevelId == 1)
                    {
                        tutoManager.activateTuto(TutoType.CLEANER);
                    }
                    break;
                case 2:
                    if (currentLevelId == 0)
                    {
                        tutoManager.activateTuto(TutoType.THROWER);
                    }
                    break;
                case 3:
                    if (currentLevelId == 0)
                    {
                        tutoManager.activateTuto(TutoType.SOLDIER);
                    }
                    break;
                case 4:
                    if (currentLevelId == 0)
                    {
                        tutoManager.activateTuto(TutoType.NURSE);
                    }
                    break;
            }

            while (tutoManager.IsDisplayed())
            {
                yield return 0;
            }
        }
        //////UNBLOCK SHOOT Buttons
        reloadButton.enable = true;
        fireButton.enable = true;
        currentCameraJoystick.enable = true;

        (FindObjectOfType(typeof(AchievementManager)) as AchievementManager).LevelStarted();
        (m_Player.GetComponent<vp_FPSCrosshair>()).enabled = true;
        gyroController.stopWaitForRoundStart();
        yield return new WaitForSeconds(1.1f);

        //Play first round with cube
        if (!dataManager.StandAloneVersion)
        {
            // The round then waits for cubeDestroyed; the spawned CubeToStart is given this
            // manager as roundManager, and the camera is stopped until then.
            cubeToStart = (GameObject)Instantiate(cubeToStartPrefab, cubeToStartPos.position, UnityEngine.Quaternion.identity);
            cubeToStart.GetComponent<CubeToStart>().roundManager = this;
            cubeToStart.transform.Rotate(90, 180, 0);
            shootToStart = (GameObject)Instantiate(shootToStartPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            m_camera.StopCamera(null, false);
        }
        else
        {
            // The standalone build skips the cube and goes straight on.
            StartCoroutine("launchNewRoundEnd");
        }
    }

    private IEnumerator launchNewRoundEnd()
    {
        if (!dataManager.StandAloneVersion)
        {
            // Removes the shoot-to-start prompt; the ammo refill below also runs only on the
            // non-standalone path.
            UnityEngine.Object.Destroy(shootToStart);
        }
        yield return new WaitForSeconds(roundInformation.timeBetweenRounds);
        if (!dataManager.StandAloneVersion)
        {
            m_Player.Reload(m_Player.CurrentShooter.AmmoMaxCount);
            m_Player.usedSecondCharger = false;
        }
        setNewRound(newRoundIdToSet);
    }

    public void cubeDestroyed()
    {
        StartCoroutine("launchNewRoundEnd");
    }

    public void setNewRound(int roundIdToSet)
    {
        // Polling starts 10 s after each round begins and repeats every 10 s until
        // checkForAvailableZombies cancels it.
        this.InvokeRepeating("checkForAvailableZombies", 10.0f, 10.0f);
        // Removing first leaves a single RoundOver subscription however many rounds start;
        // removing a handler that is not attached does nothing.
        roundComplete -= new RoundCompleteHandleEvent(RoundOver); //Purify the list
        roundComplete += new RoundCompleteHandleEvent(RoundOver);

        if (roundIdToSet != -2)
        {
            roundInformation.currentRoundId = roundIdToSet;
        }
        else
        {
            // -2 advances from the current id: -1 becomes 0, and 3 becomes 4.
            roundInformation.currentRoundId++;
        }

        int roundId = roundInformation.currentRoundId;
        roundInformation.gdValuesForTest = configManager.loadRound(roundId);

        foreach (LaneController lc in lanes)
        {
            // Non-boss lanes, and any boss lane whose rounds include this one, start with the
            // regular mobs and are marked STARTED.
            if (!lc.isBossLane || (lc.isBossLane && isRoundForBossLane(lc.bossRoundId, roundId)))
            {
                lc.Init(roundInformation, staticMobs, false);
                if (!lanesState.ContainsKey(lc))
                    lanesState.Add(lc, LaneState.STARTED);
                lanesState[lc] = LaneState.STARTED;
            }
            else if (lc.isBossLane && !isRoundForBossLane(lc.bossRoundId, roundId)) // Another boss lane running
            {
                // Boss lanes for other rounds count as CLEARED, so setLaneCleared can still
                // complete the round.
                lanesState[lc] = LaneState.CLEARED;
            }
        }
    }

    public bool isRoundForBossLane(int[] roundIds, int roundIdToTest)
    {
        // Linear membership test; an empty array matches nothing.
        for (int i = 0; i < roundIds.Length; i++)
        {
            if (roundIdToTest == roundIds[i])
            {
                return true;
            }
        }

        return false;
    }
}
