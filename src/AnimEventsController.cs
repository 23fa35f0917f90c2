/*
 * Plays a sound by clip id on either the mob's effects controller or the avatar's, chosen by
 * isMob, and stops the current sound first.
 */
using UnityEngine;

public class AnimEventsController : MonoBehaviour {
	
	public enum AnimState{NONE, ATTACK, ATTACK_RANGE}
	
	private MobFxController soundFxController;
	public FxAvatarController avatarSoundFxController;
	/// <summary>
	/// When true, the controller found in Awake is used; when false, the public
	/// avatarSoundFxController is used.
	/// </summary>
	public bool isMob = true;
	
	private void Awake() {
		soundFxController = GetComponent<MobFxController>();	
	}
	
	public void playSound(string clipId) {
		if(isMob && soundFxController != null) {
			soundFxController.stopSound(string.Empty);
			soundFxController.playMobSound(clipId, true);
		} else if(!isMob && avatarSoundFxController != null) {
			avatarSoundFxController.stopSound(string.Empty);
			avatarSoundFxController.playAvatarSound(clipId, true);
		}
	}
	
}
