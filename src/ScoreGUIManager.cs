/*
 * Runs the end-of-round results screen: Awake disables player input, stops music, hides the result
 * widgets, shows stars for objectives already saved as completed, and counts shop items the player
 * can now afford. Start caches the round's score and gold and launches generateScore, which
 * reveals the results in timed steps. Coroutines only stamp a roll start time, and Update animates
 * the labels from it. Every exit handler checks and sets clickedOnExitButton, so only the first
 * one called takes effect.
 */
using UnityEngine;
using System.Collections;

public class ScoreGUIManager : MonoBehaviour {
	private SplashScreen splashScreen;
	private DataManager dataManager;
	/// <summary>
	/// Shown in the best-score message when newHighScore is false; defaults to -1.
	/// </summary>
	public int oldBestScore = -1;
	/// <summary>
	/// Time.time when a roll began, or -1 while idle; Update compares against -1 to decide whether
	/// to animate.
	/// </summary>
	private float rollScoreTimer = -1;
	private float rollGoldTimer = -1;
	private ScoreManager scoreManager;

	//UI
	public UILabel scoreLabel;
	public UISprite[] stars;
	public UISprite[] failedStars;
	public NGUITweenAnimation[] starsTween;
	public UILabel goldLabel;
	public UILabel bestScoreNotReached;
	public UILabel levelClaredTitle;
	public GameObject highScore;
	public bool newHighScore = false;
	public UILabel [] objectivesLabels;

	private SensorManager sensorManager;
	private LocalizationManager localizationManager;
	private SensorInformation[] staticSensorInformation;
	private MusicController musicController;
	/// <summary>
	/// Set by the first exit action so repeated clicks cannot trigger a second transition.
	/// </summary>
	private bool clickedOnExitButton = false;

	private int scoreToReach;
	private int goldToReach;

	//Inventory promotion
	public UILabel newStuffToBuy;
	public TweenScale newStuffScale;

	// Use this for initialization
	void Awake () {
		//at the start of the GUI, we deactivate the score. we will fade in after a delay.
		this.scoreLabel.gameObject.active = false;
		this.splashScreen = FindObjectOfType (typeof(SplashScreen)) as SplashScreen;
		
		//we also disable the player input :
		EasyJoystick joystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		joystick.enable = false;
		EasyButton[] buttons = FindObjectsOfType(typeof(EasyButton)) as EasyButton[];
		foreach(EasyButton b in buttons){
			b.enable = false;
		}

		//create com objects.
		this.dataManager = DataManager.GetInstance();
		musicController = MusicController.GetInstance ();
		this.localizationManager = this.dataManager.getLocalizationManager ();
		this.scoreManager = this.dataManager.getScoreManager ();
		this.sensorManager = SensorManager.GetInstance ();
		this.staticSensorInformation = sensorManager.getStaticSensorData ();
		
		//gui
		highScore.active = false;
		
		goldLabel.gameObject.active = false;
		
		// Level and round are stored zero-based and shown one-based, e.g. currentLevelId 0 and
		// roundIdToKeep 2 give "1-3", which is passed to the localized title keyed by the label's
		// current text.
		string levelPrefix = (dataManager.currentLevelId + 1) + "-" + (dataManager.roundIdToKeep+1);
		levelClaredTitle.text = localizationManager.GetText (levelClaredTitle.text, levelPrefix);
		
		//update the score message :
		bestScoreNotReached.gameObject.active = false;

		//attribute stars to the objectives.
		for(int i=0; i<staticSensorInformation.Length;i++){
			failedStars [i].gameObject.active = false;
			if(!sensorManager.isObjectiveCompletedInSaveData(staticSensorInformation[i].id)){ 
				stars[i].gameObject.active = false;
			}
			else{
				stars[i].gameObject.active = true;
			}
		}
		
		//put objectives in the gui :
		for(int i=0;i<staticSensorInformation.Length;i++){
			objectivesLabels[i].text = localizationManager.GetText("[SENSOR]"+staticSensorInformation[i].type, ""+staticSensorInformation[i].value);
		}

		//stop all the music
		musicController.stopSound ();

		//inventory promo
		// counter the number of items by comparaint current gold to item shop prices.
		int playerGold = this.dataManager.getPlayerDataManager ().playerData.currentGold;
		// Counts unbought weapons and armor priced at or below current gold; an equal price counts
		// as affordable.
		int itemAbleToBuyAfter = 0;
		
		WeaponShopInfo [] weaponShopInfo = this.dataManager.getConfigManager ().weaponShopStaticInfo;
		ArmorShopInfo[] armorShopInfo = this.dataManager.getConfigManager ().barrierShopStaticInfo;
		
		for(int i=0; i<weaponShopInfo.Length; i++){
			if(weaponShopInfo[i].price <= playerGold && !this.dataManager.getWeaponStatus(weaponShopInfo[i].weaponType).bought){
				itemAbleToBuyAfter ++;
			}
		}
		
		for(int i=0; i<armorShopInfo.Length; i++){
			if(armorShopInfo[i].price <= playerGold && !this.dataManager.getArmorStatus(armorShopInfo[i].armorType).bought){
				itemAbleToBuyAfter ++;
			}
		}
		
		this.newStuffToBuy.enabled = true;
		newStuffToBuy.text = "" + itemAbleToBuyAfter;
		
		// The scale tween runs only when at least one item is affordable.
		if (itemAbleToBuyAfter > 0) {
			newStuffScale.enabled = true;
		} else {
			newStuffScale.enabled = false;
		}
	}
	
	void Start(){

		//we stop the round ai music :
		RoundManager roundManager = FindObjectOfType(typeof(RoundManager)) as RoundManager;
		if(roundManager != null){
			roundManager.StopAISounds();
		}

		// Cached once; Update rolls toward these values even if the score manager changes later.
		this.scoreToReach = this.scoreManager.getCurrentScore ();
		this.goldToReach = this.scoreManager.getGoldEarned ();
		this.scoreLabel.text = "0 pts";
		this.goldLabel.text = "0 $";
		this.StartCoroutine ("generateScore"); // we generate the score so it looks like the user got it.
	} 
	
	private void goToMainMenu(){
		if (!this.clickedOnExitButton) {
			this.clickedOnExitButton = true;
			this.dataManager.goBackToLevels (true);
			this.splashScreen.StartSplash ("LevelsPicker");
		}
	}

	void Update(){
		// For 2 seconds the label shows a linear fraction of the target, e.g. scoreToReach 1000 at
		// 0.5 s gives rate 0.25 and "250 pts". After that the exact target is written and the
		// timer reset to -1, ending the roll.
		if (this.rollScoreTimer != -1 && Time.time - this.rollScoreTimer < 2) {
						float rate = ((Time.time - this.rollScoreTimer) / 2);
						int roundedScore = (int)Mathf.Lerp (0, this.scoreToReach, rate);
						this.scoreLabel.text = roundedScore + " pts";
		} else if (this.rollScoreTimer != -1 && Time.time - this.rollScoreTimer >= 2) {
						this.rollScoreTimer = -1;
						this.scoreLabel.text = this.scoreToReach + " pts";
		}

		if (this.rollGoldTimer != -1 && Time.time - this.rollGoldTimer < 2) {
			float rate = ((Time.time - this.rollGoldTimer) / 2);
			int roundedGold = (int)Mathf.Lerp (0, this.goldToReach, rate);
			this.goldLabel.text = roundedGold + " $";
		} else if (this.rollGoldTimer != -1 && Time.time - this.rollGoldTimer >= 2) {
			this.rollGoldTimer = -1;
			this.goldLabel.text = this.goldToReach + " $";
		}
	}

	/// <summary>
	/// Only stamps the start time, then waits the 2 seconds Update needs, so a caller yielding on
	/// it resumes once the label has reached its target.
	/// </summary>
	IEnumerator rollScore(){
		this.rollScoreTimer = Time.time;
		yield return new WaitForSeconds(2); // 2 seconds to completly roll the score

	}

	IEnumerator rollGold(){
		this.rollGoldTimer = Time.time;
		yield return new WaitForSeconds(2); // 2 seconds to completly roll the gold
		
	}

	/// <summary>
	/// Sequence: 3 s pause, score roll, 1 s pause, one objective every 0.5 s, high-score or
	/// best-score message, 0.8 s pause, gold roll.
	/// </summary>
	IEnumerator generateScore(){
		yield return new WaitForSeconds(3);
		this.scoreLabel.gameObject.active = true;
		yield return StartCoroutine ("rollScore", scoreManager.getCurrentScore()); // roll the score and wait
		yield return new WaitForSeconds (1);

		for (int i=0; i<staticSensorInformation.Length; i++) {
			// Only objectives completed this round but not yet saved get the animated star; saved
			// ones keep the star shown in Awake.
			if(sensorManager.isObjectiveCompletedInCurrentData(staticSensorInformation[i].id) && !sensorManager.isObjectiveCompletedInSaveData(staticSensorInformation[i].id)){ 
				this.stars[i].gameObject.active = true;
				starsTween [i].play();
			}
			else if(!sensorManager.isObjectiveCompletedInCurrentData(staticSensorInformation[i].id) && !sensorManager.isObjectiveCompletedInSaveData(staticSensorInformation[i].id)){
				this.failedStars[i].gameObject.active = true;

			}
			yield return new WaitForSeconds(0.5f);

		}
		
		if (this.newHighScore) {
			highScore.active = true;
			
			NGUITweenAnimation[] tweens = highScore.GetComponents<NGUITweenAnimation>();
			
			foreach (NGUITweenAnimation tween in tweens) {
				tween.play();
			}
		}
		else {
			this.bestScoreNotReached.gameObject.active = true;
			this.bestScoreNotReached.text = "Best score\n" + this.oldBestScore + " pts";
		}
		
		yield return new WaitForSeconds (0.8f);
		this.goldLabel.gameObject.active = true;
		yield return StartCoroutine ("rollGold", scoreManager.getGoldEarned());


	}	

	/// <summary>
	/// Unlike the other exit handlers, this hands over to SetNextRound without starting a splash.
	/// </summary>
	private void nextRound () {
		if (!this.clickedOnExitButton) {
			this.clickedOnExitButton = true;
			dataManager.SetNextRound();

		}
	}
	
	private void retry(){
		if (!this.clickedOnExitButton) {
			this.clickedOnExitButton = true;
			this.splashScreen.StartSplash(Application.loadedLevelName);
		}
	}
	
	private void goToShop () {
		if (!this.clickedOnExitButton) {
			this.clickedOnExitButton = true;
			this.splashScreen.StartSplash ("Inventory");
		}
	}
}
