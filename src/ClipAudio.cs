using UnityEngine;

/// <summary>
/// A sound clip under the id that animation events and scripts play it by.
/// </summary>
[System.Serializable]
public class ClipAudio
{
	public string clipId;
	public AudioClip clip;
}
