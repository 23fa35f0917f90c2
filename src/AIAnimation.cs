/*
 * Picks and plays legacy Animation clips for a mob. InitAnimation looks up clips by name on the
 * Animation component, sorts them into per-situation tables sized by the isNurse and isMecano
 * flags, and sets their wrap modes. The coroutines stop what is playing, play a random entry from
 * one table and wait its length; several then hand back to restoreFromDamage, which resumes
 * walking, or idling during melee. The current walk clip and isScreaming are shared state: drawing
 * the clip named Idle-Scream sets the AIMotor speed to zero, and any other walk clip restores the
 * motor's saved speed. InitAnimation must run before any other member, since it also fetches the
 * AI status that the coroutines read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AIAnimation : MonoBehaviour {

	private MobStatusManager statusManager;
	private AnimClipInfo[] hurtClipsInfo;
	private AnimClipInfo[] deadClipsInfo;
	private AnimClipInfo[] headshotClipsInfo;
	private AnimClipInfo[] leftArmDismemberClipsInfo;
	private AnimClipInfo[] rightArmDismemberClipsInfo;
	private AnimClipInfo[] walkClipsInfo;
	private AnimClipInfo[] attackClipsInfo;
	private AnimClipInfo[] idleClipsInfo;
	private AnimClipInfo startGrabClipInfo;
    private AnimClipInfo loopGrabClipInfo;
	private AnimClipInfo endGrabClipInfo;
    private AnimClipInfo biteClipInfo;
	private Animation animPool;
	private AI zombieAI;
	/// <summary>
	/// Fetched once at the end of InitAnimation; the coroutines read isDead and isAttackingAtMelee
	/// from it.
	/// </summary>
	private AI.AIStatus mobStatus;
	/// <summary>
	/// Walk clip now in use; InitAnimation, restoreFromDamage, walkEnd and pushBackZombie replace
	/// it, and the death coroutines stop it by name.
	/// </summary>
	private AnimClipInfo currentWalkClip;
	private AnimClipInfo soldierHurtHead;
	private AnimClipInfo zombieThrowsClip;
	private AnimClipInfo fearLoopClip;
	private AnimClipInfo fearStartClip;
	private AnimClipInfo fearEndClip;
	private AnimClipInfo kissClip;

	private AIMotor aiMotor;

	/// <summary>
	/// True while the current walk clip is Idle-Scream; each place that sets it also sets the motor
	/// speed either to zero or back to its saved value.
	/// </summary>
	private bool isScreaming;

	public bool isNurse;
	public bool isMecano;

	/// <summary>
	/// Pairs a clip with its length in seconds, which the coroutines wait for after starting the
	/// clip.
	/// </summary>
	[Serializable]
    public class AnimClipInfo {
        public AnimationClip clip;
        public float length;
    }

	public void InitAnimation ()
	{
		this.animPool = GetComponent<Animation>();
		this.aiMotor = GetComponent<AIMotor>();
		this.statusManager = GetComponent<MobStatusManager>();

		// Table sizes depend on the flags: the nurse gets one walk clip plus kiss and fear clips,
		// the mecano one walk clip, and other mobs five walk clips, the fifth being Idle-Scream, a
		// standing variant.
		if(isNurse){
			// nurse only
			kissClip = new AnimClipInfo();
			walkClipsInfo = new AnimClipInfo[1];
			kissClip.clip = animPool["kiss"].clip;
			kissClip.length = animPool["kiss"].clip.length;
		}
		else if(isMecano){
			// mecano
			walkClipsInfo = new AnimClipInfo[1];
		}
		else{
			walkClipsInfo = new AnimClipInfo[5];
		}
		
		// Entries are allocated before being filled; slot 0 always holds the clip named walk, and
		// slots 1 to 4 exist only for regular mobs.
		for(int i=0; i<walkClipsInfo.Length; i++){
			walkClipsInfo[i] = new AnimClipInfo();
		}

		walkClipsInfo[0].clip = animPool["walk"].clip;
		walkClipsInfo[0].length = animPool["walk"].clip.length;

		if(!isNurse && !isMecano){
			walkClipsInfo[1].clip = animPool["walk01"].clip;
			walkClipsInfo[1].length = animPool["walk01"].clip.length;

			walkClipsInfo[2].clip = animPool["walk02"].clip;
			walkClipsInfo[2].length = animPool["walk02"].clip.length;
			
			walkClipsInfo[3].clip = animPool["walk03"].clip;
			walkClipsInfo[3].length = animPool["walk03"].clip.length;

			walkClipsInfo[4].clip = animPool["Idle-Scream"].clip;
			walkClipsInfo[4].length = animPool["Idle-Scream"].clip.length;
		}

		//hurtClipsInfo

		if(!isNurse && !isMecano){
			hurtClipsInfo = new AnimClipInfo[2];
			
			for(int i=0; i<hurtClipsInfo.Length; i++){
				hurtClipsInfo[i] = new AnimClipInfo();
			}
			
			hurtClipsInfo[0].clip = animPool["Hurt-Body01"].clip;
			hurtClipsInfo[0].length = animPool["Hurt-Body01"].clip.length;
			
			hurtClipsInfo[1].clip = animPool["Hurt-Body02"].clip;
			hurtClipsInfo[1].length = animPool["Hurt-Body02"].clip.length;
		} else if(isMecano){
			hurtClipsInfo = new AnimClipInfo[1];
			
			for(int i=0; i<hurtClipsInfo.Length; i++){
				hurtClipsInfo[i] = new AnimClipInfo();
			}
			
			hurtClipsInfo[0].clip = animPool["Hurt-Body"].clip;
			hurtClipsInfo[0].length = animPool["Hurt-Body"].clip.length;
		}


		//deadClipsInfo
		if(!isNurse){
			deadClipsInfo = new AnimClipInfo[2];
		}
		else if(!isMecano) {
			deadClipsInfo = new AnimClipInfo[1];
		}

		for(int i=0; i<deadClipsInfo.Length; i++){
			deadClipsInfo[i] = new AnimClipInfo();
		}

		if(!isNurse){		
			deadClipsInfo[0].clip = animPool["Dead01"].clip;
			deadClipsInfo[0].length = animPool["Dead01"].clip.length;
				
			deadClipsInfo[1].clip = animPool["Dead02"].clip;
			deadClipsInfo[1].length = animPool["Dead02"].clip.length;
		}
		else if(!isMecano) {
			deadClipsInfo[0].clip = animPool["dead"].clip;
			deadClipsInfo[0].length = animPool["dead"].clip.length;
		}

		// Headshot, attack and idle tables are filled for every non-nurse mob; the arm-dismember
		// tables are filled only for regular mobs, so only they have a table for the arm cases of
		// applyDamage.
		if(!isNurse){
			//headshotClipsInfo
			headshotClipsInfo = new AnimClipInfo[1];
			
			for(int i=0; i<headshotClipsInfo.Length; i++){
				headshotClipsInfo[i] = new AnimClipInfo();
			}
			
			headshotClipsInfo[0].clip = animPool["Dead-Head"].clip;
			headshotClipsInfo[0].length = animPool["Dead-Head"].clip.length;
			
			if(!isMecano) {
				//left arm dismember
				leftArmDismemberClipsInfo = new AnimClipInfo[1];
				
				for(int i=0; i<leftArmDismemberClipsInfo.Length; i++){
					leftArmDismemberClipsInfo[i] = new AnimClipInfo();
				}
				
				leftArmDismemberClipsInfo[0].clip = animPool["Hurt-Larm"].clip;
				leftArmDismemberClipsInfo[0].length = animPool["Hurt-Larm"].clip.length;
				
				
				//right arm dismember
				rightArmDismemberClipsInfo = new AnimClipInfo[1];
				
				for(int i=0; i<rightArmDismemberClipsInfo.Length; i++){
					rightArmDismemberClipsInfo[i] = new AnimClipInfo();
				}
				
				rightArmDismemberClipsInfo[0].clip = animPool["Hurt-Rarm"].clip;
				rightArmDismemberClipsInfo[0].length = animPool["Hurt-Rarm"].clip.length;
			}
			
			//attackClipsInfo
			attackClipsInfo 					= new AnimClipInfo[1];
			
			for(int i=0; i<attackClipsInfo.Length; i++){
				attackClipsInfo[i] = new AnimClipInfo();
			}
			
			attackClipsInfo[0].clip 			= animPool["Attack-Claw"].clip;
			attackClipsInfo[0].length 			= animPool["Attack-Claw"].clip.length;
			
			
			//idleClipsInfo
			idleClipsInfo = new AnimClipInfo[2];
			
			for(int i=0; i<idleClipsInfo.Length; i++){
				idleClipsInfo[i] = new AnimClipInfo();
			}
			
			idleClipsInfo[0].clip = animPool["Idle"].clip;
			idleClipsInfo[0].length = animPool["Idle"].clip.length;
			
			idleClipsInfo[1].clip = animPool["Idle-Debile"].clip;
			idleClipsInfo[1].length = animPool["Idle-Debile"].clip.length;
			
			
			// SOLDIER ONLY
			if(animPool["Hurt-Head"] != null){
				soldierHurtHead = new AnimClipInfo();
				soldierHurtHead.clip = animPool["Hurt-Head"].clip;
				soldierHurtHead.length = animPool["Hurt-Head"].clip.length;
			}
	
			
			//ATTAQUE THROWS ZOMBIE
			if(animPool["Attack-Throw"] != null){
				zombieThrowsClip = new AnimClipInfo();
				zombieThrowsClip.clip = animPool["Attack-Throw"].clip;
				zombieThrowsClip.length = animPool["Attack-Throw"].clip.length;
			}
	
	
			//ZOMBIE GRAB BITE
			if(animPool["Grab-Bite"] != null){
				biteClipInfo = new AnimClipInfo();
				biteClipInfo.clip = animPool["Grab-Bite"].clip;
				// Grab clips are set to play once on the clip asset; the Grab-Loop state is
				// switched to Loop further down, so it repeats while zombieStartToGrab or
				// zombieBites leaves it playing.
				biteClipInfo.clip.wrapMode = WrapMode.Once;
				biteClipInfo.length = animPool["Grab-Bite"].clip.length;
			}
			
			if(animPool["Grab-Start"] != null){
				startGrabClipInfo = new AnimClipInfo();
				startGrabClipInfo.clip = animPool["Grab-Start"].clip;
				startGrabClipInfo.clip.wrapMode = WrapMode.Once;
				startGrabClipInfo.length = animPool["Grab-Start"].clip.length;
			}
			
			if(animPool["Grab-Loop"] != null){
				loopGrabClipInfo = new AnimClipInfo();
				loopGrabClipInfo.clip = animPool["Grab-Loop"].clip;
				loopGrabClipInfo.clip.wrapMode = WrapMode.Once;
				loopGrabClipInfo.length = animPool["Grab-Loop"].clip.length;
			}
			
			if(animPool["Grab-End"] != null){
				endGrabClipInfo = new AnimClipInfo();
				endGrabClipInfo.clip = animPool["Grab-End"].clip;
				endGrabClipInfo.clip.wrapMode = WrapMode.Once;
				endGrabClipInfo.length = animPool["Grab-End"].clip.length;
			}
		}
		
		if(isNurse){
			//NURSE ONLY
			//fearLoopClipInfo
			if(animPool["fearLoop"] != null){
				fearLoopClip = new AnimClipInfo();
				fearLoopClip.clip = animPool["fearLoop"].clip;
				fearLoopClip.clip.wrapMode = WrapMode.Loop;
				fearLoopClip.length = animPool["fearLoop"].clip.length;
				
				
				//fearStartClipInfo
				fearStartClip = new AnimClipInfo();
				fearStartClip.clip = animPool["fearStart"].clip;
				fearStartClip.clip.wrapMode = WrapMode.Once;
				fearStartClip.length = animPool["fearStart"].clip.length;
				
				
				//fearStopClipInfo
				fearEndClip = new AnimClipInfo();
				fearEndClip.clip = animPool["fearStop"].clip;
				fearEndClip.clip.wrapMode = WrapMode.Once;
				fearEndClip.length = animPool["fearStop"].clip.length;
			}
		}
		
		
		
		
		
		
		/****
		 * LOOP ANIMATION
		***/
		
		animPool["walk"].wrapMode = WrapMode.Loop;

		// ClampForever holds Dead02 and Dead-Head on their last frame once finished, so the body
		// keeps its final pose; the walk and idle states loop until another clip replaces them.
		if(!isNurse){
			if(!isMecano) {
				animPool["Dead02"].wrapMode = WrapMode.ClampForever;
				animPool["Dead-Head"].wrapMode = WrapMode.ClampForever;

				animPool["walk01"].wrapMode = WrapMode.Loop;
				animPool["walk02"].wrapMode = WrapMode.Loop;
				animPool["walk03"].wrapMode = WrapMode.Loop;
			}
			
			animPool["Idle"].wrapMode = WrapMode.Loop;
			animPool["Idle-Scream"].wrapMode = WrapMode.Loop;
			animPool["Idle-Debile"].wrapMode = WrapMode.Loop;
			if(animPool["Grab-Loop"] != null)
				animPool["Grab-Loop"].wrapMode = WrapMode.Loop;
		}
		else if(animPool["fearLoop"] != null){
			animPool["fearLoop"].wrapMode = WrapMode.Loop;
		}
		
		// Integer Random.Range excludes its upper bound, so with five walk clips Length-1 draws
		// only indices 0 to 3, and a regular mob never starts on Idle-Scream. For one-clip tables
		// Range(0, 0) returns 0.
		currentWalkClip = walkClipsInfo[UnityEngine.Random.Range(0, walkClipsInfo.Length-1)];
		isScreaming = currentWalkClip.clip.name == "Idle-Scream";
		
		// A screaming mob stands still, so its speed is zeroed; otherwise speedRecovery restores
		// the speed AIMotor saved in Init.
		if(!isScreaming){
			aiMotor.speedRecovery();
		}
		else{
			aiMotor.speed = 0f;
		}
		
		animPool.Play(currentWalkClip.clip.name);
		
		zombieAI = GetComponent<AI>();
		
		mobStatus = zombieAI.getMobStatus();
	}

	/// <summary>
	/// Interrupts the current clip and any attack or throw coroutine, plays a hurt clip matched to
	/// the hit box, waits its length, then calls scaleBones on the box. StopCoroutine with a string
	/// only halts coroutines started with that string name, so mobAttacks and mobThrows must be
	/// started by name for these stops to reach them.
	/// </summary>
	public IEnumerator applyDamage (DamageBox box) {
		animPool.Stop();
		
		StopCoroutine("mobAttacks");
		StopCoroutine("mobThrows");
		
		MobInformation.DamageBoxType boxType = box.getBoxType();
		
		
		AnimClipInfo chosenClip = null;
		
		// Arm boxes use the dismember tables; every other box type falls back to the body hurt
		// clips.
		switch(boxType){
			case MobInformation.DamageBoxType.LEFT_ARM:
				chosenClip = leftArmDismemberClipsInfo[UnityEngine.Random.Range(0, leftArmDismemberClipsInfo.Length)];
				break;
				
			case MobInformation.DamageBoxType.RIGHT_ARM:
				chosenClip = rightArmDismemberClipsInfo[UnityEngine.Random.Range(0, rightArmDismemberClipsInfo.Length)];
				break;
				
			default:
				chosenClip = hurtClipsInfo[UnityEngine.Random.Range(0, hurtClipsInfo.Length)];
				break;
		}
		
		
		
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
		
		box.scaleBones();
		
		// A mob still alive after the wait resumes moving, and the status manager records the lost
		// part for this box type.
		if(!mobStatus.isDead){
			restoreFromDamage();
            statusManager.setDismember(boxType);
		}
	}

	/// <summary>
	/// Same flow as applyDamage without bone scaling or dismemberment; for the nurse the reaction
	/// is one of her death clips.
	/// </summary>
	public IEnumerator applyDamageGrenade ()
	{
		animPool.Stop();
		
		StopCoroutine("mobAttacks");
		StopCoroutine("mobThrows");
		
		AnimClipInfo chosenClip = isNurse ? deadClipsInfo[UnityEngine.Random.Range(0, deadClipsInfo.Length)] : hurtClipsInfo[UnityEngine.Random.Range(0, hurtClipsInfo.Length)];
		
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
		
		if(!mobStatus.isDead){
			restoreFromDamage();
		}
	}

	/// <summary>
	/// Plays a random death clip and waits its length; Dead02 then stays on its last frame because
	/// of its ClampForever wrap mode.
	/// </summary>
	public IEnumerator dies ()
	{
		animPool.Stop();
		
		StopCoroutine("mobAttacks");
		StopCoroutine("mobThrows");

		animPool.Stop(currentWalkClip.clip.name);
		
		AnimClipInfo chosenClip = deadClipsInfo[UnityEngine.Random.Range(0, deadClipsInfo.Length)];
		
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
	}

	/// <summary>
	/// Headshot death uses the single Dead-Head table entry, held on its last frame for regular
	/// mobs by ClampForever.
	/// </summary>
	public IEnumerator diesByHeadShot ()
	{
		animPool.Stop();
		
		StopCoroutine("mobAttacks");
		StopCoroutine("mobThrows");
		
		animPool.Stop(currentWalkClip.clip.name);
		
		AnimClipInfo chosenClip = headshotClipsInfo[UnityEngine.Random.Range(0, headshotClipsInfo.Length)];
		
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
	}

	/// <summary>
	/// During melee it switches to a random idle clip and leaves the walk state alone; otherwise it
	/// crossfades over 0.1 seconds into a walk clip drawn from the whole table, e.g. Range(0, 5)
	/// gives index 0 to 4, so unlike InitAnimation it can pick Idle-Scream and stop the motor.
	/// </summary>
	public void restoreFromDamage ()
	{
		StopCoroutine("mobThrows");
		
		if(mobStatus.isAttackingAtMelee){
			AnimClipInfo idleClip = idleClipsInfo[UnityEngine.Random.Range(0, idleClipsInfo.Length)];
			animPool.Play(idleClip.clip.name);
		}
		else{
			animPool.Stop("Hurt-Body01");
			currentWalkClip = walkClipsInfo[UnityEngine.Random.Range(0, walkClipsInfo.Length)];
			animPool.CrossFade(currentWalkClip.clip.name, 0.1f);
		
			isScreaming = currentWalkClip.clip.name == "Idle-Scream";
		
			if(!isScreaming){
				aiMotor.speedRecovery();
			}
			else{
				aiMotor.speed = 0f;
			}
		}
	}

	/// <summary>
	/// Only a mob that still has its right arm plays the claw attack first; one without goes
	/// straight to idling. The idle clip then runs nbCycle waits of its length, and playDangerGizmo
	/// is sent with 1.5 just before the last one, e.g. nbCycle 3 sends it at the start of the third
	/// wait; with nbCycle 0 the coroutine ends right after starting the idle clip.
	/// </summary>
	IEnumerator mobAttacks (int nbCycle)
	{
		AnimClipInfo chosenClip = null;
		
		if(statusManager.statusInfo.hasRightArm){
			animPool.Stop();
			
			StopCoroutine("mobThrows");
			
			chosenClip = attackClipsInfo[UnityEngine.Random.Range(0, attackClipsInfo.Length)];
		
			animPool.Play(chosenClip.clip.name);
			yield return new WaitForSeconds(chosenClip.length);
		}
		
		chosenClip = idleClipsInfo[UnityEngine.Random.Range(0, idleClipsInfo.Length)];
		
		animPool.Play(chosenClip.clip.name);
		
		for(int i=0; i<nbCycle; i++){
			if(i+1 == nbCycle){
				SendMessage("playDangerGizmo", 1.5f);
			}
			
			yield return new WaitForSeconds(chosenClip.length);
		}
	}

	public bool IsScreaming(){
		return isScreaming;
	}

	/// <summary>
	/// Redraws the walk clip when Random.value exceeds 0.7, about a 30 percent chance, and always
	/// while Idle-Scream is current, so a screaming mob gets a fresh draw each time, possibly
	/// Idle-Scream again. Play switches without a crossfade.
	/// </summary>
	public void walkEnd(int end){
		if(UnityEngine.Random.value > 0.7f || (currentWalkClip != null && currentWalkClip.clip.name == "Idle-Scream") ) {
			currentWalkClip = walkClipsInfo[UnityEngine.Random.Range(0, walkClipsInfo.Length)];
			animPool.Play(currentWalkClip.clip.name);
			isScreaming = currentWalkClip.clip.name == "Idle-Scream";
			if(!isScreaming){
				aiMotor.speedRecovery();
			}
			else{
				aiMotor.speed = 0f;
			}
		}
	}

	/// <summary>
	/// Uses soldierHurtHead, which exists only when the Animation has a Hurt-Head state; a
	/// surviving mob returns through restoreFromDamage.
	/// </summary>
	IEnumerator soldierHeadShot ()
	{
		animPool.Stop();
		
		StopCoroutine("mobThrows");
		StopCoroutine("mobAttacks");
		
		AnimClipInfo chosenClip = soldierHurtHead;
		
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
		
		if(!mobStatus.isDead){
			restoreFromDamage();
		}
	}

	/// <summary>
	/// Plays the throw clip once, then a surviving mob returns to walking or idling through
	/// restoreFromDamage.
	/// </summary>
	IEnumerator mobThrows (){
		animPool.Stop();
		
		AnimClipInfo chosenClip = zombieThrowsClip;
		
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
		
		if(!mobStatus.isDead){
			restoreFromDamage();
		}
	}

	/// <summary>
	/// Start and stop play once, FRIGHTENED plays the looping fear clip, and RUN draws from the
	/// nurse's single walk clip.
	/// </summary>
	IEnumerator frightenedState(NurseState state){
		AnimClipInfo chosenClip = null;
		switch(state){
			case NurseState.FRIGHTENED_START :
				chosenClip = fearStartClip;
				break;
			
			case NurseState.FRIGHTENED_STOP :
				chosenClip = fearEndClip;
				break;
				
			case NurseState.FRIGHTENED :
				chosenClip = fearLoopClip;
				break;
				
			case NurseState.RUN :
				chosenClip = walkClipsInfo[UnityEngine.Random.Range(0, walkClipsInfo.Length)];
				break;
		}
		
		animPool.Play(chosenClip.clip.name);
		yield return new WaitForSeconds(chosenClip.length);
	}

	/// <summary>
	/// Plays the nurse's kiss clip and waits its length, with no return to walking afterward.
	/// </summary>
	IEnumerator kiss(){
		animPool.Stop();
		AnimClipInfo chosenClip = kissClip;
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
	}

	/// <summary>
	/// Plays the grab start once, then leaves Grab-Loop playing with no wait, so the hold lasts
	/// until zombieBites or pushBackZombie plays another clip.
	/// </summary>
	IEnumerator zombieStartToGrab (){
		animPool.Stop();
		AnimClipInfo chosenClip = startGrabClipInfo;
		animPool.Play(chosenClip.clip.name);
        yield return new WaitForSeconds(chosenClip.length);
        chosenClip = loopGrabClipInfo;
        animPool.Play(chosenClip.clip.name);
	}

	/// <summary>
	/// Returns to Grab-Loop after the bite so the hold continues.
	/// </summary>
	IEnumerator zombieBites (){
        animPool.Stop();
        AnimClipInfo chosenClip = biteClipInfo;
        animPool.Play(chosenClip.clip.name);
        yield return new WaitForSeconds(chosenClip.length);
        chosenClip = loopGrabClipInfo;
        animPool.Play(chosenClip.clip.name);
    }

	/// <summary>
	/// Ends the grab and, if alive, crossfades into a walk clip; Length-1 leaves out Idle-Scream as
	/// in InitAnimation, and neither isScreaming nor the motor speed is touched here.
	/// </summary>
	IEnumerator pushBackZombie (){
		animPool.Stop();
		AnimClipInfo chosenClip = endGrabClipInfo;
		animPool.Play(chosenClip.clip.name);
		
		yield return new WaitForSeconds(chosenClip.length);
		
		if(!mobStatus.isDead){
			currentWalkClip = walkClipsInfo[UnityEngine.Random.Range(0, walkClipsInfo.Length-1)];
			animPool.CrossFade(currentWalkClip.clip.name, 0.1f);
		}
	}
}
