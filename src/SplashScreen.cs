using UnityEngine;

/// <summary>
/// The one loading screen that lives across scenes: StartSplash loads a scene, and once the new
/// scene is up splashScreenOver tells the scene's scripts they can start.
/// </summary>
public class SplashScreen : MonoBehaviour
{
	public delegate void SplashScreenOverHandler();
	public event SplashScreenOverHandler splashScreenOver;

	/// <summary>
	/// The scene being loaded, or the one open when no load is under way.
	/// </summary>
	public string levelToLoad;

	private bool isLoading;
	private bool levelLoaded;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void StartSplash(string level)
	{
		levelToLoad = level;
		isLoading = true;
		Application.LoadLevel(level);
	}

	void OnLevelWasLoaded(int level)
	{
		levelLoaded = isLoading;
	}

	/// <summary>
	/// The frame after the load, once the new scene's objects are awake and listening.
	/// </summary>
	void Update()
	{
		if (!levelLoaded)
			return;
		levelLoaded = false;
		isLoading = false;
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
