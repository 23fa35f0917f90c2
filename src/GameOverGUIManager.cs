/*
 * Runs once when the game-over screen loads. Awake stops the music, translates the title, disables
 * the joystick and every EasyButton in the scene, and shows how many shop items the player could
 * buy now. Start then silences the AI sounds through the RoundManager. The private navigation
 * methods leave this screen through the SplashScreen found in Awake.
 */
using UnityEngine;

public class GameOverGUIManager : MonoBehaviour {

	private SplashScreen splashScreen;
	private DataManager dataManager;
	private MusicController musicController;
	private LocalizationManager localizationManager;
	public UILabel gameOverTitle;
	
	public UILabel newStuffToBuy ;
	public TweenScale newStuffScale;
	
	
	void Awake () {
		
		splashScreen = FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
		dataManager = DataManager.GetInstance();
		musicController = MusicController.GetInstance();
		musicController.stopSound();
		
		localizationManager = dataManager.getLocalizationManager();
		// The label's text is used as the localization key and then overwritten with the
		// translated text, so running this a second time would look up the translation as if it
		// were a key.
		gameOverTitle.text = localizationManager.GetText(gameOverTitle.text);
		
		EasyJoystick joystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		joystick.enable = false;
		EasyButton[] items = FindObjectsOfType(typeof(EasyButton)) as EasyButton[];
		foreach(EasyButton item in items)
        {
            item.enable = false;

        }
		
		
		int playerGold = dataManager.getPlayerDataManager().playerData.currentGold;
		int nbAffordableItems = 0;
		WeaponShopInfo[] weaponInfos = dataManager.getConfigManager().weaponShopStaticInfo;
		ArmorShopInfo[] armorInfos = dataManager.getConfigManager().barrierShopStaticInfo;
		// Counts every weapon and armor the player can afford and has not bought yet. For example,
		// with 500 gold and unbought weapons priced 300 and 800, only the first one counts, giving
		// 1.
		for (int i = 0; i < weaponInfos.Length; i++) {
			if (weaponInfos[i].price <= playerGold && !(dataManager.getWeaponStatus(weaponInfos[i].weaponType).bought )) {
				nbAffordableItems ++;
			} 
		}
		
		
		for (int i = 0; i < armorInfos.Length; i++) {
			if (armorInfos[i].price <= playerGold && !(dataManager.getArmorStatus(armorInfos[i].armorType).bought)) {
				nbAffordableItems ++;
			}
		}
		newStuffToBuy.enabled = true;
		newStuffToBuy.text = "" + nbAffordableItems;
		
		// The scale tween only runs when there is something to buy, so a zero count is still shown
		// but does not animate.
		if (nbAffordableItems > 0) newStuffScale.enabled = true;
		else newStuffScale.enabled = false;
	}
	
	void Start(){
		
		RoundManager roundManager = FindObjectOfType(typeof(RoundManager)) as RoundManager;
		roundManager.StopAISounds();
	}
	
	private void goToMainMenu(){
		// The return to levels is recorded before the splash loads the level picker scene.
		dataManager.goBackToLevels(true);
		splashScreen.StartSplash("LevelsPicker");
	}
	
	private void nextRound(){
			dataManager.SetNextRound();
	}
	
	private void retry(){
		splashScreen.StartSplash(Application.loadedLevelName);
	}
	
	private void goToShop(){
		splashScreen.StartSplash("Inventory");
	}
	
}
