using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every mob brain (AISimpleZombie, AISoldierZombie, AINurse): holds the mob's state and
/// the scene objects it works with, takes the player's shots, scores and feeds the lane's sensors,
/// claws, grabs, bites and throws at the player, and announces its death once through mobDeath.
/// </summary>
public abstract class AI : MonoBehaviour
{
	/// <summary>
	/// The flags the brain, its animation and its damage boxes share; AIAnimation keeps this same
	/// object, so it is created once and never replaced.
	/// </summary>
	[System.Serializable]
	public class AIStatus
	{
		public bool isDead;
		public bool isHurt;
		public bool isAttacking;
		public bool isAttackingAtMelee;
		public bool pauseAttacking;
		public bool isGrabingPlayer;
		public bool isHeadHidden;
	}

	public delegate void AIDeathEventHandler(AIDeathInfo deathInfo);
	public event AIDeathEventHandler mobDeath;

	public MobType mobType;
	public MobInformation.ZombieBaseStaticInfo staticInfo;
	public float zombieDamage;
	/// <summary>
	/// Chance that a melee attack is a grab instead of a claw (needs both arms and the Grab clips).
	/// </summary>
	public float grabProbability = 0.2f;
	/// <summary>
	/// How far a push-back sends the mob away from the player.
	/// </summary>
	public float pushBackDistance = 1.5f;

	/// <summary>
	/// The zombie that is biting the player now, if any; one for all mobs.
	/// </summary>
	protected static AI bitingZombie;

	protected AIStatus mobStatus = new AIStatus();
	protected float health;
	protected bool isPushedBack;
	protected bool isThrowing;

	protected AIMotor mobMotor;
	protected AIAnimation aiAnim;
	protected MobStatusManager statusManager;
	protected FXController aiFxController;
	protected PlayerStatusManager playerStatusManager;
	protected ScoreManager scoreManager;
	protected RoundInformation roundInformation;
	protected LaneController laneController;
	protected LootManager lootManager;
	protected Transform player;

	private Animation animPool;
	private GameObject dangerSign;
	private bool projectileThrown;

	public AIStatus getMobStatus()
	{
		return mobStatus;
	}

	/// <summary>
	/// Called by the lane when the mob is spawned: keeps the round's objects, takes hit points and
	/// damage from the round's design values (bosses keep their own MobInformation values, as they
	/// keep their own speed in AIMotor), and listens for the player's death.
	/// </summary>
	public virtual void InitAI(MobInformation info, RoundInformation roundInfo, ScoreManager scoreM, LaneController laneC, GameObject player, LootManager lootManager)
	{
		roundInformation = roundInfo;
		scoreManager = scoreM != null ? scoreM : DataManager.GetInstance().getScoreManager();
		laneController = laneC;
		this.lootManager = lootManager;
		this.player = player.transform;

		mobType = info.mobType;
		GDValues values = roundValues();
		bool ownValues = mobType == MobType.BOSS || values == null;
		health = ownValues ? info.specificValues.health : values.zombieHp;
		zombieDamage = ownValues ? info.specificValues.damage : values.zombieDamage;

		findComponents();

		playerStatusManager = player.GetComponent<PlayerStatusManager>();
		if (playerStatusManager != null)
		{
			playerStatusManager.characterKilled -= OnAvatarDies;
			playerStatusManager.characterKilled += OnAvatarDies;
		}
	}

	/// <summary>
	/// The mob's own components, found on waking so the subclasses' LateUpdate can run before
	/// InitAI.
	/// </summary>
	private void Awake()
	{
		findComponents();
	}

	private void findComponents()
	{
		mobMotor = GetComponent<AIMotor>();
		aiAnim = GetComponent<AIAnimation>();
		statusManager = GetComponent<MobStatusManager>();
		aiFxController = GetComponent<FXController>();
		animPool = GetComponent<Animation>();
	}

	/// <summary>
	/// A shot in one of the mob's body or arm boxes: counts for the lane's accuracy and the streaks,
	/// shows the hurt effect, and the mob dies at 0 health. A nurse has no hurt clips (AIAnimation),
	/// so any hit kills her.
	/// </summary>
	public virtual void Damage(float damageDone, MobInformation.DamageBoxType boxType, DamageBox box)
	{
		if (mobStatus.isDead)
			return;
		shotReceived();
		bool arm = boxType == MobInformation.DamageBoxType.LEFT_ARM || boxType == MobInformation.DamageBoxType.RIGHT_ARM;
		if (laneController != null)
		{
			laneController.setHeadshotStreak(0);
			laneController.setDismemberStreak(arm ? 1 : 0);
			if (arm)
				laneController.addDismemberData();
		}
		if (aiFxController != null)
			aiFxController.AIHurt(boxType == MobInformation.DamageBoxType.BODY ? MobInformation.DamageBoxType.TORSO : boxType);
		health = mobType == MobType.NURSE ? 0 : health - damageDone;
		if (health <= 0)
			die(false, false);
	}

	public virtual void DamageFromGrenade(float damageDone)
	{
		if (mobStatus.isDead)
			return;
		throwInterrupted();
		health -= damageDone;
		if (health <= 0)
			die(false, true);
	}

	/// <summary>
	/// A shot in an unprotected head kills at once and hides the head.
	/// </summary>
	public virtual void HeadShot(DamageBox box)
	{
		if (mobStatus.isDead)
			return;
		shotReceived();
		if (laneController != null)
		{
			laneController.setHeadshotStreak(1);
			laneController.setDismemberStreak(0);
		}
		box.scaleBones();
		health = 0;
		die(true, false);
	}

	/// <summary>
	/// Sent by AIMotor when the mob reaches the player; the subclasses start their melee.
	/// </summary>
	public virtual void aiPathComplete()
	{
	}

	/// <summary>
	/// Ends a throw in progress (nothing otherwise), the mob going on at the given speed.
	/// </summary>
	protected void throwsOver(float speed)
	{
		if (!isThrowing)
			return;
		isThrowing = false;
		if (aiAnim != null)
			aiAnim.StopCoroutine("mobThrows");
		if (mobMotor != null)
			mobMotor.speed = speed;
	}

	/// <summary>
	/// Called at the start of each melee attack: with grabProbability, a mob with both arms and the
	/// Grab clips grabs the player (when no one holds him yet) instead of clawing, and true is
	/// returned.
	/// </summary>
	protected bool checkForGrab()
	{
		if (bitingZombie != null || playerStatusManager == null || playerStatusManager.isPlayerGrabbed() || playerStatusManager.getCurrentStatusInfo().isDead)
			return false;
		if (!statusManager.statusInfo.hasLeftArm || !statusManager.statusInfo.hasRightArm || !hasClips("Grab-Start", "Grab-Loop", "Grab-Bite", "Grab-End"))
			return false;
		if (Random.value >= grabProbability)
			return false;
		StartCoroutine("grabsPlayer");
		return true;
	}

	/// <summary>
	/// The player died: the mob stops attacking, throwing and biting.
	/// </summary>
	protected void OnAvatarDies()
	{
		mobStatus.pauseAttacking = true;
		mobStatus.isAttackingAtMelee = false;
		StopCoroutine("mobThrows");
		throwsOver(0);
		StopCoroutine("grabsPlayer");
		mobStatus.isGrabingPlayer = false;
		if (bitingZombie == this)
			bitingZombie = null;
	}

	/// <summary>
	/// Sent by the claw clip's event as the claw strikes: the player is hurt, his armour absorbing it,
	/// unless the attack was stopped meanwhile.
	/// </summary>
	private void clawHits()
	{
		if (playerStatusManager != null && !mobStatus.isDead && mobStatus.isAttackingAtMelee && !mobStatus.pauseAttacking && !mobStatus.isHurt && !isPushedBack)
			playerStatusManager.setHurt(this, false, false);
	}

	/// <summary>
	/// Sent by the bite clip's event as the teeth close: the player is hurt past his armour.
	/// </summary>
	private void biteHits()
	{
		if (playerStatusManager != null && !mobStatus.isDead && mobStatus.isGrabingPlayer)
			playerStatusManager.setHurt(this, false, true);
	}

	/// <summary>
	/// Sent by the throw clip's event as the object leaves the hand: the projectile is launched.
	/// </summary>
	private void throwLaunches()
	{
		if (mobStatus.isDead || !isThrowing || aiFxController == null)
			return;
		projectileThrown = true;
		aiFxController.AIThrowsProjectile();
	}

	/// <summary>
	/// Sent by AIMotor when the mob comes within throwing range: with the round's thrower
	/// probability, a mob with a throw clip on a lane that allows it stops and throws.
	/// </summary>
	private void aiPathLaunchAttackComplete()
	{
		GDValues values = roundValues();
		if (values == null || mobType == MobType.NURSE || mobStatus.isDead || mobStatus.isHurt || mobStatus.isAttackingAtMelee || isThrowing)
			return;
		if ((laneController != null && laneController.throwingForbidden) || !hasClips("Attack-Throw"))
			return;
		if (Random.value < values.probaAtkZombieThrower)
			StartCoroutine("mobThrows");
	}

	/// <summary>
	/// The mob stands while it throws; the end of the throw clip puts it back on its walk.
	/// </summary>
	private IEnumerator mobThrows()
	{
		isThrowing = true;
		projectileThrown = false;
		mobMotor.speed = 0f;
		yield return aiAnim.StartCoroutine("mobThrows");
		isThrowing = false;
	}

	/// <summary>
	/// Sent by AIMotor on the path's last node near the player: the throwing stretch is over, so a
	/// throw still going is cut short and the mob walks in.
	/// </summary>
	private void aiThrowsSequenceComplete()
	{
		if (!isThrowing || mobStatus.isDead)
			return;
		StopCoroutine("mobThrows");
		aiAnim.StopCoroutine("mobThrows");
		isThrowing = false;
		aiAnim.restoreFromDamage();
	}

	/// <summary>
	/// Holds the player (his camera turns to the mob), then bites him once per grab loop until the
	/// bite is stopped.
	/// </summary>
	private IEnumerator grabsPlayer()
	{
		mobStatus.isGrabingPlayer = true;
		bitingZombie = this;
		playerStatusManager.setGrabbed(true, transform, playerCamera());
		yield return aiAnim.StartCoroutine("zombieStartToGrab");
		while (mobStatus.isGrabingPlayer && !mobStatus.isDead)
		{
			yield return new WaitForSeconds(animPool["Grab-Loop"].length);
			yield return aiAnim.StartCoroutine("zombieBites");
		}
	}

	/// <summary>
	/// Ends this mob's grab. pushedAway is true when the player broke free (sent by
	/// PlayerStatusManager.setGrabbed(false)): the mob is pushed back. False when the mob lets go
	/// itself, hurt or dying: the player is released, which pushes back the other mobs.
	/// </summary>
	private IEnumerator stopCurrentZombieBite(bool pushedAway)
	{
		if (!mobStatus.isGrabingPlayer)
			yield break;
		mobStatus.isGrabingPlayer = false;
		if (bitingZombie == this)
			bitingZombie = null;
		StopCoroutine("grabsPlayer");
		aiAnim.StopCoroutine("zombieStartToGrab");
		aiAnim.StopCoroutine("zombieBites");
		if (playerStatusManager.isPlayerGrabbed())
		{
			playerStatusManager.setGrabbed(false, transform, playerCamera());
		}
		if (pushedAway)
			yield return StartCoroutine("playPushBack");
	}

	/// <summary>
	/// Sent to every mob when the player breaks free: a mob at melee plays its grab-end clip while it
	/// is thrown back pushBackDistance, then walks in again.
	/// </summary>
	private IEnumerator playPushBack()
	{
		if (isPushedBack || mobStatus.isDead || mobStatus.isHurt || !mobStatus.isAttackingAtMelee || !hasClips("Grab-End"))
			yield break;
		isPushedBack = true;
		mobStatus.isAttackingAtMelee = false;
		mobStatus.isAttacking = false;
		StopCoroutine("mobAttacks");
		aiAnim.StopCoroutine("mobAttacks");
		Coroutine pushAnim = aiAnim.StartCoroutine("pushBackZombie");
		float length = animPool["Grab-End"].length;
		Vector3 away = transform.position - player.position;
		away.y = 0f;
		away = away.normalized * (pushBackDistance / Mathf.Max(length, 0.01f));
		for (float t = 0f; t < length; t += Time.deltaTime)
		{
			transform.position += away * Time.deltaTime;
			yield return null;
		}
		yield return pushAnim;
		isPushedBack = false;
		if (!mobStatus.isDead)
		{
			if (!mobStatus.isHurt)
				mobMotor.speedRecovery();
			mobMotor.setPathNotOver();
		}
	}

	/// <summary>
	/// Sent by AIMotor when the mob reaches the player.
	/// </summary>
	private void setAtMelee()
	{
		if (laneController != null && mobType != MobType.NURSE)
			laneController.setAtMelee();
	}

	/// <summary>
	/// Sent by FXController.Init with the danger sign it made; the sign is hidden when the mob dies.
	/// </summary>
	private void setCurrentDangerSign(GameObject sign)
	{
		dangerSign = sign;
	}

	/// <summary>
	/// Sent by the lane when the round stops its mobs' sounds.
	/// </summary>
	private void stopSounds()
	{
		MobFxController sounds = GetComponent<MobFxController>();
		if (sounds != null)
			sounds.stopSound(string.Empty);
	}

	private void die(bool decapit, bool byGrenade)
	{
		mobStatus.isDead = true;
		addScore(killScore());
		if (decapit)
			addScore(ScoreType.ZOMBIE_HEADSHOT);
		if (laneController != null)
		{
			if (mobType == MobType.NURSE)
				laneController.nurseKilled();
			else if (staticInfo != null)
				laneController.setNewDeath(staticInfo.baseType);
			if (byGrenade)
				laneController.setGrenadeMobDeath();
		}
		if (mobType != MobType.NURSE)
			dropLoot();
		if (dangerSign != null)
			dangerSign.SetActive(false);
		if (mobDeath != null)
			mobDeath(new AIDeathInfo(gameObject, mobType, decapit));
	}

	private ScoreType killScore()
	{
		switch (mobType)
		{
			case MobType.ZOMBIE_SOLDIER:
			case MobType.BOSS:
				return ScoreType.ZOMBIE_SOLDIER_KILLED;
			case MobType.NURSE:
				return ScoreType.NURSE_KILLED;
			case MobType.MECANO:
				return ScoreType.MECANO_KILLED;
			case MobType.BIKER:
				return ScoreType.BIKER_KILLED;
			default:
				return ScoreType.ZOMBIE_KILLED;
		}
	}

	/// <summary>
	/// A crate drops with the chance of the round's weapon drop weights together: soldiers carry an
	/// armour crate, the others a weapon crate whose weapon LootManager draws by the same weights.
	/// </summary>
	private void dropLoot()
	{
		GDValues values = roundValues();
		if (lootManager == null || values == null || values.probaWeaponDrop == null)
			return;
		float chance = 0f;
		foreach (float p in values.probaWeaponDrop)
			chance += p;
		if (Random.value >= chance)
			return;
		if (mobType == MobType.ZOMBIE_SOLDIER)
			lootManager.lootArmor(transform.position);
		else
			lootManager.loot(transform.position, LootType.WEAPON, values.probaWeaponDrop);
	}

	/// <summary>
	/// A hit counts for the lane's accuracy, and interrupts a throw not yet thrown.
	/// </summary>
	private void shotReceived()
	{
		if (laneController != null)
			laneController.nbShotReceived++;
		throwInterrupted();
	}

	private void throwInterrupted()
	{
		if (isThrowing && !projectileThrown)
			addScore(ScoreType.ZOMBIE_THROWER_INTERUPTED);
	}

	private void addScore(ScoreType type)
	{
		if (scoreManager != null && scoreManager.getScoreProperties(type) != null)
			scoreManager.addScorePoints(type);
	}

	/// <summary>
	/// The round's design values as they stand now (the designer GUI edits them in place).
	/// </summary>
	private GDValues roundValues()
	{
		DataManager data = DataManager.GetInstance();
		if (data != null && data.getConfigManager() != null && data.getConfigManager().gdValues != null)
			return data.getConfigManager().gdValues;
		return roundInformation != null ? roundInformation.gdValuesForTest : null;
	}

	private bool hasClips(params string[] names)
	{
		if (animPool == null)
			return false;
		foreach (string clipName in names)
		{
			if (animPool[clipName] == null)
				return false;
		}
		return true;
	}

	private vp_FPSCamera playerCamera()
	{
		return player.GetComponentInChildren<vp_FPSCamera>();
	}
}
