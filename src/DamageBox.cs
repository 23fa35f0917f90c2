/*
 * Links a hit area on a mob to its AI and decides what a hit there does. A normal box passes one
 * hit to the AI and then disables itself, a visible head causes a head shot, and the protected
 * heads of soldier, boss and biker mobs only send soldierHeadHurt.
 */
using UnityEngine;

public class DamageBox : MonoBehaviour {
	
	public AI mobAI;
	public MobInformation.DamageBoxType damageBoxType;
	public bool canBeDismember = false;	
	public ScaleBonesTest boneScale;
	public bool soldierHead = false;
	public bool canBeDamaged = true;
	
	public void InitDamageBox(AI ai, MobInformation.DamageBoxType boxType, bool dismember, Transform boneScaleObject) {
		
		mobAI = ai;
		damageBoxType = boxType;
		canBeDismember = dismember;
		// The bone-scaling component goes on the given bone object, or on this box when none is
		// given.
		if(canBeDismember) {
			if(boneScaleObject != null) {
				boneScale = boneScaleObject.gameObject.AddComponent<ScaleBonesTest>();
			} else {
				boneScale = gameObject.AddComponent<ScaleBonesTest>();
			}
		}
		
		soldierHead = (mobAI.mobType == MobType.ZOMBIE_SOLDIER || mobAI.mobType == MobType.BOSS || mobAI.mobType == MobType.BIKER) && damageBoxType == MobInformation.DamageBoxType.HEAD;
			
		if(soldierHead) {
			canBeDamaged = false;
		}
	}
	
	public void setAI(AI ai) {
		mobAI = ai;
	}
	
	public void DamageFromGrenade(float damageDone) {
		mobAI.DamageFromGrenade(damageDone);
	}
	
	public void Damage(float damageDone) {
		
		// Protected heads stay undamageable, so every hit on them can trigger the stagger again.
		if(soldierHead) {
			mobAI.SendMessage("soldierHeadHurt");
		} else if(canBeDamaged && !mobAI.getMobStatus().isDead) {
			
			// Caso di colpo alla testa e destruibile
			if(damageBoxType == MobInformation.DamageBoxType.HEAD && !mobAI.getMobStatus().isHeadHidden) {
				// The box disables itself after reporting, so a head gives only one head shot;
				// while the head is hidden, hits do nothing and the box stays active.
				mobAI.HeadShot(this);
				canBeDamaged = false;
				Destroy(collider);
			} else if(damageBoxType != MobInformation.DamageBoxType.HEAD) {  // non testa
				mobAI.Damage(damageDone, damageBoxType, this);
				if(damageBoxType != MobInformation.DamageBoxType.HEAD) { // corpo o arti
					canBeDamaged = false;
					Destroy(collider);
				}
			}
		}
	}
	
	public void scaleBones() {
		// Only dismemberable boxes that got a ScaleBonesTest in InitDamageBox can be scaled away.
		if(boneScale != null && canBeDismember) {
			boneScale.scaleAndMakeInvisible = true;
		}
	}
	
	public AI getMobAI() {
        return mobAI;
    }
	
	public MobInformation.DamageBoxType getBoxType() {
		return damageBoxType;
	}

}
