/*
 * Drives the shop screen: a weapons tab and an armor tab, a detail panel for the selected item,
 * the equipped light and heavy weapons and armor, the player's gold, and the buy and equip flow.
 * Awake reads the shop tables and equipped types from DataManager and draws every panel. The
 * selected weapon and armor types are the shared state that the refresh methods and the buy button
 * read. buyWeapon or buyArmor stores the wanted item, and confirm completes the purchase. Private
 * methods with no caller in this class, such as goToLevels, SelectItem, confirm and cancel, can
 * only be reached by name through Unity messaging, so renaming them changes their callers.
 */
using UnityEngine;

public class InventoryGUIManager : MonoBehaviour
{
	
	[Space(20)]
	public GameObject addMoneyButton;
	
	private DataManager dataManager;
	private GameDesignConfigManager configManager;
	private LocalizationManager localizationManager;
	private SplashScreen splashScreen;
	
	private WeaponShopInfo[] weaponShopStaticInfo;
	private ArmorShopInfo[] barrierShopStaticInfo;
	private MoneyShopInfo[] moneyShopStaticInfo;
	
	private ShopGUIState currentShopGUIState;
	private WeaponType currentLightWeaponType;
	private WeaponType currentHeavyWeaponType;
	
	private ArmorType currentArmorType;
	
	private WeaponType currentSelectedWeaponType;
	private ArmorType currentSelectedArmorType;
	
	[Space(20)]
	public UISprite gunSprite;
	public UISprite barrierSprite;
	
	public GameObject[] weaponsElementsToEnable;
	public GameObject weaponList;
	public GameObject[] weapons;
	
	public GameObject[] armorElementsToEnable;
	public GameObject armorList;
	public GameObject[] armors;
	
	public UISprite shotgunSprite;
	public UISprite uziSprite;
	public UISprite grenadeSprite;
	public UISprite minigunSprite;

	public UISprite sandSprite;
	public UISprite woodSprite;
	public UISprite steelSprite;
	public UISprite washingMachineSprite;
	
	// weapon
	public UILabel weaponName;
	
	// armor
	public UILabel equipedArmorName;
	public UILabel equipedArmorSubTitle;
	public UILabel equipedCurrentArmorValue;

	public UISprite equipedArmor;
	public UILabel selectedArmorName;
	public UILabel selectedArmorSubTitle;
	public UILabel selectedCurrentArmor;
	
	public UISprite damageIcon;
	public UISprite accuracyIcon;
	public UISprite speedIcon;
	
	public UISprite[] currentDamage;
	public UISprite[] currentAccuracy;
	public UISprite[] currentSpeed;
	
	public UISprite[] equipedWeapons;

	public UISprite selectedArmor;
	public UISprite selectedWeapon;
	
	public UILabel lightWeaponsTitle;
	public UILabel heavyWeaponsTitle;
	
	private ArmorShopInfo currentArmorInfo;
	private WeaponShopInfo currentLightWeaponInfo;
	private WeaponShopInfo currentHeavyWeaponInfo;

	public GameObject addMoneyDialogBox;
	public UILabel currentMoneyLabel;
	private int currentMoneyInfo;
	public UILabel nbAmmo;
	public UILabel damageLabel;
	public UILabel precisionlabel;
	
	public UILabel barricadesIconText;
	public UILabel weaponsIconText;
	
	private bool canSelectWeapons = true;
	private bool canSelectArmors = true;
	
	public GameObject BuyOrEquipButton;
	public UILabel BuyOrEquipLabel;
	public UISprite BuyOrEquiSprite;
	
	private GameObject currentSelectedObject;
	
	public GameObject confirmBox;
	
	private WeaponShopInfo wantedWeapon;
	private ArmorShopInfo wantedArmor;
	
	public UIDraggablePanel draggablePanelWeapon;
	public UIDraggablePanel draggablePanelArmor;
	
	private bool newBuyIsWeapon = true;
	
	private void Awake() {
		dataManager = DataManager.GetInstance();
		
		// Premium players never see the add-money button, and buyWeapon and buyArmor also skip the
		// add-money dialog for them.
		if(addMoneyButton != null && dataManager.PremiumVersion) {
			addMoneyButton.SetActive(false);	
		}
		// Handlers are appended so any existing drag callbacks on the panels keep firing.
		draggablePanelWeapon.onDragFinished += OnWeaponDragOver;
		draggablePanelArmor.onDragFinished += OnArmorDragOver;
		
		draggablePanelWeapon.onDragBegin += OnWeaponDragBegin;
		draggablePanelArmor.onDragBegin += OnArmorDragBegin;
		
		configManager = dataManager.getConfigManager();
		localizationManager = dataManager.getLocalizationManager();
		weaponShopStaticInfo = dataManager.getConfigManager().weaponShopStaticInfo;
		barrierShopStaticInfo = dataManager.getConfigManager().barrierShopStaticInfo;
		moneyShopStaticInfo = dataManager.getConfigManager().moneyShopStaticInfo;
		splashScreen = FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
		
		lightWeaponsTitle.text  = localizationManager.GetText("[LIGHT-WEAPONS]");
		heavyWeaponsTitle.text  = localizationManager.GetText("[HEAVY-WEAPONS]");
		
		barricadesIconText.text = localizationManager.GetText("[BARRICADES]");
		weaponsIconText.text = localizationManager.GetText("[WEAPONS]");
		
		// The equipped types are loaded before the refresh calls below, because
		// refreshEquipedWeapons and refreshEquipedArmor draw from these fields.
		currentArmorType = dataManager.getCurrentBarrierType();
		currentLightWeaponType = dataManager.getCurrentLightWeaponType();
		currentHeavyWeaponType = dataManager.getCurrentHeavyWeaponType();
		
		// The equipped widgets are hidden first; the refresh calls near the end of Awake then turn
		// back on only the slots that hold an item.
		resetEquipedWeaponsGUI();
		resetEquipedArmorGUI();
		refreshWeaponGUI();
		refreshBarrierGUI();
		
		equipedArmorSubTitle.text = localizationManager.GetText("[BARRIER-SUB-TITLE]");

		// at the beginning, the state is the guns state
		changeShopGUIState(ShopGUIState.GUNS);
		
		refreshEquipedWeapons();
		refreshEquipedArmor();
		
		refreshCurrentMoney();
	}

	/// <summary>
	/// The label mirrors the stored gold, and buyWeapon and buyArmor test prices against
	/// currentMoneyInfo, so this must run after any outside change to the gold.
	/// </summary>
	public void refreshCurrentMoney() {
		currentMoneyInfo = dataManager.getPlayerDataManager().playerData.currentGold;
		currentMoneyLabel.text = currentMoneyInfo + "$";
	}
	
	/// <summary>
	/// With no armor equipped, every equipped-armor widget is hidden and currentArmorInfo keeps its
	/// old value.
	/// </summary>
	private void refreshEquipedArmor() {
		if(currentArmorType != ArmorType.NONE) 
		{
			currentArmorInfo = configManager.getArmorInfo(currentArmorType);			
			equipedArmor.spriteName = currentArmorInfo.iconName;
			equipedArmor.enabled  = true;
			equipedArmorSubTitle.enabled = true;
			equipedArmorName.text = localizationManager.GetText(currentArmorInfo.localizationIdentifier);
			equipedArmorName.enabled = true;
			equipedCurrentArmorValue.text = string.Empty + currentArmorInfo.armor + "/100";
			equipedCurrentArmorValue.enabled = true;
		}
		else {
			equipedArmor.enabled  = false;
			equipedArmorSubTitle.enabled = false;
			equipedArmorName.enabled = false;
			equipedCurrentArmorValue.enabled = false;
		}
	}
	
	/// <summary>
	/// Slot 0 of equipedWeapons shows the light weapon and slot 1 the heavy one, so the array needs
	/// at least two sprites. A slot with type NONE is hidden and its info field is set to null,
	/// which makes SelectLightWeaponDetails or SelectHeavyWeaponDetails do nothing.
	/// </summary>
	private void refreshEquipedWeapons() {
		if(currentHeavyWeaponType != WeaponType.NONE) 
		{
			currentHeavyWeaponInfo = configManager.getWeaponInfo(currentHeavyWeaponType);			
			equipedWeapons[1].spriteName = currentHeavyWeaponInfo.iconName;
			equipedWeapons[1].enabled  = true;
		}
		else {
			currentHeavyWeaponInfo = null;
			equipedWeapons[1].enabled = false;
		}
		
		if(currentLightWeaponType != WeaponType.NONE) 
		{
			currentLightWeaponInfo = configManager.getWeaponInfo(currentLightWeaponType);			
			equipedWeapons[0].spriteName = currentLightWeaponInfo.iconName;
			equipedWeapons[0].enabled  = true;
		}
		else {
			currentLightWeaponInfo = null;
			equipedWeapons[0].enabled = false;
		}
	}
	
	private void goToLevels()
	{
		splashScreen.StartSplash("LevelsPicker");
	}
	
	private void goToBarriers()
	{
		changeShopGUIState(ShopGUIState.ARMORS);
	}
	
	private void goToGuns()
	{
		changeShopGUIState(ShopGUIState.GUNS);	
	}
	
	/// <summary>
	/// Leaving a tab clears that tab's selection. selectWeapon(null) or selectArmor(null) matches
	/// no element, so every active element is deselected, the selected type becomes NONE and the
	/// buy button is hidden. The two thumbnail sprites then swap, and only the new tab's list stays
	/// active.
	/// </summary>
	private void changeShopGUIState(ShopGUIState newState)
	{
		if(currentShopGUIState == newState) {
			return;	
		}
		
		currentShopGUIState = newState;
		
		switch(currentShopGUIState)
		{
			case ShopGUIState.ARMORS:
				barrierSprite.spriteName = "[TEX]-[GUI]-TypeThumb";
				gunSprite.spriteName = "[TEX]-[GUI]-TypeThumbOver";
				selectWeapon(null);
				refreshWeaponGUI();
				armorList.SetActiveRecursively(true);
				weaponList.SetActiveRecursively(false);
			break;
			
			case ShopGUIState.GUNS:
				barrierSprite.spriteName = "[TEX]-[GUI]-TypeThumbOver";
				gunSprite.spriteName = "[TEX]-[GUI]-TypeThumb";
				selectArmor(null);
				refreshBarrierGUI();
				armorList.SetActiveRecursively(false);
				weaponList.SetActiveRecursively(true);
			break;
		}
	}
	
	private void refreshBarrierGUI() {

		// The else branch covers any type for which getArmorInfo returns null, such as a cleared
		// selection, and hides the whole armor detail panel.
		ArmorShopInfo selectedBarrierInfo = dataManager.getConfigManager().getArmorInfo(currentSelectedArmorType);
		if(selectedBarrierInfo != null)
		{
			foreach(GameObject go in armorElementsToEnable) {
				go.SetActiveRecursively(true);
			}
			
			selectedArmorName.text = localizationManager.GetText(selectedBarrierInfo.localizationIdentifier);
			selectedCurrentArmor.text = selectedBarrierInfo.armor + " / 100";
			
			selectedArmorSubTitle.enabled  = true;
			selectedCurrentArmor.enabled  = true;
			selectedArmor.enabled = true;
			selectedArmor.spriteName = selectedBarrierInfo.iconName;
		}
		else {
			foreach(GameObject go in armorElementsToEnable) {
				go.SetActiveRecursively(false);
			}
			selectedArmorName.text = string.Empty;
			
			selectedArmorSubTitle.enabled  = false;
			selectedCurrentArmor.enabled  = false;
			selectedArmor.enabled = false;
			selectedCurrentArmor.text = string.Empty;
		}
	}
	
	private void resetEquipedWeaponsGUI() {
		foreach(UISprite sprite in equipedWeapons) {
			sprite.enabled  = false;
		}
	}
	
	private void resetEquipedArmorGUI() {
		equipedCurrentArmorValue.enabled = false;
		equipedArmor.enabled  = false;
		equipedArmorName.enabled  = false;
		equipedArmorSubTitle.enabled = false;
	}
	
	private void refreshWeaponGUI() {
		
		// The detail panel follows currentSelectedWeaponType, not the equipped weapons. When
		// getWeaponInfo returns null, the labels are blanked and every stat pip is hidden.
		WeaponShopInfo selectedWeaponInfo = dataManager.getConfigManager().getWeaponInfo(currentSelectedWeaponType);
		if(selectedWeaponInfo != null) 
		{
			weaponName.text = localizationManager.GetText(selectedWeaponInfo.localizationIdentifier);
			refreshStatCounters(currentDamage, selectedWeaponInfo.damage);
			refreshStatCounters(currentAccuracy, selectedWeaponInfo.accuracy);
			refreshStatCounters(currentSpeed, selectedWeaponInfo.speed);
			
			// The ammo line reads nbRound, then " X ", then nbRoundAmmo; with the defaults from
			// WeaponShopInfo it reads "1 X 1".
			nbAmmo.text = localizationManager.GetText("[BULLETS]") + " :\n" + 
							selectedWeaponInfo.nbRound + " X " + selectedWeaponInfo.nbRoundAmmo;
			damageLabel.text = localizationManager.GetText("[DAMAGE]") 
					+ " :\n" + selectedWeaponInfo.damage + "" + " / 15";
			precisionlabel.text = localizationManager.GetText("[PRECISION]") + " :\n" + 
					selectedWeaponInfo.accuracy + " / 15";
			weaponName.enabled = true;
			accuracyIcon.enabled = true;
			damageIcon.enabled = true;
			speedIcon.enabled = true;
			selectedWeapon.enabled = true;
			selectedWeapon.spriteName = selectedWeaponInfo.iconName;
		}
		else {
			nbAmmo.text = string.Empty;
			damageLabel.text = string.Empty;
			precisionlabel.text = string.Empty;
			weaponName.enabled = false;
			accuracyIcon.enabled = false;
			damageIcon.enabled = false;
			speedIcon.enabled = false;
			selectedWeapon.enabled = false;
			foreach(UISprite sprite in currentDamage) {
				sprite.enabled = false;
			}
			foreach(UISprite sprite in currentAccuracy) {
				sprite.enabled = false;
			}
			foreach(UISprite sprite in currentSpeed) {
				sprite.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Each sprite shows up to five points, using the counter sprite whose name ends in the point
	/// count. For example, 12 points on three sprites gives 5 (7 left), then 5 (2 left), then 2.
	/// Exactly 10 points gives 5, then 5 with pointsLeft set to 0, and the third sprite is hidden.
	/// </summary>
	private void refreshStatCounters(UISprite[] currentSprites, int nbPoints)
	{
		int pointsLeft = nbPoints;
		for(int i = 0; i < currentSprites.Length; i++) {
			int iconId = 1;
			if(pointsLeft - 5 == 0) {
				iconId = 5;
				pointsLeft = 0;
			}
			else if(pointsLeft - 5 > 0) {
				pointsLeft -= 5;
				iconId = 5;
			}
			else if(pointsLeft - 5 < 0) {
				// A remainder of 0 or less yields iconId 0 or negative and the sprite is hidden;
				// pointsLeft stays negative for the remaining sprites.
				iconId = pointsLeft;
				pointsLeft -= 5;
			}
			
			if(iconId > 0)
			{
				currentSprites[i].spriteName = "[TEX]-[GUI]-Counter0" + iconId;
				currentSprites[i].enabled = true;
			}
			else {
				currentSprites[i].enabled = false;
			}
		}
	}
	
	/// <summary>
	/// The buy or equip action is passed to the last element chosen through SelectItem, as the
	/// message named buyOrEquip.
	/// </summary>
	private void buyOrEquipSelectedItem() {
		
		if(currentSelectedObject != null) {
			currentSelectedObject.SendMessage("buyOrEquip");
		}
	}
	
	/// <summary>
	/// This only acts when a light weapon is equipped. It points the detail panel and the buy
	/// button at that weapon without changing which shop element is highlighted.
	/// </summary>
	private void SelectLightWeaponDetails()
	{
		if(this.currentLightWeaponInfo != null) {
			currentSelectedWeaponType = currentLightWeaponType;
			refreshBuyOrEquipText(true, true);
			refreshWeaponGUI();
		}
	}
	
	private void SelectHeavyWeaponDetails()
	{
		if(this.currentHeavyWeaponInfo != null) {
			currentSelectedWeaponType = currentHeavyWeaponType;
			refreshBuyOrEquipText(true, true);
			refreshWeaponGUI();
		}
	}
	
	/// <summary>
	/// Selection is ignored while a list is being dragged. The OnWeaponDragBegin and
	/// OnArmorDragBegin handlers clear the flag and the drag-finished handlers set it again, so
	/// releasing a drag does not also pick an item.
	/// </summary>
	private void SelectItem(GameObject go)
	{
		
		
		if(go != null) {
			switch(currentShopGUIState)
			{
				case ShopGUIState.GUNS:
					if(canSelectWeapons) {
						currentSelectedObject = go;
						selectWeapon(go);
					}
				break;
				
				case ShopGUIState.ARMORS:
					if(canSelectArmors) {
						currentSelectedObject = go;
						selectArmor(go);
					}
				break;
			}
		}
	}
	
	/// <summary>
	/// Inactive elements are skipped. The sender toggles, so clicking a selected weapon again
	/// deselects it, and every other active weapon is told to deselect. The selected type is read
	/// from the sender's ButtonMessageParameters.intParam, cast to WeaponType.
	/// </summary>
	private void selectWeapon(GameObject sender)
	{
		bool isNowSelected = false;
		foreach(GameObject weapon in weapons ) {
			
			if(weapon.active) {
				if(weapon == sender) {
					isNowSelected = weapon.GetComponent<ShopElement>().ToggleSelected();
					currentSelectedWeaponType = (WeaponType)sender.GetComponent<ButtonMessageParameters>().intParam;
				}
				else {
					weapon.SendMessage("SetSelected", false);
				}
			}
		}
		
		// On deselect, the button is hidden before the type is reset; with show set to false,
		// refreshBuyOrEquipText never reads the type, so this order is harmless.
		if(!isNowSelected) {
			refreshBuyOrEquipText(false, true);
			currentSelectedWeaponType = WeaponType.NONE;
		}
		else {
			refreshBuyOrEquipText(true, true);
		}
		refreshWeaponGUI();
	}
	
	// if show false, then BuyOrEquip is not set
	private void refreshBuyOrEquipText(bool show, bool isWeapon)
	{
		BuyOrEquipButton.SetActiveRecursively(show);
		if(show) {
			refreshBuyButton(isWeapon);
		}
	}
	
	/// <summary>
	/// The label is chosen from the bought and equipped flags of the current selected type. A
	/// status that is equipped but not bought matches no branch, so the label keeps its previous
	/// text.
	/// </summary>
	private void refreshBuyButton(bool isWeapon) {
		
		if(isWeapon) {
			ShopWeaponStatus weaponStatus = dataManager.getWeaponStatus(currentSelectedWeaponType);
			WeaponShopInfo info = configManager.getWeaponInfo(currentSelectedWeaponType);
			
			if (weaponStatus.bought && !weaponStatus.equiped) {
				BuyOrEquipLabel.gameObject.active = true;
				BuyOrEquipLabel.text = localizationManager.GetText("[EQUIP]");
			} else if (weaponStatus.bought && weaponStatus.equiped) {
				BuyOrEquipLabel.gameObject.active = true;
				BuyOrEquipLabel.text = localizationManager.GetText("[EQUIPPED]");
			} else if (!weaponStatus.bought && !weaponStatus.equiped) {
				BuyOrEquipLabel.gameObject.active = true;
				BuyOrEquipLabel.text = localizationManager.GetText("[BUY]");
			}
		}
		else {
			ShopArmorStatus barrierStatus = dataManager.getArmorStatus(currentSelectedArmorType);
			if (barrierStatus.bought && !barrierStatus.equiped) {
				BuyOrEquipLabel.gameObject.active = true;
				BuyOrEquipLabel.text = localizationManager.GetText("[EQUIP]");
			} else if (barrierStatus.bought && barrierStatus.equiped) {
				BuyOrEquipLabel.gameObject.active = true;
				BuyOrEquipLabel.text = localizationManager.GetText("[EQUIPPED]");
			} else if (!barrierStatus.bought && !barrierStatus.equiped) {
				BuyOrEquipLabel.gameObject.active = true;
				BuyOrEquipLabel.text = localizationManager.GetText("[BUY]");
			}
		}
	}
	
	private void selectArmor(GameObject sender)
	{
		bool isNowSelected = false;
		foreach(GameObject armor in armors ) {			
			if(armor.active) {
				if(armor == sender) {
					isNowSelected = armor.GetComponent<ShopElement>().ToggleSelected();
					currentSelectedArmorType = (ArmorType)sender.GetComponent<ButtonMessageParameters>().intParam;
				}
				else {
					armor.SendMessage("SetSelected", false);
				}
			}
		}
		
		if(!isNowSelected) {
			currentSelectedArmorType = ArmorType.NONE;
			refreshBuyOrEquipText(false, false);
		}
		else {
			refreshBuyOrEquipText(true, false);
		}
		refreshBarrierGUI();
	}
	
	/// <summary>
	/// A weapon whose weaponLevel is NONE goes to the light slot; any other level goes to the heavy
	/// slot. When equipping over an occupied slot, the element of the weapon being replaced is
	/// deselected. Unequipping only clears the slot. Both slot types are then saved together
	/// through equipNewWeapon.
	/// </summary>
	public void equipWeapon(bool equip, WeaponShopInfo weaponInfo) {
		
		ShopElement shopElement = null;
		if(weaponInfo.weaponLevel == WeaponLevel.NONE) {
			if(currentLightWeaponType != WeaponType.NONE && equip)
			{
				foreach(GameObject obj in weapons) {
					shopElement = obj.GetComponent<ShopElement>();
					if(shopElement != null) {
						if(shopElement.weaponType == currentLightWeaponType) {
							shopElement.SendMessage("SetSelected", false);
							break;
						}
					}
				}
			}
			if(equip) {
				currentLightWeaponType = weaponInfo.weaponType;
			}
			else {
				currentLightWeaponType = WeaponType.NONE;
			}
		}
		else {
			if(currentHeavyWeaponType != WeaponType.NONE && equip)
			{
				foreach(GameObject obj in weapons) {
					shopElement = obj.GetComponent<ShopElement>();
					if(shopElement != null) {
						if(shopElement.weaponType == currentHeavyWeaponType) {
							shopElement.SendMessage("SetSelected", false);
							break;
						}
					}
				}
			}
			if(equip) {
				currentHeavyWeaponType = weaponInfo.weaponType;
			}
			else {
				currentHeavyWeaponType = WeaponType.NONE;
			}
		}
		
		dataManager.equipNewWeapon(currentLightWeaponType, currentHeavyWeaponType);
		
		// OnEnable is sent again to the element found above so that it redraws its state after the
		// save.
		if(shopElement != null) {
			shopElement.SendMessage("OnEnable");
		}
		refreshEquipedWeapons();

	}
	
	/// <summary>
	/// Armor has a single slot. Equipping over an existing armor deselects that armor's element,
	/// and unequipping sets the type to NONE before equipNewArmor saves it.
	/// </summary>
	public void equipArmor(bool equip, ArmorShopInfo armorInfo) {
		
		ShopElement shopElement = null;
		if(currentArmorType != ArmorType.NONE && equip)
		{
			foreach(GameObject obj in armors) {
				shopElement = obj.GetComponent<ShopElement>();
				if(shopElement != null) {
					if(shopElement.armorType == currentArmorType) {
						shopElement.SendMessage("SetSelected", false);
						break;
					}
				}
			}
		}
		if(equip) {
			currentArmorType = armorInfo.armorType;
		}
		else {
			currentArmorType = ArmorType.NONE;
		}
		
		dataManager.equipNewArmor(currentArmorType);
		
		if(shopElement != null) {
			shopElement.SendMessage("OnEnable");
		}
		
		refreshEquipedArmor();
	}
	
	private void addMoney(GameObject sender) {
		addMoneyDialogBox.SetActiveRecursively(true);
	}
	
	private void OnWeaponDragBegin() {
		canSelectWeapons = false;
	}
	
	private void OnArmorDragBegin() {
		canSelectArmors = false;
	}
	
	private void OnWeaponDragOver() {
		canSelectWeapons = true;
	}
	
	private void OnArmorDragOver() {
		canSelectArmors = true;
	}
	
	/// <summary>
	/// The purchase is allowed when the gold exactly covers the price: with 100 gold and a price of
	/// 100, the difference is 0, not below 0. Otherwise the wanted weapon and the kind of purchase
	/// are stored for confirm, and the confirmation box opens.
	/// </summary>
	public void buyWeapon(WeaponShopInfo weapon) {
		if(currentMoneyInfo - weapon.price < 0) {
			if(!dataManager.PremiumVersion) {
				addMoneyDialogBox.SetActiveRecursively(true);
				addMoneyDialogBox.SendMessage("SetDialogTitle", "[NOT-ENOUGH-MONEY]");
			}
				return;
		}
		wantedWeapon = weapon;
		newBuyIsWeapon = true;
		confirmBox.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// newBuyIsWeapon, set by the last buyWeapon or buyArmor call, decides which stored item is
	/// bought.
	/// </summary>
	private void confirm() {
		if(newBuyIsWeapon) {
			dataManager.buyWeapon(wantedWeapon);
			BuyOrEquipLabel.text = localizationManager.GetText("[EQUIP]");
		}
		else {
			dataManager.buyArmor(wantedArmor);
			BuyOrEquipLabel.text = localizationManager.GetText("[EQUIP]");
		}
		
		// The gold is re-read after the purchase so that the label and later price checks use the
		// new balance.
		currentMoneyInfo = dataManager.getPlayerDataManager().playerData.currentGold;
		currentMoneyLabel.text = currentMoneyInfo + "$";
		
		confirmBox.SetActiveRecursively(false);
		
		// OnEnable is sent to every active element of both lists so that each redraws its bought
		// or equipped state.
		foreach(GameObject shopElement in weapons ) {			
			if(shopElement.active) {
				shopElement.SendMessage("OnEnable");
			}
		}
		
		foreach(GameObject shopElement in armors ) {			
			if(shopElement.active) {
				shopElement.SendMessage("OnEnable");
			}
		}
	}
	
	private void cancel() {
		confirmBox.SetActiveRecursively(false);
	}
	
	public void buyArmor(ArmorShopInfo armor) {
		if(currentMoneyInfo - armor.price < 0) {
			if(!dataManager.PremiumVersion) {
				addMoneyDialogBox.SetActiveRecursively(true);
				addMoneyDialogBox.SendMessage("SetDialogTitle", "[NOT-ENOUGH-MONEY]");
			}
			return;
		}
		wantedArmor = armor;
		newBuyIsWeapon = false;
		confirmBox.SetActiveRecursively(true);
	}
	
	private void PlayLastLevel()
	{
		// roundIdToKeep 0 means the level starts from its beginning, so its cut scene plays first.
		// Nothing played yet (-1) starts the first level from its beginning.
		this.dataManager.roundIdToKeep = Mathf.Max(0, this.dataManager.lastRoundPlayed);
		this.dataManager.currentLevelId = Mathf.Max(0, this.dataManager.lastLevelPlayed);
		if(dataManager.roundIdToKeep == 0) {
			this.dataManager.setCurrentCutScene((CutSceneIdentifier)this.dataManager.currentLevelId);
			this.splashScreen.StartSplash("CutSceneViewer");
		} else {
			// A run that stopped after the first round resumes by loading the scene recorded as
			// last played.
			this.splashScreen.StartSplash(this.dataManager.lastSceneNamePlayed);
		}
	}
}
