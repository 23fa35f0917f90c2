/*
 * Scrolls the credits upward and then returns to the main menu, showing an advert first when that
 * is enabled. For non-premium players, Awake hooks the advert service's error and dismiss events
 * to the return-to-menu step. Start finds the splash screen and starts a coroutine that, after two
 * seconds, tweens the credits over 30 seconds and records the start time. endCredits runs when the
 * tween finishes, or when the player presses a key or releases the left mouse button. Update
 * allows that input only timeToWaitBeforeExitActive seconds after the tween starts.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : MonoBehaviour {
	
	private DataManager dataManager;
	
	public PlayHavenContentRequester playHavenContentRequester;
	
	public GameObject creditsContent;
	
	public float yToReach = 0f;
	private bool clicked = false;
	private SplashScreen splash;
	public PlayHavenManager playHavenManager;
	
	public float timeForOneAsset = 2.0f;
	/// <summary>
	/// -1 means the tween has not started yet, which keeps Update from accepting input.
	/// </summary>
	private float timer = -1;
	public  float timeToWaitBeforeExitActive = 5.0f;
	
	private void Awake() {
		dataManager = DataManager.GetInstance();
		
		// Only non-premium players get these handlers, since only they are shown the advert.
		if(!dataManager.PremiumVersion) {
			playHavenManager.OpenNotification();
			playHavenManager.OnErrorContentRequest += new PlayHaven.ErrorHandler(playHavenManager_OnErrorContentRequest);
			playHavenManager.OnErrorCancelRequest += new PlayHavenManager.CancelRequestHandler(playHavenManager_OnErrorCancelRequest);
			playHavenManager.OnErrorMetadataRequest += new PlayHaven.ErrorHandler(playHavenManager_OnErrorMetadataRequest);
			playHavenManager.OnErrorOpenRequest += new PlayHaven.ErrorHandler(playHavenManager_OnErrorOpenRequest);
			playHavenManager.OnDismissContent += new PlayHaven.DismissHandler(playHavenManager_OnDismissContent);
		}
	}
	
	void playHavenManager_OnErrorOpenRequest (int requestId, PlayHaven.Error error)
	{
		goToMainMenu ();
	}

	void playHavenManager_OnErrorMetadataRequest (int requestId, PlayHaven.Error error)
	{
		goToMainMenu ();
	}

	void playHavenManager_OnErrorContentRequest (int requestId, PlayHaven.Error error)
	{
		goToMainMenu ();
	}
	
	void playHavenManager_OnErrorCancelRequest (int hashCode)
	{
		goToMainMenu ();
	}
	
	private void goToMainMenu() {
		splash.StartSplash ("MainMenu");
	}
		
	void playHavenManager_OnDismissContent (int requestId, PlayHaven.DismissType dismissType)
	{
		goToMainMenu ();
	}
	
	private void Start() {
		splash = FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
		StartCoroutine("startCredits");
	}
	
	private IEnumerator startCredits() {		
		yield return new WaitForSeconds(2.0f);
		TweenPosition tween = creditsContent.AddComponent<TweenPosition>();		
		tween.from = creditsContent.transform.localPosition;
		tween.to = new Vector3(creditsContent.transform.localPosition.x, yToReach, creditsContent.transform.localPosition.z);
		tween.duration = 30;
		tween.eventReceiver = gameObject;
		// The tween calls endCredits by name on this object when it finishes.
		tween.callWhenFinished = "endCredits";
		timer = Time.time;
	}
	
	private void Update() {
		if(timer != -1 && Time.time - timer >= timeToWaitBeforeExitActive) {
			if(Input.anyKeyDown || Input.GetMouseButtonUp(0)) {
				endCredits();
			}
		}
	}
	
	private void endCredits() {
		// clicked makes this run only once, so the tween finishing after a skip, or a second key
		// press, does nothing.
		if(!clicked && !dataManager.displayCommercialWithCredits) {
			clicked = true;
			splash.resetEvents();
			splash.StartSplash("MainMenu");
		} else if(!clicked && dataManager.displayCommercialWithCredits) {
			clicked = true;
			splash.resetEvents();
			// A premium player gets no advert and goes straight back to the menu.
			if(!dataManager.PremiumVersion) {
				// The menu is reached later, through the dismiss or error handlers hooked in
				// Awake.
				playHavenContentRequester.Request();
			} else {
				goToMainMenu();
			}
		}
	}
}
