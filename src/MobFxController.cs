using UnityEngine;

/// <summary>
/// Plays a mob's sounds by id on the mob's AudioSource.
/// </summary>
public class MobFxController : MonoBehaviour
{
	public ClipAudio[] clipAudios = new ClipAudio[0];

	private AudioSource source;

	/// <summary>
	/// Finds the AudioSource; called by the lane when the mob is built and again when it spawns, and
	/// by AvatarManager when the avatar is put in the scene.
	/// </summary>
	public void Init()
	{
		source = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the clip with this id. Unless force is set, a sound already playing is not cut.
	/// </summary>
	public void playMobSound(string clipId, bool force)
	{
		if (source == null)
			Init();
		if (source == null || (!force && source.isPlaying))
			return;
		foreach (ClipAudio clipAudio in clipAudios)
		{
			if (clipAudio.clipId == clipId)
			{
				source.clip = clipAudio.clip;
				source.Play();
				return;
			}
		}
	}

	/// <summary>
	/// Stops the clip with this id; an empty id stops whatever plays.
	/// </summary>
	public void stopSound(string clipId)
	{
		if (source == null)
			Init();
		if (source == null)
			return;
		if (string.IsNullOrEmpty(clipId) || isClip(clipId, source.clip))
			source.Stop();
	}

	private bool isClip(string clipId, AudioClip clip)
	{
		foreach (ClipAudio clipAudio in clipAudios)
		{
			if (clipAudio.clipId == clipId && clipAudio.clip == clip)
				return true;
		}
		return false;
	}
}
