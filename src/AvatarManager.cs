/*
 * Starts a level once the splash screen ends: it plays the intro cinematic unless DataManager says
 * to skip it, lets any key or left click cut that cinematic short, and then spawns the player.
 * Both paths end in StartGame, which removes the cinematic and external avatar, activates the
 * avatar and the round manager, and wires player, weapon and score events to the HUD.
 */
using UnityEngine;
using System.Collections;

public class AvatarManager : MonoBehaviour
{

    public AvatarInstanciationInformation avatarInfo;
    public GameObject currentAvatar;
    public WeaponInstantiationProperties[] weaponProperties;
    public GameObject[] managersToInstantiate;
    public RoundManager roundManager;
    public CinematicSequence currentSequence;
    public GameObject externalAvatar;
    bool skippedIntro;
    SplashScreen splashScreen;
    DataManager dataManager;
    ScoreManager scoreManager;
    bool splashOver;
    public ClipAudio[] clipAudios;

    void Awake()
    {
        splashScreen = GameObject.FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
        splashScreen.resetEvents();
        // Removing before adding keeps the handler from being registered twice.
        splashScreen.splashScreenOver -= OnSplashScreenOver;
        splashScreen.splashScreenOver += OnSplashScreenOver;
        dataManager = DataManager.GetInstance();
        scoreManager = dataManager.getScoreManager();
        // When the splash needs no update, the level starts at once instead of waiting for the
        // event.
        if (!splashScreen.splashNeedsUpdate())
        {
            OnSplashScreenOver();
        }
    }

    void OnSplashScreenOver()
    {
        splashOver = true;
        StartCoroutine("LaunchGame");
        // Unsubscribing here means a later splash event does not start a second LaunchGame.
        splashScreen.splashScreenOver -= OnSplashScreenOver;
    }

    void StartGame()
    {
        skippedIntro = true;
        if (currentSequence != null)
        {
            // StopCoroutine in Update halts only LaunchGame, so the sequence's own coroutines are
            // stopped here before its object is destroyed.
            currentSequence.StopAllCoroutines();
            Destroy(currentSequence.gameObject);
        }
        if (externalAvatar != null) DestroyImmediate(externalAvatar);
        instantiateAvatar();
        if (roundManager != null && !roundManager.gameObject.active)
        {
            roundManager.gameObject.SetActiveRecursively(true);
        }
    }

    void Update()
    {
        // Skipping works only after the splash ends and before StartGame has run; skippedIntro
        // blocks a second call.
        if (splashOver && !skippedIntro)
        {
            if (Input.anyKeyDown || Input.GetMouseButtonDown(0))
            {
                skippedIntro = true;
                StopCoroutine("LaunchGame");
                StartGame();
            }
        }
    }

    IEnumerator LaunchGame()
    {
        if(currentSequence !=null && !dataManager.IsIntroToSkip()){
            Camera[] cams = currentSequence.GetComponentsInChildren<Camera>();
            foreach (Camera cam in cams)
            {
                cam.enabled = true;
            }
            // Waits until the cinematic's launchSequence coroutine finishes before play starts.
            yield return currentSequence.StartCoroutine("launchSequence");
        }
        StartGame();
    }

    public void instantiateAvatar()
    {
        scoreManager.resetScoreManagerEvents();
        foreach (GameObject manager in managersToInstantiate)
        {
            Instantiate(manager, Vector3.zero, Quaternion.identity);
        }
        // Any active object tagged Player is removed before the prepared avatar is activated at
        // avatarInfo.position.
        if (GameObject.FindWithTag("Player") != null)
        {
            Destroy(GameObject.FindWithTag("Player"));
        }
        currentAvatar.SetActiveRecursively(true);
        currentAvatar.transform.position = avatarInfo.position;
        FxAvatarController fxAvatarController = currentAvatar.GetComponent< FxAvatarController>();
        fxAvatarController.Init();
        PlayerStatusManager playerStatusManager = currentAvatar.GetComponent<PlayerStatusManager>();
        HudSystem hud = GameObject.FindObjectOfType(typeof(HudSystem)) as HudSystem;
        // Each handler is removed before it is added, so calling instantiateAvatar again leaves
        // one subscription per event.
        playerStatusManager.newStatusInfo -= hud.OnNewStatus;
        playerStatusManager.newStatusInfo += hud.OnNewStatus;
        playerStatusManager.respawn -= OnReadyForRespawn;
        playerStatusManager.respawn += OnReadyForRespawn;
        vp_FPSPlayer fpController = currentAvatar.GetComponent<vp_FPSPlayer>();
        fpController.newAmmoStatusInfo -= hud.OnNewAmmoStatusInfo;
        fpController.newAmmoStatusInfo += hud.OnNewAmmoStatusInfo;
        fpController.changeWeaponEvent -= hud.OnChangeWeapon;
        fpController.changeWeaponEvent += hud.OnChangeWeapon;
        scoreManager.newScoreStatus -= hud.OnNewScore;
        scoreManager.newScoreStatus += hud.OnNewScore;
    }

    void OnReadyForRespawn()
    {
        // Runs on the PlayerStatusManager respawn event wired in instantiateAvatar.
        Destroy(currentAvatar);
    }

    /// <summary>
    /// Inspector-editable settings describing a weapon model, its meshes, materials and animations.
    /// </summary>
    [System.Serializable]
    public class WeaponInstantiationProperties
    {
        public string weaponModelPrefabFolderName;
        public string weaponModelPrefabName;
        public string weaponParentName;
        public Vector3 localPosition;
        public string[] weaponAnimNames;
        public string weaponMeshName;
        public Material weaponMaterial;
        public string handMeshName;
        public Material handMaterial;
        public GameObject avatarPrefabModel;
        public AnimationClip[] weaponAnimClips;
    }


    /// <summary>
    /// Inspector-editable avatar prefab and spawn position; instantiateAvatar reads only the
    /// position.
    /// </summary>
    [System.Serializable]
    public class AvatarInstanciationInformation
    {
        public GameObject avatarPrefab;
        public Vector3 position;
    }
}
