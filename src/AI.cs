using UnityEngine;

/// <summary>
/// Base of every mob brain (AISimpleZombie, AISoldierZombie, AINurse): holds the mob's state and
/// the scene objects it works with, takes damage and announces its death through mobDeath.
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
	/// The zombie that is biting the player now, if any; one for all mobs.
	/// </summary>
	protected static AI bitingZombie;

	protected AIStatus mobStatus = new AIStatus();
	protected float health;
	protected bool isPushedBack;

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

	public AIStatus getMobStatus()
	{
		return mobStatus;
	}

	/// <summary>
	/// Called by the lane when the mob is spawned: keeps the round's objects, takes health and
	/// damage from info, and listens for the player's death.
	/// </summary>
	public virtual void InitAI(MobInformation info, RoundInformation roundInfo, ScoreManager scoreM, LaneController laneC, GameObject player, LootManager lootManager)
	{
		roundInformation = roundInfo;
		scoreManager = scoreM;
		laneController = laneC;
		this.lootManager = lootManager;
		this.player = player.transform;

		mobType = info.mobType;
		health = info.specificValues.health;
		zombieDamage = info.specificValues.damage;

		mobMotor = GetComponent<AIMotor>();
		aiAnim = GetComponent<AIAnimation>();
		statusManager = GetComponent<MobStatusManager>();
		aiFxController = GetComponent<FXController>();

		playerStatusManager = player.GetComponent<PlayerStatusManager>();
		if (playerStatusManager != null)
		{
			playerStatusManager.characterKilled -= OnAvatarDies;
			playerStatusManager.characterKilled += OnAvatarDies;
		}
	}

	/// <summary>
	/// A hit in one of the mob's boxes: health drops and the mob dies at 0.
	/// </summary>
	public virtual void Damage(float damageDone, MobInformation.DamageBoxType boxType, DamageBox box)
	{
		if (mobStatus.isDead)
			return;
		health -= damageDone;
		if (health <= 0)
			die(false);
	}

	public virtual void DamageFromGrenade(float damageDone)
	{
		if (mobStatus.isDead)
			return;
		health -= damageDone;
		if (health <= 0)
			die(false);
	}

	/// <summary>
	/// A shot in an unprotected head kills at once.
	/// </summary>
	public virtual void HeadShot(DamageBox box)
	{
		if (mobStatus.isDead)
			return;
		health = 0;
		die(true);
	}

	/// <summary>
	/// Sent by AIMotor when the mob reaches the player; the subclasses start their melee.
	/// </summary>
	public virtual void aiPathComplete()
	{
	}

	/// <summary>
	/// A throw ended: the mob walks on at the given speed.
	/// </summary>
	protected void throwsOver(float speed)
	{
		if (mobMotor != null)
			mobMotor.speed = speed;
	}

	/// <summary>
	/// Whether the mob grabs the player instead of clawing; no mob grabs yet.
	/// </summary>
	protected bool checkForGrab()
	{
		return false;
	}

	/// <summary>
	/// The player died: the mob stops attacking.
	/// </summary>
	protected void OnAvatarDies()
	{
		mobStatus.pauseAttacking = true;
		mobStatus.isAttackingAtMelee = false;
	}

	private void die(bool decapit)
	{
		mobStatus.isDead = true;
		if (mobDeath != null)
			mobDeath(new AIDeathInfo(gameObject, mobType, decapit));
	}
}
