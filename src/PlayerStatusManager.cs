/*
 * Tracks the player's health, armour, grab and hurt state in one StatusInfo object and reports
 * changes through events. Damage enters through setHurt or OnCharacterDamaged and is applied by
 * updateHealthPoints, which spends melee hits on armour first and everything else on health. A hit
 * that hurts opens a timed hurt window and raises characterDamaged for every LaneController hooked
 * up in Start. At zero health it also raises characterKilled for the player and camera hooked up
 * in Awake. Healing, armour pickups and weapon loot update the same StatusInfo and rebroadcast it
 * through newStatusInfo.
 */
using UnityEngine;
using System.Collections;

public class PlayerStatusManager : MonoBehaviour
{
    //Event management
    public delegate void DeathEventHandler();
    public event DeathEventHandler characterKilled;
    //Event management
    public delegate void NewStatusInfoEventHandler(StatusInfo info);
    public event NewStatusInfoEventHandler newStatusInfo;

    //Event management
    public delegate void DamagedEventhandler(HurtInfo info);
    public event DamagedEventhandler characterDamaged;

    //Event management 
    public delegate void ReadyForRespawnHandler();
    public event ReadyForRespawnHandler respawn;

    private vp_FPSPlayer fps_player;
    private StatusInfo statusInfo;
    private vp_FPSCamera playerCamera;
    public GameObject gameOverScreenPrefab;

    private GameObject hud;
    public FxAvatarController avatarFxController;

    private LaneController[] laneControllers;
    private SensorManager sensorManager;
    public int nbTimesHurt = 0;
    private DataManager dataManager;

    //Particle effect
    public ParticleSystem systemToPlay;
    public int nbWeaponChange;

    /// <summary>
    /// Set while a loot coroutine is running, so a second pickup during the 0.5 s wait is ignored.
    /// </summary>
    private bool gonnaLootNewWeapon;

    void Awake()
    {
        statusInfo = new StatusInfo();

        dataManager = DataManager.GetInstance();
        // Armour starts from the configured value for the current barrier type; with NO_ARMOR or
        // no config entry it keeps StatusInfo's own default.
        if (dataManager.getCurrentBarrierType() != ArmorType.NO_ARMOR && dataManager.getConfigManager().getArmorInfo(dataManager.getCurrentBarrierType()) != null)
        {
            statusInfo.armorPoints = dataManager.getConfigManager().getArmorInfo(dataManager.getCurrentBarrierType()).armor;
            statusInfo.maxArmorPoints = dataManager.getConfigManager().getArmorInfo(dataManager.getCurrentBarrierType()).armor;
        }

        // Starting with zero armour marks it destroyed, so updateHealthPoints sends every hit to
        // health until addArmorPoints clears the flag.
        statusInfo.armorDestroyed = statusInfo.armorPoints == 0;

        fps_player = GetComponent<vp_FPSPlayer>();
        playerCamera = GetComponentInChildren<vp_FPSCamera>();

        sensorManager = SensorManager.GetInstance();

        // Both subscriptions rely on the components found just above being present on this object
        // and its children.
        characterKilled += new DeathEventHandler(fps_player.OnCharacterDies);
        characterKilled += new DeathEventHandler(playerCamera.OnCharacterDies);
    }

    void Start()
    {
        //Do specific action for status info
        OnNewStatusInfo(statusInfo);
        // The scene must contain a HudSystem; its GameObject is later told about the grab state
        // and hidden on death.
        hud = (FindObjectOfType(typeof(HudSystem)) as HudSystem).gameObject;
        laneControllers = FindObjectsOfType(typeof(LaneController)) as LaneController[];

        // Every lane in the scene is subscribed, so each hit that opens a hurt window reaches all
        // lanes.
        foreach (LaneController lc in laneControllers)
        {
            characterDamaged += new DamagedEventhandler(lc.OnCharacterHurt);
        }
    }

    public StatusInfo getCurrentStatusInfo()
    {
        return statusInfo;
    }

    public bool isPlayerGrabbed()
    {
        return statusInfo.isGrabbed;
    }

    public bool isCrouched()
    {
        return fps_player.IsReloading();
    }

    /// <summary>
    /// Precondition: ai must be non-null when b is false, because the releasing AI's coroutine is
    /// started through it; cam is used only if no camera was found in Awake.
    /// </summary>
    public void setGrabbed(bool b, Transform ai, vp_FPSCamera cam)
    {
        statusInfo.isGrabbed = b;

        // Releasing a grab stops the biting zombie's bite and plays a push-back on every other AI.
        if (!b)
        {
            sensorManager.addSensorData(new SensorData(SensorType.MOB_KB, 1));
            ai.GetComponent<AI>().StartCoroutine("stopCurrentZombieBite", true);
            AI[] otherAIs = FindObjectsOfType(typeof(AI)) as AI[];
            foreach (AI otherAI in otherAIs)
            {
                if (otherAI.transform != ai)
                {
                    otherAI.GetComponent<AI>().StartCoroutine("playPushBack");
                }
            }
        }
        else
        {
            sensorManager.addSensorData(new SensorData(SensorType.MOB_GRAB, 1));
            SendMessage("SetGrabbedAnim");
        }

        if (playerCamera == null)
        {
            playerCamera = cam;
        }

        playerCamera.StopCamera(ai, b);
        hud.SendMessage("setCaught", b);
    }

    /// <summary>
    /// Damage reaches health only when no hurt window is already open. A hit that hurts opens the
    /// window for hurtDuration; hits inside it neither hurt nor hold it open.
    /// </summary>
    public void OnCharacterDamaged(HurtInfo info)
    {
        if (!statusInfo.isDead)
        {
            statusInfo.isBeingHealed = false;
            // Every call while alive counts here, including hits absorbed by armour, ignored while
            // reloading or landing inside the hurt window; RoundComplete reports this count to the
            // NO_HURT sensor.
            nbTimesHurt++;
            bool playerReloading = fps_player.IsReloading();
            // The && short-circuits, so updateHealthPoints is not called during a hurt window and
            // armour is spared too. Damage is the sending AI's zombieDamage negated, or -8 with no
            // sender or no AI; e.g. zombieDamage 10 on a melee hit against 5 armour takes armour
            // to 0 and returns false, so the extra 5 never reaches health and no window opens.
            bool canBeHurt = !statusInfo.isHurt && updateHealthPoints((info.sender != null && info.sender.GetComponent<AI>() != null) ? -info.sender.GetComponent<AI>().zombieDamage : -8, info.isProjectile, info.isBite, playerReloading);

            // While reloading, health, the hurt window and the hurt events are left alone; armour still
            // takes melee hits.
            if (playerReloading)
                return;

            // canBeHurt can only be true when isHurt was false, so this opens a fresh window; the
            // Stop/Start pair restarts the timer instead of running two.
            if (canBeHurt && !statusInfo.isHurt)
            {
                statusInfo.isHurt = canBeHurt;
                StopCoroutine("WaitForHurtDuration");
                StartCoroutine("WaitForHurtDuration");

                //Death check
                if (statusInfo.health <= 0)
                {
                    // isDead turns every later call into a no-op; the HUD is hidden now and the
                    // game-over prefab appears 2 s later.
                    statusInfo.isDead = true;

                    if (hud != null)
                    {
                        hud.SetActiveRecursively(false);
                    }

                    StartCoroutine("DisplayGameOverScreen");

                    // characterKilled is raised first, and characterDamaged still fires for the
                    // killing hit.
                    if (characterKilled != null)
                        characterKilled();
                }

                //Hurt effect
                if (characterDamaged != null)
                    characterDamaged(info);
            }
        }
    }

    IEnumerator DisplayGameOverScreen()
    {
        yield return new WaitForSeconds(2);
        Instantiate(gameOverScreenPrefab, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// The only place in this class where isHurt goes back to false.
    /// </summary>
    IEnumerator WaitForHurtDuration()
    {
        yield return new WaitForSeconds(statusInfo.hurtDuration);
        statusInfo.isHurt = false;
    }

    public void OnNewStatusInfo(StatusInfo info)
    {
        if (newStatusInfo != null)
            newStatusInfo(info);
    }

    private void OnReadyForRespawn()
    {
        if (respawn != null)
            respawn();
    }

    /// <summary>
    /// A null ai gives a HurtInfo with no sender, which OnCharacterDamaged turns into the fixed 8
    /// points of damage.
    /// </summary>
    public void setHurt(AI ai, bool isProjectile, bool isBite)
    {
        HurtInfo hurtInfo = new HurtInfo(HurtType.HIT, ai != null ? ai.gameObject : null, isProjectile, isBite);
        OnCharacterDamaged(hurtInfo);
    }

    /// <summary>
    /// A projectile while reloading counts as a dodge for the sensor and does no damage; otherwise
    /// it hurts as a projectile, which skips armour, and plays the hurt sound.
    /// </summary>
    private void DamageByProjectile(float damageDone)
    {
        if (fps_player.IsReloading())
        {
            sensorManager.addSensorData(new SensorData(SensorType.DODGE_PROJECTILE, 1));
        }
        else
        {
            setHurt(null, true, false);
            avatarFxController.playAvatarSound("THROW-HURT", true);
        }
    }

    /// <summary>
    /// nbPointsToUpdate is signed: negative values damage and positive values heal. Returns true
    /// only when health changed, and OnCharacterDamaged uses that to open the hurt window.
    /// </summary>
    public bool updateHealthPoints(float nbPointsToUpdate, bool isProjectile, bool isBite, bool isReloading)
    {
        // Only melee hits (neither bite nor projectile) go to armour, and only while some is left;
        // armour is clamped at 0 and false is returned so no window opens.
        if (!isBite && !isProjectile && !statusInfo.armorDestroyed && statusInfo.armorPoints > 0)
        {
            statusInfo.armorPoints += nbPointsToUpdate;
            statusInfo.armorPoints = Mathf.Max(0, statusInfo.armorPoints);
            statusInfo.hurtByProjectile = false;
            statusInfo.armorDestroyed = statusInfo.armorPoints == 0;
            OnNewStatusInfo(statusInfo);

            return false;
        }
        else
        {
            // A change that would push health above currentMaxHealth is refused whole rather than
            // capped: health 95, max 100, +10 gives 105 and returns false. Reloading blocks any
            // health change.
            if (statusInfo.health + nbPointsToUpdate <= statusInfo.currentMaxHealth && !isReloading)
            {
                statusInfo.health += nbPointsToUpdate;
                statusInfo.health = Mathf.Max(0, statusInfo.health);
                statusInfo.hurtByProjectile = isProjectile;
                OnNewStatusInfo(statusInfo);

                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Caps at maxArmorPoints: 30 armour, max 50, +40 gives 50. Clearing armorDestroyed lets melee
    /// hits land on armour again once armorPoints is above zero.
    /// </summary>
    public void addArmorPoints(int nbPoints)
    {
        if (statusInfo.armorPoints + nbPoints >= statusInfo.maxArmorPoints)
        {
            statusInfo.armorPoints = statusInfo.maxArmorPoints;
        }
        else
        {
            statusInfo.armorPoints += nbPoints;
        }
        sensorManager.addSensorData(new SensorData(SensorType.ARMOR_HEAL, 1));
        systemToPlay.Play();
        statusInfo.hurtByProjectile = false;
        statusInfo.armorDestroyed = false;
        OnNewStatusInfo(statusInfo);
    }

    /// <summary>
    /// Only true calls count; RoundComplete reports the total to the GUNSLINGER sensor.
    /// </summary>
    public void setWeaponChange(bool b)
    {
        if (b)
            nbWeaponChange++;
    }

    public bool IsGonnaLootNewWeapon()
    {
        return gonnaLootNewWeapon;
    }

    public void setNewLootWeapon(LootableWeaponProps prop)
    {
        if (!gonnaLootNewWeapon)
        {
            gonnaLootNewWeapon = true;
            StartCoroutine("WaitForNewWeapon", prop);
        }
    }

    IEnumerator WaitForNewWeapon(LootableWeaponProps prop)
    {
        bool setNewWeapon = fps_player.SetWeapon(prop);
        // Compared right after SetWeapon, before the 0.5 s wait. When true, the looted ammo count
        // fills both ammo arguments; otherwise the current weapon is reloaded.
        bool newWeapon = setNewWeapon && prop.weaponId != fps_player.CurrentWeaponID;
        yield return new WaitForSeconds(0.5f);

        if (newWeapon)
        {
            fps_player.setNewAmmo(newWeapon, prop.nbAmmo, prop.nbAmmo);
        }
        else
        {
            fps_player.Reload(false, 500);
        }

        gonnaLootNewWeapon = false;
    }

    /// <summary>
    /// Health goes straight to currentMaxHealth; isBeingHealed stays set until the next
    /// OnCharacterDamaged call clears it.
    /// </summary>
    public void fullHeal()
    {
        sensorManager.addSensorData(new SensorData(SensorType.NURSE_HEAL, 1));
        statusInfo.health = statusInfo.currentMaxHealth;
        statusInfo.isBeingHealed = true;
        statusInfo.hurtByProjectile = false;
        OnNewStatusInfo(statusInfo);
    }
}
