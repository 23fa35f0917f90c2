using UnityEngine;

/// <summary>
/// The one loading screen that lives across scenes: StartSplash fades out, loads a scene and fades
/// it in, and splashScreenOver then tells the new scene's scripts they can start.
/// </summary>
public class SplashScreen : MonoBehaviour
{
	public delegate void SplashScreenOverHandler();
	public event SplashScreenOverHandler splashScreenOver;

	/// <summary>
	/// The scene being loaded, or the one open when no load is under way.
	/// </summary>
	public string levelToLoad;

	/// <summary>
	/// Seconds of each fade, out of the old scene and into the new one, in real time.
	/// </summary>
	public float fadeDuration = 0.5f;

	private bool isLoading;
	private bool loadRequested;
	private bool levelLoaded;
	private float fade;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void StartSplash(string level)
	{
		levelToLoad = level;
		isLoading = true;
		loadRequested = false;
		levelLoaded = false;
		fade = 0f;
	}

	void OnLevelWasLoaded(int level)
	{
		levelLoaded = isLoading;
		fade = 0f;
	}

	void Update()
	{
		if (!isLoading)
			return;
		fade += Time.unscaledDeltaTime;
		if (!levelLoaded)
		{
			// Fades out, then loads; the load itself happens at the end of the frame.
			if (fade >= fadeDuration && !loadRequested)
			{
				loadRequested = true;
				Application.LoadLevel(levelToLoad);
			}
			return;
		}
		if (fade < fadeDuration)
			return;
		isLoading = false;
		levelLoaded = false;
		if (splashScreenOver != null)
			splashScreenOver();
	}

	/// <summary>
	/// True while a scene is loading, so splashScreenOver is still to come.
	/// </summary>
	public bool splashNeedsUpdate()
	{
		return isLoading;
	}

	public bool isEventNull()
	{
		return splashScreenOver == null;
	}

	/// <summary>
	/// Forgets every listener, such as those of the scene being left.
	/// </summary>
	public void resetEvents()
	{
		splashScreenOver = null;
	}
}
