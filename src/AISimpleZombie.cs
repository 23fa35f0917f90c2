/*
 * Drives a basic zombie that walks its path and then keeps attacking in melee while it meets the
 * attack conditions. A weapon or grenade hit starts either a hurt reaction or a single death
 * sequence guarded by alreadyDead. A hurt reaction pauses any melee attack and the motor while its
 * animation plays. LateUpdate starts mobAttacks again each time the previous attack has ended, and
 * mobAttacks keeps isAttacking true while its animation runs, so only one attack runs at a time.
 */
using UnityEngine;
using System.Collections;

public class AISimpleZombie : AI {
    
	#region public vars
		
	/// <summary>
	/// Blocks a second death sequence when more hits arrive after death.
	/// </summary>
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
		
		Destroy(collider);
		
		bool headShot = box.getBoxType() == MobInformation.DamageBoxType.HEAD;
		if(!headShot) {
			yield return aiAnim.StartCoroutine("dies", box);
		} else {
			yield return aiAnim.StartCoroutine("diesByHeadShot", box);
		}
		
		yield return new WaitForSeconds(2.0f);
		// Unsubscribes from the player's characterKilled event before the object is destroyed, so
		// the event no longer holds this zombie's handler.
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
		
		if(mobStatus.isAttackingAtMelee) {
			mobStatus.pauseAttacking = true;
		}
		StopCoroutine("mobAttacks");
		
		aiAnim.StopCoroutine("applyDamage");
		mobStatus.isHurt = true;	
		
		float oldSpeed = mobMotor.speed;
		mobMotor.speed = 0.0f;

		yield return aiAnim.StartCoroutine("applyDamageGrenade");
		
		if(!mobStatus.isDead) {
			if(!mobStatus.isAttackingAtMelee) { 
				mobStatus.isHurt = false;
				mobStatus.isAttacking = false;
				// Only the non-melee branch puts the saved speed back; in melee the motor stays at
				// zero and attacking is just unpaused.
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
		
		float oldSpeed = mobMotor.speed;
		mobMotor.speed = 0.0f;
		
		yield return aiAnim.StartCoroutine("applyDamage", box);
			
		// The arm bonus is added after the hurt animation, even if the zombie died during it.
		if(box.getBoxType() == MobInformation.DamageBoxType.LEFT_ARM || box.getBoxType() == MobInformation.DamageBoxType.RIGHT_ARM) {
			scoreManager.addScorePoints(ScoreType.ZOMBIE_DISMEMBERED);
		}
		
		if(!mobStatus.isDead) {
			if(!mobStatus.isAttackingAtMelee) {
				// Here the saved speed goes to throwsOver rather than straight back to the motor.
				throwsOver(oldSpeed);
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
	
		// This flag is what lets LateUpdate start melee attacks from the next frame on.
		mobStatus.isAttackingAtMelee = true;
	}
	
	private void LateUpdate() {
		
		// Checked every frame. A new attack starts only when all of these hold, including an
		// intact right arm and this zombie not being the current biting zombie.
		if(!isPushedBack && statusManager.statusInfo.hasRightArm && mobStatus.isAttackingAtMelee && !mobStatus.isAttacking && !mobStatus.isHurt && !mobStatus.isDead && !mobStatus.isGrabingPlayer && bitingZombie != this) {
			StartCoroutine("mobAttacks");
		}
	}
	
	private IEnumerator mobAttacks() {
		// When checkForGrab returns true the attack is skipped and isAttacking stays false, so
		// LateUpdate tries again on the next frame.
		if(checkForGrab()) {
			yield break;
		}
		
		mobStatus.isAttacking = true;
		
		// The number of cycles is drawn between the round's minimum and maximum attack cycles.
		// isAttacking stays true until the animation ends, which keeps LateUpdate from starting
		// another attack.
		yield return aiAnim.StartCoroutine("mobAttacks", Random.Range(roundInformation.gdValuesForTest.minAttackCycles, roundInformation.gdValuesForTest.maxAttackCycles));
		
		mobStatus.isAttacking = false;
	}
		
	#endregion private functions
}
