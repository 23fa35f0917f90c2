/*
 * Runs the shop screen, which has three tabs for weapons, armors and money. Each tab shows a row
 * of item icons, with the selected one swapped to its Glow sprite, and labels filled from config
 * lookups made through DataManager. Handlers change the tab or the selected item, and each change
 * reruns the matching refresh method. An achievements overlay slides in and out through coroutines
 * that hold animLaunched while they run, so back and displayAchievements ignore input in that
 * time. Buy opens a confirm box and sets isBuying, and until confirm or cancel clears it every
 * handler returns without acting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopGUIManager : MonoBehaviour 
{
	// The confirm Box GUI
	public ConfirmBoxGUI confirmBox;
	
	private DataManager dataManager;			// Handles to Datamanager
	private LocalizationManager localizationManager;	// The localization one
	/// <summary>
	/// Found by type in Awake and used by goToInventory and goToLevels to start a scene transition.
	/// </summary>
	private SplashScreen splashScreen;
	
	public ScorePanelGUI scorePanel;
	public NGUITweenAnimation avatarTween;
	/// <summary>
	/// True while a timed animation or transition runs; back and displayAchievements do nothing
	/// while it is set.
	/// </summary>
	private bool animLaunched;
	
	// All the sprites that needs to be updated
	#region buttonstate 
	public UISprite shotgunSprite;		// Weapon Sprites
	public UISprite uziSprite;
	public UISprite grenadeSprite;
	public UISprite minigunSprite;
	
	public UISprite sandSprite;			// Armor sprites
	public UISprite woodSprite;
	public UISprite steelSprite;
	public UISprite washingMachineSprite;
	
	public UISprite money01Sprite;		// Money sprites
	public UISprite money02Sprite;
	public UISprite money03Sprite;
	#endregion
	
	// ACHIEVEMENTS
	private bool achievementsDisplayed;
	public NGUITweenAnimation achievementsScreenTween;
	public GameObject achievementsScreen;
	
	// MENUS
	public UISprite gunSprite;
	public UISprite barrierSprite;
	public UISprite moneySprite;
		
	// SELECTED ITEM
	public UILabel weaponName;
	public UILabel weaponPrice;
	
	public UILabel barrierName;
	public UILabel barrierPrice;
	public UILabel barrierSubTitle;
	
	public UILabel moneyName;
	public UILabel moneyPrice;
	public UILabel moneySubTitle;
	
	// SELECTED ITEM CARACS
	// Adn this values shouds be set from the  Config
	#region caracs
	public UISprite[] currentDamage;
	public UISprite[] currentAccuracy;
	public UISprite[] currentSpeed;
	public UILabel currentArmor;
	public UILabel currentGoldValue;
	#endregion
	
	// STATUS
	private ShopGUIState currentShopGUIState;
	private WeaponType currentWeaponType;
	private ArmorType currentBarrierType;
	private MoneyType currentMoneyType;
	
	
	// From the config 
	private WeaponShopInfo[] weaponShopStaticInfo;
	private ArmorShopInfo[] barrierShopStaticInfo;
	private MoneyShopInfo[] moneyShopStaticInfo;
	
	// Animation buttons
	public GameObject[] weaponsElementsToEnable;
	public GameObject[] barriersElementsToEnable;
	public GameObject[] moneyElementsToEnable;
	
	// Buy button
	public GameObject buyButton;
	/// <summary>
	/// Set by Buy and cleared only by confirm or cancel; every input handler checks it first.
	/// </summary>
	private bool isBuying;
	/// <summary>
	/// Tracks which screen is in front; goToAchievements and BackToShop check it to decide whether
	/// to act and which delay to use.
	/// </summary>
	private MenuHistoryState currentMenuState = MenuHistoryState.SHOP;
	
	void Awake ()
	{
		// Get DataManager
		dataManager = DataManager.GetInstance();
		localizationManager = dataManager.getLocalizationManager();
		weaponShopStaticInfo = dataManager.getConfigManager().weaponShopStaticInfo;
		barrierShopStaticInfo = dataManager.getConfigManager().barrierShopStaticInfo;
		moneyShopStaticInfo = dataManager.getConfigManager().moneyShopStaticInfo;
		
		// If no SplashScreen exists in the scene this stays null, and goToInventory or goToLevels
		// would then fail.
		splashScreen = FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
		
		if (scorePanel != null) {
			scorePanel.fillWithPlayerValues();
		}

		// Holds animLaunched for the first two seconds, so back and achievements input is ignored
		// while the splash fades.
		StartCoroutine("WaitForSplashFade");
		
		// Default 
		this.currentWeaponType = WeaponType.SHOTGUN;
		// changeShopGUIState returns early when the state already matches, so if the field's
		// default value is already GUNS nothing would be drawn; the explicit refresh below covers
		// that case.
		changeShopGUIState(ShopGUIState.GUNS);
		refreshWeaponGUI();
		
		moneySubTitle.text = localizationManager.GetText("[MONEY-SUB-TITLE]");
		barrierSubTitle.text = localizationManager.GetText("[BARRIER-SUB-TITLE]");
		// Set after the GUNS refresh, so the armor and money icons are first drawn when their tab
		// is opened.
		currentBarrierType = ArmorType.SAND;
		currentMoneyType = MoneyType.SIMPLE;
	}
	
	private IEnumerator WaitForSplashFade() {
		animLaunched = true;
		yield return new WaitForSeconds(2.0f);
		avatarTween.play();
		animLaunched = false;
	}
	
	/// <summary>
	/// Started by name from displayAchievements, and only when animLaunched is clear.
	/// </summary>
	private IEnumerator goToAchievements() {
		if (isBuying) {
			yield break;
		}
		
		// achievementsDisplayed stays true until back clears it, so a second request while the
		// overlay is shown does nothing.
		if (!achievementsDisplayed) {
			
			buyButton.SetActiveRecursively(false);
			switch (currentShopGUIState) {
				case ShopGUIState.MONEY:
					moneyName.enabled = false;
					moneyPrice.enabled = false;
					moneySubTitle.enabled = false;
					currentGoldValue.enabled = false;
					break;
				case ShopGUIState.ARMORS:				
					barrierName.enabled = false;
					barrierPrice.enabled = false;
					barrierSubTitle.enabled = false;
					currentArmor.enabled = false;
					break;
				case ShopGUIState.GUNS:
					weaponName.enabled = false;
					weaponPrice.enabled = false;
					break;
			}
			
			achievementsDisplayed = true;
			// The delay before the slide depends on the screen it comes from: 0.6 s from NONE or
			// SHOP, 1.0 s from INVENTORY.
			if (currentMenuState == MenuHistoryState.NONE || currentMenuState == MenuHistoryState.SHOP) {
				animLaunched = true;
				yield return new WaitForSeconds (0.6f);
				achievementsScreen.SetActiveRecursively(true);
				// The tween anchor slides the overlay vertically from y -1.00 (off screen) to
				// -0.035; BackToShop swaps these two values to slide it back out.
				achievementsScreenTween.anchorFrom.y = -1.00f;
				achievementsScreenTween.anchorTo.y = -0.035f;
				achievementsScreenTween.play();
				
				yield return new WaitForSeconds (2.0f);
				animLaunched = false;
			} else if (currentMenuState == MenuHistoryState.INVENTORY) {
				animLaunched = true;
				yield return new WaitForSeconds (1.0f);
				achievementsScreen.SetActiveRecursively(true);
				achievementsScreenTween.anchorFrom.y = -1.00f;
				achievementsScreenTween.anchorTo.y = -0.035f;
				achievementsScreenTween.play();
				achievementsScreenTween.play();
				yield return new WaitForSeconds (2.0f);
				animLaunched = false;
			}			
			// Set only after the delays, so a back press during the slide finds the old state;
			// back is blocked anyway by animLaunched.
			currentMenuState = MenuHistoryState.ACHIEVEMENTS;
		}
	}
	
	/// <summary>
	/// Reverses goToAchievements: it restores the buy button and the labels of the current tab,
	/// then slides the overlay down.
	/// </summary>
	private IEnumerator BackToShop() {
		if (isBuying) {
			yield break;
		}
		
		// Acts only from ACHIEVEMENTS; from any other state the coroutine ends at once.
		if (currentMenuState == MenuHistoryState.ACHIEVEMENTS) {
			
			buyButton.SetActiveRecursively(true);
			switch (currentShopGUIState) {
				case ShopGUIState.MONEY:
					moneyName.enabled = true;
					moneyPrice.enabled = true;
					moneySubTitle.enabled = true;
					currentGoldValue.enabled = true;				
					break;
				case ShopGUIState.ARMORS:				
					barrierName.enabled = true;
					barrierPrice.enabled = true;
					barrierSubTitle.enabled = true;
					currentArmor.enabled = true;				
					break;
				case ShopGUIState.GUNS:
					weaponName.enabled = true;
					weaponPrice.enabled = true;				
					break;
			}
	
			achievementsScreenTween.anchorTo.y = -1.00f;
			achievementsScreenTween.anchorFrom.y = -0.035f;
			achievementsScreenTween.play();	
		
			animLaunched = true;
			yield return new WaitForSeconds (1.0f);
			// Deactivated one second after the reverse tween starts, which gives the slide time to
			// leave the screen.
			achievementsScreen.SetActiveRecursively(false);
			yield return new WaitForSeconds (2.0f);
			animLaunched = false;			
			// Set only after the full three seconds, together with clearing animLaunched.
			currentMenuState = MenuHistoryState.SHOP;
		}
	}
	
	/// <summary>
	/// animLaunched is set and never cleared here, so back and achievements input stays blocked
	/// while the splash loads the next scene.
	/// </summary>
	private void goToInventory() {
		if (isBuying) {
			return;
		}
		animLaunched = true;
		splashScreen.StartSplash("Inventory");
	}
	
	private void goToLevels() {
		if (isBuying) {
			return;
		}
		animLaunched = true;
		splashScreen.StartSplash("LevelsPicker");
	}
	
	/// <summary>
	/// Clears achievementsDisplayed before starting BackToShop, which lets goToAchievements run
	/// again later.
	/// </summary>
	private void back() {
		if (isBuying) {
			return;
		}
		if (!animLaunched) {
			achievementsDisplayed = false;
			// INVENTORY also starts BackToShop, but that coroutine only acts from ACHIEVEMENTS.
			switch (currentMenuState) {
				case MenuHistoryState.ACHIEVEMENTS:
				case MenuHistoryState.INVENTORY:
					StartCoroutine("BackToShop");
					break;
			}
		}
	}
	
	private void displayAchievements() {
		if (isBuying) {
			return;
		}
		if (!animLaunched) {
			StartCoroutine("goToAchievements");
		}
	}
	
	private void goToBarriers() {
		if (isBuying) {
			return;
		}
		changeShopGUIState(ShopGUIState.ARMORS);
	}
	
	private void goToGuns() {
		if (isBuying) {
			return;
		}
		changeShopGUIState(ShopGUIState.GUNS);
	}
	
	private void goToMoney() {
		if (isBuying) {
			return;
		}
		changeShopGUIState(ShopGUIState.MONEY);
	}
	
	// Met à jour l'affichage
	// Setter
	private void changeShopGUIState(ShopGUIState newState) {		
		// Ekeep the same state
		if (isBuying) {
			return;
		}
		// Returning on the same state avoids redoing the sprite swaps, activation loops and
		// refresh.
		if (currentShopGUIState == newState) {
			return;
		}
		
		// Each case marks its own tab icon with the Over sprite, deactivates the elements of the
		// other two tabs, activates its own, and redraws its tab's selection.
		currentShopGUIState = newState;

		// Disp
		switch (currentShopGUIState) {
			case ShopGUIState.ARMORS:
				barrierSprite.spriteName = "[TEX]-[GUI]-ArmorShopIconOver";
				gunSprite.spriteName = "[TEX]-[GUI]-WeaponShopIcon";
				moneySprite.spriteName = "[TEX]-[GUI]-DollarShopIcon";
			
				foreach (GameObject anObject in this.moneyElementsToEnable) {
					anObject.SetActiveRecursively(false);
				}

				foreach (GameObject anObject in this.weaponsElementsToEnable) {
					anObject.SetActiveRecursively(false);
				}

				foreach (GameObject anObject in this.barriersElementsToEnable) {
					anObject.SetActiveRecursively(true);
				}
				refreshBarrierGUI();
				break;
			case ShopGUIState.GUNS:
				barrierSprite.spriteName = "[TEX]-[GUI]-ArmorShopIcon";
				gunSprite.spriteName = "[TEX]-[GUI]-WeaponShopIconOver";
				moneySprite.spriteName = "[TEX]-[GUI]-DollarShopIcon";
			
				foreach (GameObject anObject in this.moneyElementsToEnable) {
					anObject.SetActiveRecursively(false);
				}
				foreach (GameObject anObject in this.barriersElementsToEnable) {
					anObject.SetActiveRecursively(false);
				}
				foreach (GameObject anObject in this.weaponsElementsToEnable) {
					anObject.SetActiveRecursively(true);
				}
				refreshWeaponGUI();
				break;
			case ShopGUIState.MONEY:
				barrierSprite.spriteName = "[TEX]-[GUI]-ArmorShopIcon";
				gunSprite.spriteName = "[TEX]-[GUI]-WeaponShopIcon";
				moneySprite.spriteName = "[TEX]-[GUI]-DollarShopIconOver";
			
				foreach (GameObject anObject in this.moneyElementsToEnable) {
					anObject.SetActiveRecursively(true);
				}
				foreach (GameObject anObject in this.barriersElementsToEnable) {
					anObject.SetActiveRecursively(false);
				}
				foreach (GameObject anObject in this.weaponsElementsToEnable) {
					anObject.SetActiveRecursively(false);
				}
				refreshMoneyGUI();
				break;
		}
	}
	
	// Cette fonction rafraichit la fa ett les stats qui vont bien 
	private void selectWeapon(GameObject sender) {
		if (isBuying) {
			return;
		}
		// The button carries its item type as an integer in ButtonMessageParameters.intParam, and
		// that integer is cast straight to the enum.
		currentWeaponType = (WeaponType) sender.GetComponent<ButtonMessageParameters>().intParam;
		refreshWeaponGUI();
	}
	
	private void selectMoney(GameObject sender) {
		if (isBuying) {
			return;
		}
		currentMoneyType = (MoneyType) sender.GetComponent<ButtonMessageParameters>().intParam;
		refreshMoneyGUI();
	}
	
	private void selectBarrier(GameObject sender) {
		if (isBuying) {
			return;
		}
		currentBarrierType = (ArmorType) sender.GetComponent<ButtonMessageParameters>().intParam;
		refreshBarrierGUI();
	}
	
	// Update the money GUI
	private void refreshMoneyGUI() {
		// The selected tier gets the Glow sprite and the other two get plain sprites; a type not
		// listed leaves all three sprites unchanged.
		switch (currentMoneyType)
		{
			case MoneyType.SIMPLE:
		 		money01Sprite.spriteName = "[TEX]-[GUI]-MoneyStep01Glow";
				money02Sprite.spriteName = "[TEX]-[GUI]-MoneyStep02";
				money03Sprite.spriteName = "[TEX]-[GUI]-MoneyStep03";
				break;
			
			case MoneyType.DOUBLE:
		 		money01Sprite.spriteName = "[TEX]-[GUI]-MoneyStep01";
				money02Sprite.spriteName = "[TEX]-[GUI]-MoneyStep02Glow";
				money03Sprite.spriteName = "[TEX]-[GUI]-MoneyStep03";
				break;
				
			case MoneyType.TRIPLE:
		 		money01Sprite.spriteName = "[TEX]-[GUI]-MoneyStep01";
				money02Sprite.spriteName = "[TEX]-[GUI]-MoneyStep02";
				money03Sprite.spriteName = "[TEX]-[GUI]-MoneyStep03Glow";
				break;
			default:
				break;
		}

		// The price label is the config price followed by " $", and the gold label is the gold
		// value followed by " $$$".
		MoneyShopInfo currentMoneyInfo = dataManager.getConfigManager().getMoneyInfo(currentMoneyType);
		if (currentMoneyInfo != null)
		{
			moneyName.text = localizationManager.GetText(currentMoneyInfo.localizationIdentifier);
			moneyPrice.text = currentMoneyInfo.price + " $";
			currentGoldValue.text = currentMoneyInfo.goldValue + " $$$";
		}
		else
		{
			// With no config entry, name and price are blanked but currentGoldValue keeps its
			// previous text.
			moneyName.text = string.Empty;
			moneyPrice.text = string.Empty;
		}	
	}

	
	// Update the barriers GUI
	private void refreshBarrierGUI() {
		switch (currentBarrierType)
		{
			case ArmorType.SAND:
		 		sandSprite.spriteName = "[TEX]-[GUI]-RiceBagsIconGlow";
				woodSprite.spriteName = "[TEX]-[GUI]-PalletIcon";
				steelSprite.spriteName = "[TEX]-[GUI]-IronCurtainIcon";
				washingMachineSprite.spriteName = "[TEX]-[GUI]-KitchenStuffIcon";
				break;
			
			case ArmorType.WOOD:
		 		sandSprite.spriteName = "[TEX]-[GUI]-RiceBagsIcon";
				woodSprite.spriteName = "[TEX]-[GUI]-PalletIconGlow";
				steelSprite.spriteName = "[TEX]-[GUI]-IronCurtainIcon";
				washingMachineSprite.spriteName = "[TEX]-[GUI]-KitchenStuffIcon";
				break;
				
			case ArmorType.STEEL:
				sandSprite.spriteName = "[TEX]-[GUI]-RiceBagsIcon";
				woodSprite.spriteName = "[TEX]-[GUI]-PalletIcon";
				steelSprite.spriteName = "[TEX]-[GUI]-IronCurtainIconGlow";
				washingMachineSprite.spriteName = "[TEX]-[GUI]-KitchenStuffIcon";
				break;
			
			case ArmorType.WASHING_MACHINE:
		 		sandSprite.spriteName = "[TEX]-[GUI]-RiceBagsIcon";
				woodSprite.spriteName = "[TEX]-[GUI]-PalletIcon";
				steelSprite.spriteName = "[TEX]-[GUI]-IronCurtainIcon";
				washingMachineSprite.spriteName = "[TEX]-[GUI]-KitchenStuffIconGlow";
				break;

			default:
				break;
		}

		ArmorShopInfo currentArmorInfo = dataManager.getConfigManager().getArmorInfo(currentBarrierType);
		if (currentArmorInfo != null)
		{
			barrierName.text = localizationManager.GetText(currentArmorInfo.localizationIdentifier);
			barrierPrice.text = currentArmorInfo.price + " $";
			// Shown as a value out of 100, so an armor of 40 reads "40 / 100".
			currentArmor.text = currentArmorInfo.armor + " / 100";
		}
		else
		{
			barrierName.text = string.Empty;
			barrierPrice.text = string.Empty;
		}		
	}
	
	// Met à jour l'affichage de l'interface
	// Setter
	private void refreshWeaponGUI() {
		// Same pattern as the money and armor refreshes: only the selected weapon's icon uses the
		// Glow sprite.
		switch (currentWeaponType)
		{
			case WeaponType.SHOTGUN:
		 		shotgunSprite.spriteName = "[TEX]-[GUI]-ShotgunIconGlow";
				uziSprite.spriteName = "[TEX]-[GUI]-UziIcon";
				grenadeSprite.spriteName = "[TEX]-[GUI]-LauncherIcon";
				minigunSprite.spriteName = "[TEX]-[GUI]-MinigunIcon";
				break;
			
			case WeaponType.UZI:
		 		shotgunSprite.spriteName = "[TEX]-[GUI]-ShotgunIcon";
				uziSprite.spriteName = "[TEX]-[GUI]-UziIconGlow";
				grenadeSprite.spriteName = "[TEX]-[GUI]-LauncherIcon";
				minigunSprite.spriteName = "[TEX]-[GUI]-MinigunIcon";
				break;
				
			case WeaponType.GRENADE:
				shotgunSprite.spriteName = "[TEX]-[GUI]-ShotgunIcon";
				uziSprite.spriteName = "[TEX]-[GUI]-UziIcon";
				grenadeSprite.spriteName = "[TEX]-[GUI]-LauncherIconGlow";
				minigunSprite.spriteName = "[TEX]-[GUI]-MinigunIcon";
				break;
			
			case WeaponType.MINIGUN:
		 		shotgunSprite.spriteName = "[TEX]-[GUI]-ShotgunIcon";
				uziSprite.spriteName = "[TEX]-[GUI]-UziIcon";
				grenadeSprite.spriteName = "[TEX]-[GUI]-LauncherIcon";
				minigunSprite.spriteName = "[TEX]-[GUI]-MinigunIconGlow";
				break;
				
			default:
				break;
		}

		WeaponShopInfo currentWeaponInfo = dataManager.getConfigManager().getWeaponInfo(currentWeaponType);
		if (currentWeaponInfo != null)
		{

			weaponName.text = localizationManager.GetText(currentWeaponInfo.localizationIdentifier);
			weaponPrice.text = currentWeaponInfo.price + " $";
			
			// Damage, accuracy and speed each fill their own sprite row at up to five points per
			// sprite.
			refreshStatCounters(currentDamage,currentWeaponInfo.damage);
			refreshStatCounters(currentAccuracy,currentWeaponInfo.accuracy);
			refreshStatCounters(currentSpeed,currentWeaponInfo.speed);
		}
		else
		{
			// With no config entry, the stat rows keep whatever the previous weapon drew.
			weaponName.text = string.Empty;
			weaponPrice.text = string.Empty;
		}
	}
	
	// Fonction pour changer les caracs de sens
	// Je pars du principe que tous les traits valent 5 points
	// dans le max
	private void refreshStatCounters(UISprite[] currentSprites, int nbPoints)
	{
		// Spends the points five at a time from left to right: each sprite takes five while enough
		// remain, the next takes the remainder, and every sprite after that is hidden. Points
		// beyond five times the array length are not shown.
		int remainingPoints = nbPoints;
		for (int i=0; i<currentSprites.Length; i++)
		{

			int nbCurrentPoints = 1;
			// Example with 12 points and 4 sprites: sprite 0 takes 5 (7 left), sprite 1 takes 5 (2
			// left), sprite 2 takes 2 and remaining becomes -3, and sprite 3 gets -3, so it is
			// hidden. The three branches cover every case, so the initial 1 is always replaced.
			if ((remainingPoints-5)==0)
			{
				nbCurrentPoints = 5;
				remainingPoints = 0;
			}
			else if ((remainingPoints-5)>0)
			{
				remainingPoints-=5;
				nbCurrentPoints = 5;
			}
			else if ((remainingPoints-5)<0)
			{
				nbCurrentPoints = remainingPoints;
				remainingPoints-=5;
			}
				
			// Once the points are used up, remainingPoints goes to zero or below and the remaining
			// sprites are hidden.
			if (nbCurrentPoints>0)
			{
				// Builds names Counter01 to Counter05 from a count of one to five.
				currentSprites[i].spriteName = "[TEX]-[GUI]-Counter0"+nbCurrentPoints;
				currentSprites[i].enabled = true;
			}
			else
			{
				currentSprites[i].enabled = false;
			}
		}
	}
		
	// Cette fonction provient de l'envoi d un message
	private void SelectItem(GameObject go) {
		if (isBuying) {
			return;
		}
		if (go!=null)
		{
			// The same clicked object is read as a weapon, armor or money choice depending on the
			// tab currently shown.
			switch(currentShopGUIState) {
			case ShopGUIState.GUNS:
				selectWeapon(go);
				break;
			case ShopGUIState.ARMORS:
				selectBarrier(go);
				break;
			case ShopGUIState.MONEY:
				selectMoney(go);
				break;
			}
		}
	}
	
	private void Buy() {
		if (isBuying) {
			return;
		}
		// Open 
		if (this.confirmBox != null) {
			// The confirm box opens only when the state is neither GUNS nor MONEY; otherwise Buy
			// does nothing and isBuying stays false.
			if (currentShopGUIState != ShopGUIState.GUNS && currentShopGUIState != ShopGUIState.MONEY) {
				isBuying = true;
				this.confirmBox.changeTitle(this.localizationManager.GetText ("[CONFIRM_BUY]"));
				this.confirmBox.gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Both confirm and cancel clear isBuying and hide the box, which unblocks all other handlers.
	/// </summary>
	private void confirm() {
		isBuying = false;
		//Hide confirm box
		this.confirmBox.gameObject.SetActiveRecursively (false);
	}
	
	private void cancel() {
		isBuying = false;
		//Hide confirm box
		this.confirmBox.gameObject.SetActiveRecursively (false);
	}
}
