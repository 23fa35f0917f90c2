using UnityEngine;

/// <summary>
/// Plays the background music on this object's AudioSource; the last one awake is the instance.
/// </summary>
public class MusicController : MonoBehaviour
{
	private static MusicController instance;

	public static MusicController GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null && source.clip != null)
			source.Play();
	}

	public void stopSound()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null)
			source.Stop();
	}
}
