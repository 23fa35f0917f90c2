/*
 * Runs the level-picker menu: it waits for the splash screen to end, fills the level buttons from
 * DataManager, and on a level click slides the list away and fills the wave buttons, while a wave
 * click stores the level and round and starts the splash that loads the game. A return flag in
 * DataManager makes it skip the list and reopen the wave screen of the last level played. Screen
 * changes run as coroutines that hold animLaunched true so clicks are ignored mid-animation, and
 * currentMenuState records which screen back() must leave. Awake also counts affordable unbought
 * shop items for a badge.
 */
using UnityEngine;
using System.Collections;

public class LevelManagerGUI : MonoBehaviour {
	
	public LevelInformationButton[] levelButtons;
	public WaveInformationButton[] waveButtons;
	
	public ScorePanelGUI scorePanel;
	
	// information on last button chosen
	private int currentLevelIdChosen;
	private int currentWaveChosen;
	// needs player data
	private PlayerLevelInformation playerLevelInfo;
	
	// load level
	private string currentChosenScene;
	
	// hit wave sound
	public AudioClip soundWaveOk;
		
	private DataManager dataManager;
	
	private SplashScreen splashScreen;
	
	public GameObject roundPicker;
	public GameObject levelPicker;
	public GameObject achievementsScreen;
	
	/// <summary>
	/// Which screen back() leaves: NONE is the level list, LEVELS the wave screen, ACHIEVEMENTS the
	/// achievements screen.
	/// </summary>
	private MenuHistoryState currentMenuState;
	
	public NGUITweenAnimation levelsTween;
	public NGUITweenAnimation avatarTween;
	public NGUITweenAnimation achievementsScreenTween;
	/// <summary>
	/// Makes OnSplashScreenOver start WaitForSplashFade once, even when Awake calls it directly and
	/// the splash event fires later.
	/// </summary>
	private bool initDone=false;
	
	/// <summary>
	/// Input lock, true while a transition coroutine runs; back() to the main menu and goToShop()
	/// set it and leave it set while the splash loads the next scene.
	/// </summary>
	private bool animLaunched=false;
	
	private PlayerDataManager playerDataManager;
	public UISprite[] arrows;
	
	public UILabel newStuffToBuy;
	public TweenScale newStuffScale;
	
	/// <summary>
	/// One-shot lock set by chooseWave; once true, back, achievements, inventory, shop and further
	/// wave clicks do nothing.
	/// </summary>
	private bool hasChosenWave=false;
	/// <summary>
	/// Set when the achievements screen opens and cleared by back(), so displayAchievements cannot
	/// run goToAchievements twice in a row.
	/// </summary>
	private bool achievementsDisplayed=false;
	
	void Awake(){
		dataManager=DataManager.GetInstance();
		playerDataManager=dataManager.getPlayerDataManager();
		
		// find spash screen
		splashScreen=FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
		// if splash screen is disabled, avoid to wait for it
		if(splashScreen.isEventNull() && !dataManager.isSetBackToLevels())
		{
			OnSplashScreenOver();
		}
		// Removing before adding keeps exactly one subscription of this handler.
		splashScreen.splashScreenOver-=OnSplashScreenOver;
		splashScreen.splashScreenOver+=OnSplashScreenOver;
		
		// On a return from a game the wave screen is opened directly, so the level list stays
		// hidden.
		if(dataManager.isSetBackToLevels())
		{
			levelPicker.SetActiveRecursively(false);
		}
		
		// NEW STUFF
		//
		WeaponShopInfo[] weaponShopInfo=dataManager.getConfigManager().weaponShopStaticInfo;
		ArmorShopInfo[] armorShopInfo=dataManager.getConfigManager().barrierShopStaticInfo;
		
		int gold=dataManager.getPlayerDataManager().playerData.currentGold;
		// Counts items the player can afford now and has not bought; e.g. 300 gold with an
		// unbought 250 weapon and an unbought 400 armor gives 1.
		int newItemAvailableToBuy=0;
		for(int i=0;i<weaponShopInfo.Length;i++)
		{
			// check if enough money
			if(weaponShopInfo[i].price<=gold)
			{
				if(!dataManager.getWeaponStatus(weaponShopInfo[i].weaponType).bought)
				{
					newItemAvailableToBuy++;
				}
			}
		}
		for(int i=0;i<armorShopInfo.Length;i++)
		{
			// check if enough money
			if(armorShopInfo[i].price<=gold)
			{
				if(!dataManager.getArmorStatus(armorShopInfo[i].armorType).bought)
				{
					newItemAvailableToBuy++;
				}
			}
		}
		newStuffToBuy.enabled=true;
		newStuffToBuy.text=""+newItemAvailableToBuy;
		// The scale tween pulses the badge only when there is something to buy; the number, even
		// 0, stays visible.
		if(newItemAvailableToBuy>0)
		{
			newStuffScale.enabled=true;
		}
		else
		{
			newStuffScale.enabled=false;
		}
	}
	
	/// <summary>
	/// Normal entry shows and fills the level list, then waits 2 s while it animates in; the return
	/// path jumps straight to the stored level's wave screen and clears the return flag so the next
	/// visit starts normally.
	/// </summary>
	IEnumerator WaitForSplashFade(){
		animLaunched=true;
		if(!dataManager.isSetBackToLevels())
		{
			levelPicker.SetActiveRecursively(true);
			initLevels();
			yield return new WaitForSeconds(2.0f);
		}
		
		if(dataManager.isSetBackToLevels())
		{
			levelPicker.SetActiveRecursively(false);
			// Uses the level id and scene saved by the chooseLevel call made before leaving for
			// the game.
			chooseLevel(dataManager.currentLevelId,dataManager.currentSceneLevel);
			dataManager.goBackToLevels(false);
		}
		
		animLaunched=false;
		avatarTween.play();
	}
	
	void OnSplashScreenOver(){
		if(!initDone)
		{
			initDone=true;
			// Started by name, so the coroutine method must keep this exact name.
			StartCoroutine("WaitForSplashFade");
		}
	}
	
	/// <summary>
	/// Each level button's ButtonMessageParameters.intParam is its level id; buttons without that
	/// component are left untouched. It is run again after each return to the list so access and
	/// progress shown on the buttons are current.
	/// </summary>
	void initLevels(){
		foreach(UISprite arrow in arrows)
		{
			arrow.gameObject.SetActiveRecursively(true);
		}
		
		foreach(LevelInformationButton levelButton in levelButtons)
			{
				ButtonMessageParameters message=levelButton.GetComponent<ButtonMessageParameters>();
				
				if(message != null){
					
					fillLevelButtonInfo(dataManager.getLevelInformation(message.intParam),levelButton,message.intParam);
					
				}
			}
	}
	
	// Use this for initialization
	void Start () {
		if(scorePanel!=null)
		{
			scorePanel.fillWithPlayerValues();
		}
	}
	
	// fill button information
	void fillLevelButtonInfo(LevelInformation info,LevelInformationButton levelButton,int levelId){
		// A level with no configuration is logged and its button is not activated.
		if(info==null)
		{
			Debug.LogWarning("Can't find level information for level "+levelId);
			return;
		}
		levelButton.fillLevelButtonInfo(
			info,
			dataManager.getPlayerDataForLevel(info.levelId),
			playerDataManager.hasAccessToLevel(info.levelId)
		);
		levelButton.activate();
	}
	
	// Event when a button gets pushed (the screen must change)
	void chooseLevel(GameObject sender){
		if(!animLaunched)
		{
			ButtonMessageParameters message=sender.GetComponent<ButtonMessageParameters>();
			chooseLevel(message.intParam,message.stringParam);
		}
	}
	void chooseLevel(int levelIndex,string chosenScene){
		// Locked levels are ignored silently. The id and scene also go into DataManager so the
		// pause menu can label the level and a return from the game can reopen it.
		if(playerDataManager.hasAccessToLevel(levelIndex))
		{
			// change menu history
			currentMenuState=MenuHistoryState.LEVELS;
			
			// save level choice
			currentLevelIdChosen=levelIndex;
			// update current ID in DataManager as well
			dataManager.currentLevelId=levelIndex;
			
			// store scene path
			dataManager.currentSceneLevel=chosenScene;
			
			// coming from button, start choosing waves screen
			playerLevelInfo=dataManager.getPlayerDataForLevel(currentLevelIdChosen);


			// load scene path
			currentChosenScene=chosenScene;
			
			fillWaves();
		}
	}
	void fillWaves(){
		StartCoroutine("GoToWaves");
	}
	/// <summary>
	/// Plays the level list's slide tween, waits 0.6 s for it, then shows the round picker, fills
	/// every wave button with this level's player data and the hit sound, fades the picker in and
	/// keeps input locked 2 s more.
	/// </summary>
	IEnumerator GoToWaves(){
		animLaunched=true;
		levelsTween.play();
		yield return new WaitForSeconds (0.6f);
		
		// fill waves buttons
		playerLevelInfo=dataManager.getPlayerDataForLevel(currentLevelIdChosen);
		
		roundPicker.SetActiveRecursively(true);
		for(int i=0;i<waveButtons.Length;i++)
		{
			waveButtons[i].fillWaveButtonInformation(
				currentLevelIdChosen,
				playerLevelInfo,
				soundWaveOk
			);
		}
		roundPicker.GetComponent<TweenAlpha>().Play(true);
		yield return new WaitForSeconds (2.0f);
		animLaunched=false;
	}
	
	
	// Event for clicking on wave button
	void chooseWave(GameObject sender){
		// reset intro
		dataManager.setIntroToSkip(false);
		
		WaveInformationButton info=sender.GetComponent<WaveInformationButton>();
		// Only the first click on an accessible wave counts; hasChosenWave then blocks all later
		// navigation while the scene loads.
		if(!hasChosenWave && info.hasAccess)
		{
			hasChosenWave=true;
			currentWaveChosen=info.waveId;
			if(currentLevelIdChosen>=0 && currentWaveChosen>=0)
			{
				// save wave id
				dataManager.roundIdToKeep=currentWaveChosen;
				
				// Unregister splash screen handler (level is ok already)
				splashScreen.splashScreenOver-=OnSplashScreenOver;
				// startsplashscreen
				if(currentWaveChosen==0)
				{
					// cutscene style
					dataManager.setCurrentCutScene((CutSceneIdentifier)dataManager.currentLevelId);
					splashScreen.StartSplash("CutSceneViewer");
				}
				else
				{
					// normal style
					splashScreen.StartSplash(currentChosenScene);
				}
			}
			// change state
			info.choose(true);

		}
	}
	
	public int getChosenLevelId(){
		return currentLevelIdChosen;
	}
	
	// Event back button has been pushed
	void back(){
		// locked : don't change menu if player hs chosen wave
		if(hasChosenWave)
		{
			return;
		}
		if(!animLaunched)
		{
			// locked : if player had clicked on achievement before back, don't allow back unilt he reclick on achivements button
			achievementsDisplayed=false;
			switch(currentMenuState)
			{
			case MenuHistoryState.NONE:
				splashScreen.splashScreenOver-=OnSplashScreenOver;
				splashScreen.StartSplash("MainMenu");
				animLaunched=true;
				break;
			case MenuHistoryState.LEVELS:
				// change menu history
				currentMenuState=MenuHistoryState.NONE;
				
				StartCoroutine("BackToLevels");
				break;
			// StartCoroutine runs BackToLevels up to its first yield at once, so here it still
			// sees ACHIEVEMENTS and slides that screen away; in the LEVELS case the state is reset
			// first, so the coroutine takes the wave-screen branch.
			case MenuHistoryState.ACHIEVEMENTS:
				StartCoroutine("BackToLevels");
				// change menu history
				currentMenuState=MenuHistoryState.NONE;
				break;
			}
		}
	}
	/// <summary>
	/// Returns to the level list from the achievements screen or the wave screen, then calls
	/// initLevels once more so the buttons show the latest progress.
	/// </summary>
	IEnumerator BackToLevels(){
		if(currentMenuState==MenuHistoryState.ACHIEVEMENTS)
		{
			// Reverses the y range goToAchievements set, from -0.035 to -1, so the screen slides
			// back the way it came.
			achievementsScreenTween.anchorTo.y=-1.0f;
			achievementsScreenTween.anchorFrom.y=-0.035f;
			achievementsScreenTween.play();
			animLaunched=true;
			yield return new WaitForSeconds(1.0f);
			levelPicker.SetActiveRecursively(true);
			levelsTween.play();
			initLevels();
			achievementsScreen.SetActiveRecursively(false);
			yield return new WaitForSeconds (2.0f);
			animLaunched=false;
		}
		else
		{
			// Fades the round picker out, waits 1 s, then brings the level list back and hides the
			// picker.
			roundPicker.GetComponent<TweenAlpha>().Play(false);
			
			animLaunched=true;
			yield return new WaitForSeconds(1.0f);
			
			levelPicker.SetActiveRecursively(true);
			initLevels();
			levelsTween.play();
			
			roundPicker.SetActiveRecursively(false);
			
			yield return new WaitForSeconds (2.0f);
			animLaunched=false;
		}
		// update next-wave to open icon
		initLevels();
	}
	
	// open inventory
	void  openInventory (){
		if(hasChosenWave)
		{
			return;
		}

	    splashScreen.StartSplash("Inventory");
	}
	// go to shop
	void goToShop(){
		if(hasChosenWave || animLaunched)
		{
			return;
		}
		// Locks input so a second click cannot start another splash.
		animLaunched=true;
		splashScreen.StartSplash("Inventory");
	}
	
	/// <summary>
	/// Swaps the anchor range after a run so the next play() of levelsTween moves the other way:
	/// one call slides the list out, the next slides it back.
	/// </summary>
	void bgLevelPickerTweenComplete(){
		// alternate anchor to/from
		Vector2 anchorFrom=levelsTween.anchorFrom;
		Vector2 anchorTo=levelsTween.anchorTo;
	
		levelsTween.anchorTo=anchorFrom;
		levelsTween.anchorFrom=anchorTo;
	}
	/// <summary>
	/// Same swap for the achievements screen; goToAchievements and BackToLevels overwrite the y
	/// values before each play, so the swap only carries over for x.
	/// </summary>
	void bgAchievementsTweenComplete(){
		// alternate anchor to/from
		Vector2 anchorFrom=achievementsScreenTween.anchorFrom;
		Vector2 anchorTo=achievementsScreenTween.anchorTo;
		
		achievementsScreenTween.anchorTo=anchorFrom;
		achievementsScreenTween.anchorFrom=anchorTo;
	}
	
	// display achievements
	void displayAchievements(){
		// locked : don't change menu if player hs chosen wave
		if(hasChosenWave)
		{
			return;
		}
		if(!animLaunched)
		{
			StartCoroutine("goToAchievements");
		}
	}
	/// <summary>
	/// From the level list it slides the list out for 0.6 s; from the wave screen it fades the
	/// round picker out for 1 s; then it slides the achievements screen from y -1 to -0.035 and
	/// locks input 2 s. The state becomes ACHIEVEMENTS only after that wait.
	/// </summary>
	IEnumerator goToAchievements(){
		if(!achievementsDisplayed)
		{
			achievementsDisplayed=true;
			if(currentMenuState==MenuHistoryState.NONE)
			{
				levelsTween.play();
				animLaunched=true;
				yield return new WaitForSeconds(0.6f);
				achievementsScreen.SetActiveRecursively(true);
				achievementsScreenTween.anchorFrom.y=-1.0f;
				achievementsScreenTween.anchorTo.y=-0.035f;
				achievementsScreenTween.play();
				yield return new WaitForSeconds (2.0f);
				animLaunched=false;
			}
			else if(currentMenuState==MenuHistoryState.LEVELS)
			{
				roundPicker.GetComponent<TweenAlpha>().Play(false);
				animLaunched=true;
				yield return new WaitForSeconds(1.0f);
				achievementsScreen.SetActiveRecursively(true);
				achievementsScreenTween.anchorFrom.y=-1.0f;
				achievementsScreenTween.anchorTo.y=-0.035f;
				achievementsScreenTween.play();
				
				achievementsScreenTween.play();
				roundPicker.SetActiveRecursively(false);
				yield return new WaitForSeconds (2.0f);
				animLaunched=false;
			}
			currentMenuState=MenuHistoryState.ACHIEVEMENTS;
		}
	}
}
