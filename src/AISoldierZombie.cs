/*
 * Drives a soldier zombie with the same walk, melee, hurt and death flow as the simple zombie,
 * plus its own reaction when its protected head is hit. DamageBox sends soldierHeadHurt by message
 * for that head, which plays a stagger animation without damaging the mob. The weapon and grenade
 * hurt reactions first cancel throws and start stopCurrentZombieBite, pause a melee attack while
 * the animation plays, and clear the hurt flags afterwards if the mob is still alive. Death runs
 * once: the animation finishes, the mob waits two seconds, unsubscribes from the player's death
 * event and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class AISoldierZombie : AI {
    
	#region public vars
	
	public bool alreadyDead = false;
	
	#endregion public vars
    
	#region public functions
  	
	public override void InitAI(MobInformation info, RoundInformation roundInfo, ScoreManager scoreM, LaneController laneC, GameObject player, LootManager lootManager) {
		
		base.InitAI(info, roundInfo, scoreM, laneC, player, lootManager);
		
	}
	
	public override void Damage(float damageDone, MobInformation.DamageBoxType boxType, DamageBox box) {
		
		base.Damage(damageDone, boxType, box);
		
		if(!mobStatus.isDead && !mobStatus.isHurt) {
			StartCoroutine("applyMobDamage", box);
		} else if(mobStatus.isDead && !alreadyDead) {
			alreadyDead = true;
			StartCoroutine("mobDies", box);
		}
		
	}
	
	public override void DamageFromGrenade(float damageDone) {
		
		base.DamageFromGrenade(damageDone);
		
		if(!mobStatus.isDead && !mobStatus.isHurt) {
			StartCoroutine("applyMobDamageGrenade");
		} else if(mobStatus.isDead && !alreadyDead) {
			alreadyDead = true;
			StartCoroutine("mobDiesFromGrenade");
		}
		
	}
	
	public override void HeadShot(DamageBox box) {
		
		base.HeadShot(box);
				
		alreadyDead = true;
		StartCoroutine("mobDies", box);
	}
	
	#endregion public function
	
	
	#region private functions
	
	private IEnumerator mobDies(DamageBox box) {
		StopCoroutine("mobAttacks");
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		StartCoroutine("stopCurrentZombieBite", false);
		
		mobStatus.pauseAttacking = true;			
		
		mobMotor.speed = 0.0f;		
		
		// The mob's own collider is removed first so the dying body cannot be hit again.
		Destroy(collider);
		
		bool headShot = box.getBoxType() == MobInformation.DamageBoxType.HEAD;
		
		if(!headShot) {
			yield return aiAnim.StartCoroutine("dies", box);
		} else {
			yield return aiAnim.StartCoroutine("diesByHeadShot", box);
		}
		
		yield return new WaitForSeconds(2.0f);
		playerStatusManager.characterKilled -= OnAvatarDies;
		Destroy(gameObject);
	}
	
	private IEnumerator mobDiesFromGrenade() {
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		StartCoroutine("stopCurrentZombieBite", false);
		
		StopCoroutine("mobAttacks");
		
		mobStatus.pauseAttacking = true;
		mobMotor.speed = 0.0f;
		
		Destroy(collider);
		
		yield return aiAnim.StartCoroutine("dies", MobInformation.DamageBoxType.BODY);
		
		yield return new WaitForSeconds(2.0f);
		playerStatusManager.characterKilled -= OnAvatarDies;
		Destroy(gameObject);
	}
	
	private IEnumerator applyMobDamageGrenade() {
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		StartCoroutine("stopCurrentZombieBite", false);
		
		if(mobStatus.isAttackingAtMelee) {
			mobStatus.pauseAttacking = true;
		}
		
		StopCoroutine("mobAttacks");
		
		aiAnim.StopCoroutine("applyDamage");
		mobStatus.isHurt = true;	
		
		float oldSpeed = mobMotor.speed;
		// Put back below only when the mob is not in melee; a soldier hit in melee keeps speed
		// zero and goes back to attacking.
		mobMotor.speed = 0.0f;

		yield return aiAnim.StartCoroutine("applyDamageGrenade");
		
		if(!mobStatus.isDead) {
			if(!mobStatus.isAttackingAtMelee) { 
				mobStatus.isHurt = false;
				mobStatus.isAttacking = false;
				mobMotor.speed = oldSpeed; 
			} else { 
				mobStatus.pauseAttacking = false; 
				mobStatus.isHurt = false;
				mobStatus.isAttacking = false;
			}
		}
	}
	
	private IEnumerator applyMobDamage(DamageBox box) {
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		StartCoroutine("stopCurrentZombieBite", false);
		
		if(mobStatus.isAttackingAtMelee) {
			mobStatus.pauseAttacking = true;
		}
		
		StopCoroutine("mobAttacks");
		
		aiAnim.StopCoroutine("applyDamage");
		mobStatus.isHurt = true;	
		
		// The speed is not saved here: AIAnimation.restoreFromDamage gives the motor its speed back.
		mobMotor.speed = 0.0f;
		
		yield return aiAnim.StartCoroutine("applyDamage", box);
			
		if(box.getBoxType() == MobInformation.DamageBoxType.LEFT_ARM || box.getBoxType() == MobInformation.DamageBoxType.RIGHT_ARM) {
			// Adds the soldier's own dismember score once the hurt animation ends, even if the hit
			// killed.
			scoreManager.addScorePoints(ScoreType.ZOMBIE_SOLDIER_DISMEMBER);
		}
		
		if(!mobStatus.isDead) {
			// Unlike the grenade path, neither branch here changes the motor speed.
			if(!mobStatus.isAttackingAtMelee) {
				mobStatus.isHurt = false; 
				mobStatus.isAttacking = false;
			} else { 
				mobStatus.pauseAttacking = false; 
				mobStatus.isHurt = false;
				mobStatus.isAttacking = false;
			}
		}
	}
	
	public override void aiPathComplete() {
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		base.aiPathComplete();
		
		mobStatus.isAttackingAtMelee = true;
	}
	
	private void LateUpdate() {
		// Starts an attack only when the previous one has ended and the soldier is in melee, has
		// its right arm, is unhurt, alive, not grabbing and not the biting zombie.
		if(!isPushedBack && statusManager.statusInfo.hasRightArm && mobStatus.isAttackingAtMelee && !mobStatus.isAttacking && !mobStatus.isHurt && !mobStatus.isDead && !mobStatus.isGrabingPlayer && bitingZombie != this) {
			StartCoroutine("mobAttacks");
		}
	}
	
	private IEnumerator mobAttacks() {
		
		// A successful grab takes the place of the attack.
		if(checkForGrab()) {
			yield break;
		}
		
		mobStatus.isAttacking = true;
		
		yield return aiAnim.StartCoroutine("mobAttacks", Random.Range(roundInformation.gdValuesForTest.minAttackCycles, roundInformation.gdValuesForTest.maxAttackCycles));
		
		mobStatus.isAttacking = false;
	}
		
	/// <summary>
	/// Reacts only when the soldier is alive and not already hurt, so more helmet hits during the
	/// stagger are ignored.
	/// </summary>
	public void soldierHeadHurt() {
		
		if(!mobStatus.isDead && !mobStatus.isHurt) {
			StartCoroutine("soldierHeadShot");
		}
			
	}
	
	/// <summary>
	/// Unlike applyMobDamage, this does not stop mobAttacks or throws; it only pauses melee
	/// attacking and stops the motor while the stagger plays.
	/// </summary>
	private IEnumerator soldierHeadShot() {
		
		if(mobStatus.isAttackingAtMelee) {
			mobStatus.pauseAttacking = true;
		}
		
		aiAnim.StopCoroutine("applyDamage");
		mobStatus.isHurt = true;	
		
		float oldSpeed = mobMotor.speed;
		mobMotor.speed = 0.0f;
		
		yield return aiAnim.StartCoroutine("soldierHeadShot");
		
		// Cleared even if the mob died during the stagger, so an attack cut off by it is not left
		// marked as running.
		mobStatus.isAttacking = false;
		
		if(!mobStatus.isDead) {
			if(!mobStatus.isAttackingAtMelee) {
				mobStatus.isHurt = false;
				mobMotor.speed = oldSpeed; 
			} else { 
				mobStatus.pauseAttacking = false; 
				mobStatus.isHurt = false;
			}
		}
		
	}
	
	#endregion private functions
}
