/*
 * Plays a sequence of movie textures full screen, each with the audio clip at the same index, then
 * loads a scene. playCurrentVideos sets up the lists and starts the clip at currentIndex. Update
 * advances when a clip's duration has passed, and checkPcSkip jumps ahead on a key press or click.
 * On the last clip, both paths load sceneToLoad.
 */
using UnityEngine;
using System.Collections;

public class VideoVisualizer : MonoBehaviour {
	public bool standAloneComponent = false;

	public string sceneToLoad = null;

	private bool skipped;
	
	private AudioSource audioSource;

	public MovieTexture[] videosToPlay;
	public AudioClip[] audioClipsToPlay;
	private AudioClip currentAudioClip;

	private int currentIndex;
	private float currentDuration;
	private MovieTexture currentMovieTexture;

	private float[] lengths;

	private bool skip;

	private DataManager dataManager;

	private bool skippedExternalSplash;

	private float controllerTimer = -1;

	private bool videoCanBeSkipped;

	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
		
		audioSource.rolloffMode = AudioRolloffMode.Linear;

		dataManager = DataManager.GetInstance();
	}
	
	void Start()
	{
		if (standAloneComponent) 
		{
			videoCanBeSkipped = true;

			playCurrentVideos (null, null, sceneToLoad);
		}
	}
	
	/// <summary>
	/// Passed arrays replace the inspector ones only when they are not empty. audioClipsToPlay is
	/// read at the same index as videosToPlay, so it needs at least as many entries. An empty scene
	/// name is only logged, and playback still goes on.
	/// </summary>
	void playCurrentVideos(UnityEngine.Object[] videos, UnityEngine.Object[] audioClips, string sceneToLoadAfterwards)
	{
		if(!dataManager.isSoundOn())
		{
			audioSource.mute = true;
		}

		if (sceneToLoadAfterwards == null || sceneToLoadAfterwards == string.Empty) {
			Debug.Log ("[ERR] scene to load can't be empty");
		}
		sceneToLoad = sceneToLoadAfterwards;

		if((videos == null	|| videos.Length == 0) &&
		   (audioClips == null || audioClips.Length == 0) &&
		   (videosToPlay == null || videosToPlay.Length == 0) &&
		   (audioClipsToPlay == null || audioClipsToPlay.Length == 0)) {
			Debug.Log("[ERR] videos tab can't be empty");
			return;
		}

		if (audioClips != null	&& audioClips.Length > 0) {
			audioClipsToPlay = (AudioClip[])audioClips;
		}

		if (videos != null	&& videos.Length > 0) {
			videosToPlay = (MovieTexture[])videos;
		}

		// Durations are cached so Update can compare the elapsed time against the current clip's
		// length.
		lengths = new float[videosToPlay.Length];
		for(int w = 0; w < videosToPlay.Length; w++)
		{
			lengths[w] = videosToPlay[w].duration;
		}
		
		currentDuration = lengths[currentIndex];
		currentMovieTexture = videosToPlay[currentIndex];
		currentAudioClip = audioClipsToPlay[currentIndex];
		StartCoroutine("initCurrentVideo");
		// controllerTimer marks when the clip started; -1 means nothing is playing, which also
		// stops OnGUI from drawing.
		controllerTimer = Time.time;
	}
	
	/// <summary>
	/// &amp;&amp; binds tighter than ||, so a set skip flag advances on its own, while the timed
	/// switch also needs videoCanBeSkipped, which only the stand-alone path sets.
	/// </summary>
	void Update()
	{
		// Switch video between to given movies
		if(videoCanBeSkipped && controllerTimer != -1 && Time.time - controllerTimer >= currentDuration
		    || skip)
		{
			if(currentMovieTexture != null)
			{
				currentMovieTexture.Stop();
				audioSource.Stop();
			}
			
			skip = false;
			// On the last clip, the timer is cleared before the scene loads so the switch does not
			// fire again.
			if(currentIndex == videosToPlay.Length-1)
			{
				controllerTimer = -1;

				Application.LoadLevel(sceneToLoad);
			}
			else
			{
				currentIndex++;
				
				currentDuration = lengths[currentIndex];
				currentMovieTexture = videosToPlay[currentIndex];
				currentAudioClip = audioClipsToPlay[currentIndex];
				StartCoroutine("initCurrentVideo");
				controllerTimer = Time.time;
			}
		}

		checkPcSkip();
	}
	
	/// <summary>
	/// Restarts the current movie from its beginning and plays its matching audio clip.
	/// </summary>
	IEnumerator initCurrentVideo()
	{	
		currentMovieTexture.Stop();
		currentMovieTexture.Play();
		
		audioSource.clip = currentAudioClip;
		audioSource.Play();

		return null;
	}

	void OnGUI()
	{
		if(currentMovieTexture != null && controllerTimer != -1)
			GUI.DrawTexture(new Rect(0, Screen.height/2 - Screen.height/2, Screen.width, Screen.height), currentMovieTexture, ScaleMode.StretchToFill);
	}

	private void checkPcSkip()
	{
		// On the last clip, a press loads the scene at once; on earlier clips, only stand-alone
		// mode advances, by re-running playCurrentVideos at the next index.
		if(Input.anyKeyDown || Input.GetMouseButtonDown(0))
		{
			if(!skipped)
			{
				if(currentIndex+1 == videosToPlay.Length)
				{
					audioSource.Stop();

					Application.LoadLevel(sceneToLoad);
				}
				else
				{
					if(standAloneComponent)
					{
						currentIndex++;

						playCurrentVideos(null, null, sceneToLoad);
					}
						
					skipped = false;
				}
			}
		}
	}
}
