/*
 * Tracks which arms a mob still has. Awake starts with both arms, and setDismember clears the flag
 * for a left or right arm hit; any other box type changes nothing.
 */
using UnityEngine;

public class MobStatusManager : MonoBehaviour {
	
	[System.Serializable]
	public class MobStatusInfo {
		public bool hasLeftArm = true ;
		public bool hasRightArm = true ;
	}

	public MobStatusInfo statusInfo;

	void Awake () {
		statusInfo = new MobStatusInfo();
	}
	
	public void setDismember (MobInformation.DamageBoxType boxType) {
		switch(boxType){
			case MobInformation.DamageBoxType.LEFT_ARM :
				statusInfo.hasLeftArm = false;
				break;
			case MobInformation.DamageBoxType.RIGHT_ARM : 
				statusInfo.hasRightArm = false;
				break ;
		}
	}
}
