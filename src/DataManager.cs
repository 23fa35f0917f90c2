/*
 * Keeps the game's persistent state in one object that survives scene loads: language, sound,
 * quality, pad mode, level and round progression, and shop purchases and equipment. Awake keeps
 * the first instance, destroys later copies, gathers sibling components and calls initParameters,
 * which creates es2Settings and loads saved values. Later setters save their value at once under a
 * tag of a file below pcDataPath. Other scripts reach it through GetInstance and use its getters
 * for the config, player data, score and localization managers.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public bool StandAloneVersion;
    public bool PremiumVersion;
    public bool DisableGyroscope;
    public static ES2Settings es2Settings;
    public GameObject splashScreenPrefab;
    private GameDesignConfigManager configManager;
    private PlayerDataManager playerDataManager;
    public int currentLevelId;
    private SplashScreen splashScreen;
    private ScoreManager scoreManager;
    private LocalizationManager localizationManager;
    private InAppManager inAppManager;
    public LanguageInformation[] languages;
    public CutSceneInformation[] cutScenes;
    /// <summary>
    /// Index of the round to play within currentLevelId; -1 means none chosen yet, which
    /// getCurrentSensorInformation reads as round 0.
    /// </summary>
    public int roundIdToKeep = -1;
    public string currentSceneLevel = string.Empty;
    /// <summary>
    /// Replaced in initParameters by the saved language or a system-language match.
    /// </summary>
    private string currentLangIdentifier = "french";
    public int lastLevelPlayed = -1;
    public int lastRoundPlayed = -1;
    public string lastSceneNamePlayed = "[LEVEL]-Hospital";
    /// <summary>
    /// Count of config levels whose isDisabled is false, computed once in Awake and used by
    /// SetNextRound to find the last level.
    /// </summary>
    private int realNumberOfActivatedLevels;
    public bool displayCommercialWithCredits;

    public bool IsIntroToSkip()
    {
        return skipIntro;
    }

    public void setIntroToSkip(bool b)
    {
        skipIntro = b;
    }

    public LocalizationManager getLocalizationManager()
    {
        return localizationManager;
    }

    private bool appTagActivated;


    public void setAppTagActivated()
    {
        appTagActivated = true;
    }

    public bool isAppTagStarted()
    {
        return appTagActivated;
    }
    private bool skipIntro;
    private static DataManager instance = null;
    CutSceneInformation currentCutScene;
 

    public CutSceneInformation getCurrentSceneToWatch()
    {
        return currentCutScene;
    }

    public void setCurrentCutScene(CutSceneIdentifier id)
    {
        // The first cut scene with a matching identifier wins; if none matches, currentCutScene
        // keeps its previous value.
        foreach (CutSceneInformation info in cutScenes)
        {
            if (info.identifier == id)
            {
                currentCutScene = info;
                break;
            }
        }
    }

    public void saveLanguage(LanguageInformation lang)
    {
        // currentLangIndex is not changed here; OnChangeLanguage sets it before calling.
        currentLangIdentifier = lang.identifier;
        localizationManager.setCurrentLanguage(lang);
        saveData(ElementsToSave.LANGUAGE);
    }

    public string getSavedLanguage(){
        return currentLangIdentifier;
    }

    int currentLangIndex;

    public bool isPadEnabled()
    {
        return padEnabled;
    }

    public QualityAppSettings getCurrentQualitySettings()
    {
        return qualitySettings;
    }

    public string FLURRY_API_KEY;

    void Awake()
    {
        // A later DataManager destroys its own GameObject, so the first instance stays the only
        // one.
        if (GetInstance() != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            qualitySettings = QualityAppSettings.HIGH;
            configManager = GetComponent<GameDesignConfigManager>();
            inAppManager = GetComponent<InAppManager>();
            // Purchases are set up only when PremiumVersion is off and an InAppManager component
            // exists.
            if (!PremiumVersion && inAppManager != null)
            {
                inAppManager.Init();
            }
            foreach (LevelInformation info in configManager.staticInfoValues)
            {
                if (!info.isDisabled)
                {
                    realNumberOfActivatedLevels++;
                }
            }
            playerDataManager = GetComponent<PlayerDataManager>();
            // The splash screen is created only if none exists yet, and it is told to load the
            // scene that is open now; else the one there is used.
            splashScreen = FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
            if (splashScreen == null)
            {
                GameObject splash = (GameObject)Instantiate(splashScreenPrefab, Vector3.zero, Quaternion.identity);
                splashScreen = splash.GetComponent<SplashScreen>();
                splashScreen.levelToLoad = Application.loadedLevelName;
            }
            scoreManager = GetComponent<ScoreManager>();
            // Runs last because loadEquipmentStatus inside it needs configManager.
            initParameters();
        }
    }

    public LanguageInformation getLanguage(string identifier)
    {
        foreach (LanguageInformation lang in languages)
        {
            if (lang.identifier == identifier)
            {
                return lang;
            }
        }
        return null;
    }

    public LanguageInformation getLanguage(int id)
    {
        foreach (LanguageInformation lang in languages)
        {
            if (lang.id == id)
            {
                return lang;
            }
        }
        return null;
    }


    private bool soundOn = true;

    private void saveData(ElementsToSave toSave)
    {
        // All settings share one file; each case writes a single tag, and OPTIONS writes nothing.
        string path = es2Settings.pcDataPath + "/saves.txt";
        switch (toSave)
        {
            case ElementsToSave.OPTIONS:
                break;
            case ElementsToSave.MUTE:
                ES2.Save<bool>(soundOn, path + "?tag=soundOn");
                break;
            case ElementsToSave.LANGUAGE:
                ES2.Save<string>(currentLangIdentifier, path + "?tag=language");
                break;
            case ElementsToSave.QUALITY:
                ES2.Save<int>((int)qualitySettings, path + "?tag=quality");
                break;
            case ElementsToSave.PAD:
                ES2.Save<bool>(padEnabled, path + "?tag=pad");
                break;
        }
    }

    public void SetNextRound()
    {
        // Example: with three rounds and roundIdToKeep 1, 2 < 3, so round 2 is chosen and the open
        // scene reloads through the splash with the intro skipped; at round 2, 3 < 3 fails.
        if (roundIdToKeep+1 < configManager.staticValues[currentLevelId].roundValues.Length)
        {
                roundIdToKeep++;
                lastRoundPlayed = roundIdToKeep;
                splashScreen.StartSplash(Application.loadedLevelName);
                configManager.gdValues.roundId = roundIdToKeep;
                setIntroToSkip(true);
        }
        else if (currentLevelId + 1 == realNumberOfActivatedLevels)
        {
            // Set before the credits load and not reset here.
            displayCommercialWithCredits = true;
            splashScreen.StartSplash("Credits");
        }
        else
        {
            splashScreen.StartSplash("LevelsPicker");
        }
    }

    public LevelInformation getLevelInformation(int levelId)
    {
        foreach (LevelInformation info in configManager.staticInfoValues)
        {
            if (info.levelId == levelId)
            {
                return info;
            }
        }
        return null;
    }

    public PlayerLevelInformation getPlayerDataForLevel(int levelId)
    {
        return playerDataManager.getPlayerDataForLevel(levelId);
    }

    public ScoreManager getScoreManager()
    {
        return scoreManager;
    }

    private bool backToLevels;

    public void goBackToLevels(bool b)
    {
        // Set and read only through these two methods in this class.
        backToLevels = b;
    }

    public bool isSetBackToLevels()
    {
        return backToLevels;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static bool testMode;

    private void initParameters()
    {
        es2Settings = new ES2Settings();
        es2Settings.encrypt = false;
        // Every save path in this class and in AchievementManager starts with the pcDataPath set
        // here.
        es2Settings.pcDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/MELVEDOR/OBDEREN";
        es2Settings.saveLocation = ES2.SaveLocation.PlayerPrefs;
        localizationManager = gameObject.GetComponent<LocalizationManager>();
        string path = es2Settings.pcDataPath + "/saves.txt";
        // Language order: the saved tag, else the system language if languages has an entry with
        // its enum name, such as "French", else "English".
        if (ES2.Exists(path + "?tag=language"))
        {
            currentLangIdentifier = ES2.Load<string>(path + "?tag=language");
        }
        else
        {
            string systemLanguage = Application.systemLanguage.ToString();
            currentLangIdentifier = "English";
            foreach (LanguageInformation language in languages)
            {
                if (language.identifier == systemLanguage)
                {
                    currentLangIdentifier = systemLanguage;
                    break;
                }
            }
        }
        // The HIGH value set in Awake stays unless a quality tag was saved.
        if (ES2.Exists(path + "?tag=quality"))
        {
            qualitySettings = (QualityAppSettings)ES2.Load<int>(path + "?tag=quality");
        }
        changeQuality(qualitySettings);
        // With a usable gyroscope the pad setting comes from the save, defaulting to off; without
        // one the pad is forced on and enablePad cannot change it.
        if (!DisableGyroscope && SystemInfo.supportsGyroscope)
        {
            if (ES2.Exists(path + "?tag=pad"))
            {
                padEnabled = ES2.Load<bool>(path + "?tag=pad");
            }
            else
            {
                padEnabled = false;
            }
        }
        else
        {
            padEnabled = true;
        }

        // languages must contain an entry for the chosen identifier, as its id is read without a
        // null check; that id becomes currentLangIndex.
        LanguageInformation lang = getLanguage(currentLangIdentifier);
        currentLangIndex = lang.id;
        localizationManager.setCurrentLanguage(lang);
        // loadEquipmentStatus must run first, because loadMyStuff marks equipped items in the
        // arrays it creates.
        loadEquipmentStatus();
        loadMyStuff();
    }

    public void changeQuality(QualityAppSettings settings)
    {
        // Uses the integer of the qualitySettings field as the Unity quality level index.
        QualitySettings.SetQualityLevel((int)qualitySettings);
    }

    /*
     * Method to change the quality in the options menu
     * */
    public void changeQuality()
    {
        // Steps through the enum by integer value: with three members and current value 2, 3 is
        // not below 3, so it wraps to FAST; the result is then applied and saved.
        if (((int)qualitySettings + 1) < System.Enum.GetValues(typeof(QualityAppSettings)).Length)
        {
            qualitySettings = qualitySettings + 1;
        }
        else
        {
            qualitySettings = QualityAppSettings.FAST;
        }
        changeQuality(qualitySettings);
        saveData(ElementsToSave.QUALITY);
    }

    private bool padEnabled;
    private QualityAppSettings qualitySettings;

    public void enablePad()
    {
        if (!DisableGyroscope && SystemInfo.supportsGyroscope)
        {
            // Toggles and saves only with a usable gyroscope; otherwise the pad stays on as
            // initParameters set it.
            padEnabled = !padEnabled;
            saveData(ElementsToSave.PAD);
        }
    }

    public LanguageInformation getCurrentLang()
    {
        // Looks the language up by id, so language ids are expected to match currentLangIndex
        // values.
        return getLanguage(currentLangIndex);
    }

    public static DataManager GetInstance()
    {
        return instance;
    }

    public bool hasToLoadContinue()
    {
        return true;
    }

    public GameDesignConfigManager getConfigManager()
    {
        return configManager;
    }

    public PlayerDataManager getPlayerDataManager()
    {
        return playerDataManager;
    }

    public SensorInformation[] getCurrentSensorInformation(int levelId, int roundId)
    {
        // A negative round id, such as the initial roundIdToKeep of -1, reads round 0.
        if (roundId < 0)
        {
            roundId = 0;
        }
        return configManager.staticValues[levelId].roundValues[roundId].staticSensorInformation;
    }

    public bool isSoundOn()
    {
        return soundOn;
    }

    public void setSoundOn(bool b)
    {
        loadSound(b);
        playerDataManager.saveSound(b);
    }

    public void setSoundOn()
    {
        loadSound(!soundOn);
        // soundOn already holds the toggled value after loadSound, so the new state is what gets
        // saved.
        playerDataManager.saveSound(soundOn);
    }

    public void loadSound(bool b)
    {
        // Mutes by setting the global listener volume to 0, not by stopping sources.
        AudioListener.volume = b ? 1 : 0;
        soundOn = b;
    }

    public LanguageInformation OnChangeLanguage()
    {
        // Advances with wraparound: with three languages, index 2 goes back to 0. The language is
        // then found by id, saved, and every RefreshableText in the scene redraws.
        if (currentLangIndex + 1 < languages.Length)
        {
            currentLangIndex++;
        }
        else
        {
            currentLangIndex = 0;
        }

        LanguageInformation language = getLanguage(currentLangIndex);
        saveLanguage(language);
        foreach(RefreshableText text in FindObjectsOfType(typeof (RefreshableText))){
            text.refreshText();
        }
        return language;
    }

    public AchievementManager achievementManager;

    public void saveAchievements()
    {
        // Nothing is written when no AchievementManager has been assigned.
        if (achievementManager != null)
        {
            achievementManager.saveAchievementData();
        }
    }

    ArmorType currentSavedBarrierType;
    WeaponType currentSavedLightWeaponType;
    WeaponType currentSavedHeavyWeaponType;
    ShopWeaponStatus[] weaponStatus;
    ShopArmorStatus[] armorStatus;

    public void equipNewArmor(ArmorType currentBarrierType)
    {
        currentSavedBarrierType = currentBarrierType;
        // All armor is cleared first so only entries of the chosen type end up equipped; the
        // choice is saved as an integer under the currentArmor tag.
        foreach (ShopArmorStatus status in armorStatus)
        {
            status.equiped = false;
        }
        foreach (ShopArmorStatus status in armorStatus)
        {
            if (status.armorType == currentBarrierType)
            {
                status.equiped = true;
            }
        }
        string path = es2Settings.pcDataPath+"/equipement.txt";
        ES2.Save<int>((int)currentBarrierType,path+"?tag=currentArmor");
    }

    public void equipNewWeapon(WeaponType light, WeaponType heavy)
    {
        currentSavedLightWeaponType = light;
        currentSavedHeavyWeaponType = heavy;
        // Same clear-then-mark pass for weapons; both the light and the heavy type are marked, and
        // each is saved under its own tag.
        foreach (ShopWeaponStatus status in weaponStatus)
        {
            status.equiped = false;
        }
        foreach (ShopWeaponStatus status in weaponStatus)
        {
            if (status.weaponType == light || status.weaponType == heavy)
            {
                status.equiped = true;
            }
        }
        string path = es2Settings.pcDataPath + "/equipement.txt";
        ES2.Save<int>((int)currentSavedLightWeaponType, path + "?tag=currentLightWeapon");
        ES2.Save<int>((int)currentSavedHeavyWeaponType, path + "?tag=currentHeavyWeapon");
    }

    private void loadMyStuff()
    {
        string path = es2Settings.pcDataPath + "/equipement.txt";
        if (ES2.Exists(path + "?tag=currentArmor"))
        {
            // Without a saved tag, currentSavedBarrierType keeps its default enum value, while the
            // weapon types fall back to WeaponType.NONE.
            currentSavedBarrierType = (ArmorType)ES2.Load<int>(path + "?tag=currentArmor");
        }

         currentSavedLightWeaponType = WeaponType.NONE;
         currentSavedHeavyWeaponType = WeaponType.NONE;
        if (ES2.Exists(path + "?tag=currentLightWeapon"))
        {
            currentSavedLightWeaponType = (WeaponType)ES2.Load<int>(path + "?tag=currentLightWeapon");
        }
        if (ES2.Exists(path + "?tag=currentHeavyWeapon"))
        {
            currentSavedHeavyWeaponType = (WeaponType)ES2.Load<int>(path + "?tag=currentHeavyWeapon");
        }
        // Only sets flags to true, relying on loadEquipmentStatus having just created every status
        // unequipped.
        for (int i = 0; i < weaponStatus.Length; i++)
        {
            if (weaponStatus[i].weaponType == currentSavedLightWeaponType || weaponStatus[i].weaponType == currentSavedHeavyWeaponType)
            {
                weaponStatus[i].equiped = true;
            }
        }

        for (int i = 0; i < armorStatus.Length; i++)
        {
            if (armorStatus[i].armorType == currentSavedBarrierType)
            {
                armorStatus[i].equiped = true;
            }
        }
    }

    public ArmorType getCurrentBarrierType()
    {
        return currentSavedBarrierType;
    }

    public WeaponType getCurrentLightWeaponType()
    {
        return currentSavedLightWeaponType;
    }

    public WeaponType getCurrentHeavyWeaponType()
    {
        return currentSavedHeavyWeaponType;
    }


    private void loadEquipmentStatus()
    {
        // One status per shop entry, typed by position plus one: entry 0 gets type 1, entry 1 type
        // 2. Bought flags then come from the saved arrays of type integers.
        weaponStatus = new ShopWeaponStatus[configManager.weaponShopStaticInfo.Length];
        armorStatus = new ShopArmorStatus[configManager.barrierShopStaticInfo.Length];
        string path = es2Settings.pcDataPath + "/equipement.txt";
        for (int i = 0; i < configManager.weaponShopStaticInfo.Length; i++)
        {
            ShopWeaponStatus status = new ShopWeaponStatus();
            status.bought = false;
            status.equiped = false;
            status.weaponType = (WeaponType)(i + 1);
            weaponStatus[i] = status;
        }
        for (int i = 0; i < configManager.barrierShopStaticInfo.Length; i++)
        {
            ShopArmorStatus status = new ShopArmorStatus();
            status.bought = false;
            status.equiped = false;
            status.armorType = (ArmorType)(i + 1);
            armorStatus[i] = status;
        }

        if (ES2.Exists(path + "?tag=weaponBuyStatus"))
        {
            // A saved integer that matches no status type is ignored.
            int[] boughtTypes = ES2.LoadArray<int>(path + "?tag=weaponBuyStatus");
            for(int i=0; i < boughtTypes.Length;i++)
            {
                for (int j = 0; j < weaponStatus.Length; j++)
                {
                    if ((int)weaponStatus[j].weaponType == boughtTypes[i])
                    {
                        weaponStatus[j].bought = true;
                    }
                }
            }
        }

        
        if (ES2.Exists(path + "?tag=armorBuyStatus"))
        {
            int[] boughtTypes = ES2.LoadArray<int>(path + "?tag=armorBuyStatus");
            for (int i = 0; i < boughtTypes.Length; i++)
            {
                for (int j = 0; j < armorStatus.Length; j++)
                {
                    if ((int)armorStatus[j].armorType == boughtTypes[i])
                    {
                        armorStatus[j].bought = true;
                    }
                }
            }
        }
    }

    public void buyWeapon(WeaponShopInfo weapon){
        // The price is charged first; then the first status of the weapon's type is marked bought.
        playerDataManager.playerData.buyFor(weapon.price);
        for (int i = 0; i < weaponStatus.Length; i++)
        {
            if (weaponStatus[i].weaponType == weapon.weaponType)
            {
                weaponStatus[i].bought = true;
                break;
            }
        }
        string path = es2Settings.pcDataPath + "/equipement.txt";
        // Rebuilds the whole bought list: count the bought entries, then fill an array of their
        // type integers; bought types 1 and 3 save as [1, 3], replacing the previous tag.
        int length =0;
        for (int i = 0; i < weaponStatus.Length; i++)
        {
            if(weaponStatus[i].bought){
                length++;
            }
        }

       


        int[] buyStatus = new int[length];
        int k = 0;
        for (int i = 0; i < weaponStatus.Length; i++)
        {
            if (weaponStatus[i].bought)
            {
                buyStatus[k] = (int)weaponStatus[i].weaponType;
                k++;
            }
        }
        ES2.Save(buyStatus, path + "?tag=weaponBuyStatus");
    }

     public void buyArmor(ArmorShopInfo armor){
         // Every armor status of the given type is marked, not only the first.
         playerDataManager.playerData.buyFor(armor.price);
         for (int i = 0; i < armorStatus.Length; i++)
         {
             if (armorStatus[i].armorType == armor.armorType)
             {
                 armorStatus[i].bought = true;
             }
         }
         string path = es2Settings.pcDataPath + "/equipement.txt";
         int length = 0;
         for (int i = 0; i < armorStatus.Length; i++)
         {
             if (armorStatus[i].bought)
             {
                 length++;
             }
         }




         int[] buyStatus = new int[length];
         int k = 0;
         for (int i = 0; i < armorStatus.Length; i++)
         {
             if (armorStatus[i].bought)
             {
                 buyStatus[k] = (int)armorStatus[i].armorType;
                 k++;
             }
         }
         ES2.Save(buyStatus, path + "?tag=armorBuyStatus");
     }

    public ShopWeaponStatus getWeaponStatus(WeaponType type)
     {
         for (int i = 0; i < weaponStatus.Length; i++)
         {
             if (weaponStatus[i].weaponType == type)
             {
                 return weaponStatus[i];
             }
         }
         // null when no status has that type.
         return null;
     }

     public ShopArmorStatus getArmorStatus(ArmorType type)
     {
         for (int i = 0; i < armorStatus.Length; i++)
         {
             if (armorStatus[i].armorType == type)
             {
                 return armorStatus[i];
             }
         }
         return null;
     }



     public void addMoney(MoneyShopInfo moneyInfo)
     {
         // Adds the pack's goldValue to the player's money; nothing else is recorded here.
         playerDataManager.playerData.addMoney(moneyInfo.goldValue);
     }
     public InAppManager getInAppManager()
     {
         return inAppManager;
     }
}
