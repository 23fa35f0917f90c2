/*
 * Runs the in-game pause menu: Awake gathers the managers, builds the objective stars and labels
 * through init, and points the pause button's message at the HUD's pauseGame. Retry and
 * back-to-menu first open a confirm box whose buttons are redirected here; confirm() performs the
 * action stored in currentConfirmBoxState and cancel() destroys the box. Every exit sets
 * Time.timeScale back to 1, since it persists across scene loads.
 */
using UnityEngine;

public class PauseMenuManager : MonoBehaviour {
	
	private SplashScreen splashScreen;
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	private SensorManager sensorManager;
	
	public UILabel levelText;
	
	private SensorInformation[] staticSensorInformation;
	
	public UISprite[] stars;
	public UISprite[] failedStars;
	
	public UILabel[] objectivesLabels;

	public UIButtonMessage buttonMessage;
	
	// settings
	private SettingsManager settingsManager;
	
	// Popup confirm box
	private GameObject confirmBox;
	public GameObject conformBoxPrefab;
	
	private ConfirmBoxState currentConfirmBoxState;
	
	private MissionScreenGUI mission;
	
	void Awake(){
		dataManager=DataManager.GetInstance();
		splashScreen=FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
		// Needs a scene object with exactly this name carrying a SettingsManager.
		settingsManager=GameObject.Find("[GUI]SettingsManager-Android").GetComponent<SettingsManager>();
		localizationManager=dataManager.getLocalizationManager();
		sensorManager=SensorManager.GetInstance();
		
		HudSystem hud=FindObjectOfType(typeof(HudSystem)) as HudSystem;
		// init needs sensorManager and localizationManager, set just above.
		init();
		buttonMessage.target=hud.gameObject;
		buttonMessage.functionName="pauseGame";
	}

	void goToOptions(){
		settingsManager.gameObject.SetActiveRecursively(true);
		settingsManager.Enables();
	}
	
	void checkNewObjectivesCleared(){
		for(int i=0;i<staticSensorInformation.Length;i++)
		{
			// Objectives completed this run but not yet saved gain a star in place of the failed
			// star init gave them; objectives with neither get a failed star.
			if(sensorManager.isObjectiveCompletedInCurrentData(staticSensorInformation[i].id) && !sensorManager.isObjectiveCompletedInSaveData(staticSensorInformation[i].id))
			{
				this.stars[i].gameObject.active=true;
				failedStars[i].gameObject.active=false;
			}
			else if(!sensorManager.isObjectiveCompletedInCurrentData(staticSensorInformation[i].id) && !sensorManager.isObjectiveCompletedInSaveData(staticSensorInformation[i].id))
			{
				failedStars[i].gameObject.active=true;
			}
		}
	}

	/// <summary>
	/// Stars first follow the save, then checkNewObjectivesCleared adds stars for objectives met in
	/// this run.
	/// </summary>
	public void init(){
		staticSensorInformation=sensorManager.getStaticSensorData();
		for(int i=0;i<staticSensorInformation.Length;i++)
		{
			// show earned stars, or failed stars for objectives not completed
			failedStars[i].gameObject.active=false;
			if(!sensorManager.isObjectiveCompletedInSaveData(staticSensorInformation[i].id))
			{
				this.stars[i].gameObject.active=false;
				failedStars[i].gameObject.active=true;
			}
			else
			{
				this.stars[i].gameObject.active=true;
			}
		}
		// fill objective labels
		for(int i=0;i<staticSensorInformation.Length;i++)
		{
			objectivesLabels[i].text=
				localizationManager.GetText("[SENSOR]"+staticSensorInformation[i].type.ToString(),""+staticSensorInformation[i].value
			);
		}
		checkNewObjectivesCleared();
	}
	
	// Use this for initialization
	void Start () {
		string levelName=localizationManager.GetText(
			dataManager.getLevelInformation(dataManager.currentLevelId).levelName
		);
		// Level and round are shown one-based: level id 2 with round 0 reads "name 3-1".
		levelText.text=levelName+" "+(dataManager.currentLevelId+1)+"-"+(dataManager.roundIdToKeep+1);
		mission=FindObjectOfType(typeof(MissionScreenGUI)) as MissionScreenGUI;
		if(mission!=null)
		{
			mission.fakeButton.SetActiveRecursively(false);
		}
	}
	
	void cancel(){
		mission=FindObjectOfType(typeof(MissionScreenGUI)) as MissionScreenGUI;
		if(mission!=null)
		{
			mission.fakeButton.SetActiveRecursively(false);
		}
		// After DestroyImmediate, confirmBox compares equal to null at once, so the next retry or
		// goToMainMenu builds a new box.
		DestroyImmediate(confirmBox);
	}
	
	void confirm(){
		switch(currentConfirmBoxState)
		{
		case ConfirmBoxState.RETRY:
			confirmRetry();
			break;
		case ConfirmBoxState.BACK_TO_MENU:
			confirmGoToMainMenu();
			break;
		}
	}
	
	void goToMainMenu(){
		if(confirmBox==null)
		{
			// Reuses an open box; otherwise instantiates the prefab.
			confirmBox=(GameObject)Instantiate(conformBoxPrefab,new Vector3(0,0,-20),Quaternion.identity);
		}
		ConfirmBoxGUI confirmGUI=confirmBox.GetComponent<ConfirmBoxGUI>();
		confirmGUI.restart=false;
		confirmGUI.quit=true;
		
		confirmGUI.changeTitle(localizationManager.GetText("[EXIT]"));
		confirmGUI.titleLabel.transform.localScale=new Vector3(32.0f,32.0f,1);
		
		// put callbacks on BUTTONS MESSAGES (UI SYSTEM)
		UIButtonMessage[] messages=confirmBox.GetComponentsInChildren<UIButtonMessage>();
		// Every button in the box sends its message here, so the box's buttons reach confirm() and
		// cancel().
		foreach(UIButtonMessage message in messages)
		{
			message.target=gameObject;
		}
		// Remembered so confirm() performs the exit rather than the retry.
		currentConfirmBoxState=ConfirmBoxState.BACK_TO_MENU;
	}
	void confirmGoToMainMenu(){
		// reset time scale
		Time.timeScale=1;

		// back to levels menu
		dataManager.goBackToLevels(true);
		
		splashScreen.StartSplash("LevelsPicker");
	}
	
	void retry(){
		if(confirmBox==null)
		{
			confirmBox=(GameObject)Instantiate(conformBoxPrefab,new Vector3(0,0,-20),Quaternion.identity);
		}
		ConfirmBoxGUI confirmGUI=confirmBox.GetComponent<ConfirmBoxGUI>();
		confirmGUI.restart=true;
		confirmGUI.quit=false;
		
		confirmGUI.changeTitle(localizationManager.GetText("[RESTART]"));
		confirmGUI.titleLabel.transform.localScale=new Vector3(20.0f,20.0f,1);
		
		// put callbacks on BUTTONS MESSAGES (UI SYSTEM)
		UIButtonMessage[] messages=confirmBox.GetComponentsInChildren<UIButtonMessage>();
		foreach(UIButtonMessage message in messages)
		{
			message.target=gameObject;
		}
		currentConfirmBoxState=ConfirmBoxState.RETRY;
	}
	void confirmRetry(){
		Time.timeScale=1;
		// Reloads the current scene; DataManager still holds the level and round, so the same
		// round restarts.
		splashScreen.StartSplash(Application.loadedLevelName);
	}
	
	// Go to the shop
	void goToShop(){
		// The shop opens without a confirm box.
		Time.timeScale=1;
		splashScreen.StartSplash("Inventory");
	}
}
