/*
 * Tracks achievement progress from sensor events and shows a banner when an achievement is
 * reached. Awake loads saved totals into playerAchievements, whose entries line up by index with
 * achievementsStaticData. OnNewSensorData adds each matching event value, buffers the total in
 * tempValues and, on a first completion, fills the banner label and starts bannerDisplay.
 * LevelStarted must run first, since it builds the banner and fetches its tween, label and audio.
 * Buffered totals are written only by saveAchievementData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
    private static AchievementManager instance;

    public SensorInformation[] achievementsStaticData;
    public SensorPlayerInformation[] playerAchievements;
    public NGUITweenAnimation achievementTween;
    public UILabel achievementLabel;
    public UILabel achievementLegend;
    public GameObject achievementBannerPrefab;
    public GameObject achievementBanner;
    private LocalizationManager localizationManager;
    /// <summary>
    /// Anchor pair read from the tween in LevelStarted; kept because bannerDisplay swaps the
    /// tween's anchors to slide the banner back out.
    /// </summary>
    private Vector2 from, to;
    public UILabel[] labels;
    /// <summary>
    /// True while the banner is shown; a new achievement during that time does not replay the
    /// slide-in, it only restarts the hide timer.
    /// </summary>
    private bool isRunning;
    private AudioSource audioSource;
    private string path = string.Empty;
    Dictionary<int, float> tempValues = new Dictionary<int, float>();

    public static AchievementManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        localizationManager = DataManager.GetInstance().getLocalizationManager();
        // DataManager.es2Settings is created in DataManager's own Awake, so that DataManager must
        // wake before this line runs.
        path = DataManager.es2Settings.pcDataPath + "/achievements.txt";
        loadAchievementData();
    }

    public void LevelStarted()
    {
        achievementBanner = (GameObject)Instantiate(achievementBannerPrefab, Vector3.zero, Quaternion.identity);
        audioSource = achievementBanner.GetComponent<AudioSource>();
        achievementTween = achievementBanner.GetComponentInChildren<NGUITweenAnimation>();
        achievementTween.target = gameObject;

        from = achievementTween.anchorFrom;
        to = achievementTween.anchorTo;


        labels = achievementBanner.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            // Labels are matched by GameObject name; if one is missing, its field keeps whatever
            // it held before.
            if (label.gameObject.name == "Label-Ach")
            {
                achievementLabel = label;
            }
            else if (label.gameObject.name == "Label-AchLegend")
            {
                achievementLegend = label;
            }
        }
    }

    public void OnNewSensorData(SensorData data)
    {
        // Every achievement whose type equals the event type gets the value, so one event can
        // advance several. Example: total 7, threshold 10, event of 4 gives 11, which is buffered
        // and reported.
        for (int i = 0; i < achievementsStaticData.Length; i++)
        {
            if (achievementsStaticData[i].type == data.type)
            {
                playerAchievements[i].value += data.value;
                saveTempAchievementData(achievementsStaticData[i].id, playerAchievements[i].value);
                if (checkAchievement(achievementsStaticData[i], playerAchievements[i].value))
                {
                    achievementsStaticData[i].achievementDone = true;
                    // The threshold is passed into the localized text, and only the part before
                    // the first '$' is shown.
                    string text = localizationManager.GetText(achievementsStaticData[i].achievementName, "" + achievementsStaticData[i].value);
                    string[] parts = text.Split('$');
                    achievementLabel.text = parts[0];
                    if (!isRunning)
                    {
                                               
                        achievementTween.anchorTo = to;
                        achievementTween.anchorFrom = from;
                        achievementTween.play();
                        isRunning = true;
                    }
                    // Stopping first keeps a single timer running, so the banner stays up a full
                    // four seconds after the latest achievement.
                    StopCoroutine("bannerDisplay");
                    StartCoroutine("bannerDisplay");
                }
            }
        }
    }

    private void saveTempAchievementData(int id, float value)
    {
        if (!tempValues.ContainsKey(id))
        {
            tempValues.Add(id, value);
        }
        else
        {
            tempValues[id] = value;
        }
    }

    public void saveAchievementData()
    {
        if (tempValues != null)
        {
            foreach (KeyValuePair<int, float> temp in tempValues)
            {
                // Each id gets its own tag; id 3 is written as path + "?tag=ach-3".
                ES2.Save(temp.Value, path + "?tag=ach-" + temp.Key);
            }
        }
    }

    private void loadAchievementData()
    {
        // Totals start at zero and are overwritten only for ids with a saved tag; done flags are
        // recomputed from loaded totals.
        playerAchievements = new SensorPlayerInformation[achievementsStaticData.Length];
        for (int i = 0; i < playerAchievements.Length; i++)
        {
            playerAchievements[i] = new SensorPlayerInformation();
            playerAchievements[i].id = achievementsStaticData[i].id;
            playerAchievements[i].value = 0f;
        }
        if (ES2.Exists(path))
        {
            for (int i = 0; i < playerAchievements.Length; i++)
            {
                if (ES2.Exists(path+"?tag=ach-"+achievementsStaticData[i].id))
                {
                    playerAchievements[i].value = ES2.Load<float>(path + "?tag=ach-" + achievementsStaticData[i].id);
                    achievementsStaticData[i].achievementDone = checkAchievement(achievementsStaticData[i], playerAchievements[i].value);
                }
            }
        }
    }

    private bool checkAchievement(SensorInformation info, float value)
    {
        // True only once per achievement: after achievementDone is set it never reports again.
        // With threshold 10, a total of 10 qualifies, 9.5 does not.
        return !info.achievementDone && info.value <= value;
    }

    IEnumerator bannerDisplay()
    {
        audioSource.Play();
        yield return new WaitForSeconds(4);
        // Reverses the anchors so the same tween slides the banner out; OnNewSensorData restores
        // from and to before the next slide-in.
        Vector2 from = achievementTween.anchorFrom;
        Vector2 to = achievementTween.anchorTo;
        achievementTween.anchorTo = from;
        achievementTween.anchorFrom = to;
        achievementTween.play();
        isRunning = false;
        isGoingUp = true;
        yield return new WaitForSeconds(1);
    }


    private bool isGoingUp;
}
