using UnityEngine;

/// <summary>
/// Plays the player avatar's sounds by id on its AudioSource, the way a mob plays its own.
/// </summary>
public class FxAvatarController : MobFxController
{
	/// <summary>
	/// Plays the clip with this id. Unless force is set, a sound already playing is not cut.
	/// </summary>
	public void playAvatarSound(string clipId, bool force)
	{
		playMobSound(clipId, force);
	}
}
