/*
 * Drives a nurse mob that walks toward the player, stops and plays a frightened loop while the
 * player is close, and on reaching the end of its path plays a kiss that fully heals the player
 * before it vanishes. A repeating half-second poll started in InitAI turns the fright on and off
 * with two sphere tests. StartFrightening and StopFrightening share stateTokenFree, so only one
 * transition animation runs at a time. Damage, grenade and head-shot entry points start either a
 * hurt reaction or a single death sequence, and the death coroutines first cancel the poll and
 * both frightening coroutines so nothing restarts movement during the death.
 */
using UnityEngine;
using System.Collections;

public class AINurse : AI {
	
	/// <summary>
	/// Set once the path completes; the next poll then clears the fright and stops polling for
	/// good.
	/// </summary>
	private bool isArrived = false;
	private NurseState frightenedState;
	private bool isFrightened = false;
	private SkinnedMeshRenderer[] renderers;
	private Collider[] colliders;
	public bool alreadyDead = false;
	/// <summary>
	/// A mask with only bit 10 set (1024 = 1 &lt;&lt; 10), so the sphere tests only see colliders
	/// on that one layer.
	/// </summary>
	private int layerMask = 1024; // Player
	/// <summary>
	/// False while a FRIGHTENED_START or FRIGHTENED_STOP animation plays; the poll will not start
	/// StopFrightening until it is true again.
	/// </summary>
	private bool stateTokenFree = true;
		
	public override void InitAI(MobInformation info, RoundInformation roundInfo, ScoreManager scoreM, LaneController laneC, GameObject player, LootManager lootManager) {
		
		base.InitAI(info, roundInfo, scoreM, laneC, player, lootManager);
		
		// Runs twice a second, starting half a second after init; the death coroutines cancel it
		// by the same name.
		InvokeRepeating ("checkNursePosition", 0.5f, 0.5f);
		
		// Cached here so launchKiss can hide the nurse by disabling every collider and skinned
		// renderer under it.
		colliders = GetComponentsInChildren<Collider>();
		renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
	}
	
	private void checkNursePosition() {
		if(isArrived) {
			isFrightened = false;
			CancelInvoke("checkNursePosition");
		} else {
			// The test sphere is centred on the capsule's centre, offset from the root position.
			CapsuleCollider col = GetComponentInChildren<CapsuleCollider>();
			Vector3 pos = transform.position + col.center;

			// Fright starts inside 2 units but ends only when nothing on the layer is within 5
			// units. A player who stays at 3 units keeps the nurse frightened, so it does not
			// flicker between the two states.
			if(!isFrightened && Physics.CheckSphere(pos, 2.0f, layerMask)) {
				isFrightened = true;
				StartCoroutine("StartFrightening");
			} else if(isFrightened && stateTokenFree && !Physics.CheckSphere(pos, 5.0f, layerMask)) {
				isFrightened = false;
				StartCoroutine("StopFrightening");
			}
		}
	}
			
	private IEnumerator StartFrightening() {
		mobMotor.speed = 0f;
		frightenedState = NurseState.FRIGHTENED_START;
		stateTokenFree = false;
		
		// Waiting on the Coroutine that aiAnim returns keeps the token taken for the whole start
		// animation.
		yield return aiAnim.StartCoroutine("frightenedState", frightenedState);

		stateTokenFree = true;
		
		// The poll may have cleared the fright while the start animation played; in that case the
		// looping FRIGHTENED state is skipped.
		if(isFrightened) {
			frightenedState = NurseState.FRIGHTENED;
			aiAnim.StartCoroutine("frightenedState", frightenedState);
		}
	}
	
	private IEnumerator StopFrightening() {
		// Leaves at once if a transition animation still holds the token.
		if(!stateTokenFree) {
			yield break;
		}

		frightenedState = NurseState.FRIGHTENED_STOP;
		stateTokenFree = false;
		
		yield return aiAnim.StartCoroutine("frightenedState", frightenedState);
		
		stateTokenFree = true;
		
		// Movement resumes only if the player has not come back into range while the stop
		// animation played.
		if(!isFrightened) {
			frightenedState = NurseState.RUN;
			mobMotor.speedRecovery();
		
			aiAnim.StartCoroutine("frightenedState", frightenedState);
		}
	}
	
	public override void Damage(float damageDone, MobInformation.DamageBoxType boxType, DamageBox box) {
		
		base.Damage(damageDone, boxType, box);
		
		// The flags are read after the base call, so a killing hit takes the death branch; a hit
		// on a nurse that is already hurt but alive starts nothing.
		if(!mobStatus.isDead && !mobStatus.isHurt) {
			StartCoroutine("applyMobDamage", box);
		} else if(mobStatus.isDead && !alreadyDead) {
			// Set before the coroutine starts so later hits cannot start mobDies a second time.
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
				
		// Starts mobDies without checking alreadyDead, and sets the flag so later body hits cannot
		// start another death.
		alreadyDead = true;		
		StartCoroutine("mobDies", box);
	}
	
	private IEnumerator mobDies(DamageBox box) {
		
		// Stops the poll and both frightening coroutines so none of them can restart the motor or
		// a fright animation during the death.
		CancelInvoke("checkNursePosition");
		StopCoroutine("mobAttacks");
		StopCoroutine("StopFrightening");
		StopCoroutine("StartFrightening");
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		mobStatus.pauseAttacking = true;			
		mobMotor.speed = 0f;		
		
		// Removes this component's own collider so the dying body takes no more hits.
		Destroy(collider);
		
		// The box that landed the hit picks the animation: HEAD plays diesByHeadShot, and any
		// other type plays dies.
		bool headShot = box.getBoxType() == MobInformation.DamageBoxType.HEAD;
		if(!headShot) {
			yield return aiAnim.StartCoroutine("dies", box);
		} else {
			yield return aiAnim.StartCoroutine("diesByHeadShot", box);
		}
		
		yield return new WaitForSeconds(2.0f);
		Destroy(gameObject);
	}
	
	private IEnumerator mobDiesFromGrenade() {
		
		CancelInvoke("checkNursePosition");
		StopCoroutine("StopFrightening");
		StopCoroutine("StartFrightening");
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		StopCoroutine("mobAttacks");
		
		mobStatus.pauseAttacking = true;			
		mobMotor.speed = 0f;
		Destroy(collider);
		
		// A grenade brings no hit box, so the BODY type is passed to the death animation instead.
		yield return aiAnim.StartCoroutine("dies", MobInformation.DamageBoxType.BODY);
		
		yield return new WaitForSeconds(2.0f);
		Destroy(gameObject);
	}
		
	private IEnumerator applyMobDamageGrenade() {
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		if(mobStatus.isAttackingAtMelee) {
			mobStatus.pauseAttacking = true;
		}
		StopCoroutine("mobAttacks");
		
		// Stops a hurt animation already running on aiAnim so the new one starts from the
		// beginning.
		aiAnim.StopCoroutine("applyDamage");
		mobStatus.isHurt = true;	
		
		// The saved speed is given back only when the nurse is not in melee; in melee the speed
		// stays at zero.
		float oldSpeed = mobMotor.speed;
		mobMotor.speed = 0f;

		yield return aiAnim.StartCoroutine("applyDamageGrenade");
		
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
	
	private IEnumerator applyMobDamage(DamageBox box) {
		
		StopCoroutine("mobThrows");
		throwsOver(0);
		
		if(mobStatus.isAttackingAtMelee) {
			mobStatus.pauseAttacking = true;
		}
		StopCoroutine("mobAttacks");
		
		aiAnim.StopCoroutine("applyDamage");
		mobStatus.isHurt = true;	
		
		float oldSpeed = mobMotor.speed;
		mobMotor.speed = 0f;
		
		yield return aiAnim.StartCoroutine("applyDamage", box);
		
		if(!mobStatus.isDead) {
			if(!mobStatus.isAttackingAtMelee) {
				throwsOver(oldSpeed); 
				mobStatus.isHurt = false; 
				// A nurse hit while frightened stays where it is and goes back to the frightened
				// loop instead of recovering its speed.
				if(isFrightened) {
					mobMotor.speed = 0f;
					aiAnim.StartCoroutine("frightenedState", NurseState.FRIGHTENED);
				} else {
					mobMotor.speedRecovery(); 
				}
			} else { 
				mobStatus.pauseAttacking = false; 
				mobStatus.isHurt = false;
			}
		}
	}
	
	public override void aiPathComplete() {
		
		base.aiPathComplete();
		
		// Turns the motor off for good; isArrived makes the next poll tick end the fright.
		mobMotor.enabled = false;
		transform.LookAt(player);
		isArrived = true;
		
		StartCoroutine("launchKiss", player);
		
	}
	
	private IEnumerator launchKiss(Transform player) {
		
		yield return aiAnim.StartCoroutine("kiss");
		
		// The player is healed only if the nurse survived the kiss animation. The nurse is hidden
		// rather than destroyed here, and the object is removed 1.5 seconds later either way.
		if(!mobStatus.isDead) {
			playerStatusManager.fullHeal();
			aiFxController.NurseKiss();
			
			for(int i = 0; i < colliders.Length; i++) {
				colliders[i].enabled = false;
			}
			
			for(int i = 0; i < renderers.Length; i++) {
				renderers[i].enabled = false;
			}
		}
		
		yield return new WaitForSeconds(1.5f);
		
		if(gameObject != null) {
			Destroy(gameObject);
		}
	}
}
