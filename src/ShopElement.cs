/*
 * Drives one shop entry, which stands for either a weapon or an armor depending on armorType. Shop
 * info and bought or equipped status are read from the config and DataManager, and OnEnable turns
 * that status into the label showing equip, equipped or price. buyOrEquip asks the inventory
 * manager to select this entry, then to buy, equip or unequip it, re-reads the status, rebuilds
 * the label through OnEnable and finally asks for a buy-button refresh.
 */
using UnityEngine;

public class ShopElement : MonoBehaviour {


	public InventoryGUIManager inventoryManager;
	
	private DataManager dataManager;
	private GameDesignConfigManager configManager;
	private LocalizationManager localizationManager;

	public UISprite elementSprite;
	public UISprite handSprite;
	public UISprite detailSprite;
	public UILabel equipOrBuyLabel;

	/// <summary>
	/// Sprite names that ToggleSelected puts on elementSprite; both start empty.
	/// </summary>
	[HideInInspector]
	public string selectedSpriteName = "";
	[HideInInspector]
	public string unselectedSpriteName = "";
	
	private bool isSelected = false;

	public WeaponType weaponType;
	public ArmorType armorType;
	public UILabel itemLabel;
	private WeaponShopInfo weaponShopInfo;
	private ArmorShopInfo armorShopInfo;
	private ShopArmorStatus armorStatus;
	private ShopWeaponStatus weaponStatus;
	private bool isWeapon = false;
	private bool isArmor = false;
	
	void Awake(){
		this.dataManager = DataManager.GetInstance ();
		this.configManager = this.dataManager.getConfigManager ();
		this.localizationManager = this.dataManager.getLocalizationManager ();

		this.itemLabel.text = this.localizationManager.GetText (this.itemLabel.text);
		// An armorType of None makes the entry a weapon and any other value makes it armor, so
		// weaponType is only used in the None case.
		if (this.armorType == ArmorType.None) {
			this.isWeapon = true;
			this.weaponShopInfo = this.configManager.getWeaponInfo (this.weaponType);
			this.weaponStatus = this.dataManager.getWeaponStatus(this.weaponType);
		} else {
			this.isArmor = true;
			this.armorShopInfo = this.configManager.getArmorInfo (this.armorType);
			this.armorStatus = this.dataManager.getArmorStatus (this.armorType);
		}

	}

	/// <summary>
	/// Runs on every enable and again after each buy or equip, re-reading status so the label
	/// matches current data.
	/// </summary>
	private void OnEnable(){
		if (this.armorType == ArmorType.None) {
			this.isWeapon = true;
			this.weaponShopInfo = this.configManager.getWeaponInfo (this.weaponType);
			this.weaponStatus = this.dataManager.getWeaponStatus(this.weaponType);
		} else {
			this.isArmor = true;
			this.armorShopInfo = this.configManager.getArmorInfo (this.armorType);
			this.armorStatus = this.dataManager.getArmorStatus (this.armorType);
		}
		if (this.detailSprite != null) {
			this.detailSprite.gameObject.active = false;
		}

		if (this.equipOrBuyLabel != null) {
			this.equipOrBuyLabel.gameObject.active = false;
		}

		if (this.armorType == ArmorType.None) {
			this.isWeapon = true;
			this.weaponShopInfo = this.configManager.getWeaponInfo (this.weaponType);
			this.weaponStatus = this.dataManager.getWeaponStatus(this.weaponType);
		} else {
			this.isArmor = true;
			this.armorShopInfo = this.configManager.getArmorInfo (this.armorType);
			this.armorStatus = this.dataManager.getArmorStatus (this.armorType);
		}
			// Bought and not equipped shows "[EQUIP]", bought and equipped shows "[EQUIPPED]", and
			// not bought shows the price, e.g. 150 gives "150$". Not bought but equipped matches
			// no branch, so the label stays hidden.
			if(this.isWeapon){
				if(weaponStatus.bought && !weaponStatus.equiped){
					this.equipOrBuyLabel.gameObject.active = true;
					this.equipOrBuyLabel.text = "" + this.localizationManager.GetText("[EQUIP]");
				}
				else if(weaponStatus.bought && weaponStatus.equiped){
					this.equipOrBuyLabel.gameObject.active = true;
					this.equipOrBuyLabel.text = "" +this.localizationManager.GetText("[EQUIPPED]");
				}
				else if(!weaponStatus.bought && !weaponStatus.equiped){
					this.equipOrBuyLabel.gameObject.active = true;
					this.equipOrBuyLabel.text = "" + this.weaponShopInfo.price + "$";
				}
			}
			else{
				if(this.armorStatus.bought && !this.armorStatus.equiped){
					this.equipOrBuyLabel.gameObject.active = true;
					this.equipOrBuyLabel.text = "" + this.localizationManager.GetText("[EQUIP]");
				}
				else if(this.armorStatus.bought && this.armorStatus.equiped){
					this.equipOrBuyLabel.gameObject.active = true;
					this.equipOrBuyLabel.text = "" + this.localizationManager.GetText("[EQUIPPED]");
				}
				else if(!this.armorStatus.bought && !this.armorStatus.equiped){
					this.equipOrBuyLabel.gameObject.active = true;
					this.equipOrBuyLabel.text = "" + this.armorShopInfo.price + "$";
				}
			}
	}
	
	/// <summary>
	/// Selects this entry first through a SelectItem message carrying this game object, then acts
	/// on the status cached before the click.
	/// </summary>
	private void buyOrEquip(){
		if (!this.isSelected) {
			this.inventoryManager.SendMessage("SelectItem", this.gameObject);
		}

			if(this.isWeapon){				
				// An equipped item is unequipped, a bought one is equipped and an unbought one is
				// bought; each time the status is fetched again and OnEnable redraws the label.
				if(weaponStatus.bought && weaponStatus.equiped){
					this.inventoryManager.equipWeapon(false, weaponShopInfo);
					this.weaponStatus = this.dataManager.getWeaponStatus(this.weaponType);
					OnEnable();
				}
				else if(weaponStatus.bought && !weaponStatus.equiped){
					this.inventoryManager.equipWeapon(true, weaponShopInfo);
					this.weaponStatus = this.dataManager.getWeaponStatus(this.weaponType);
					OnEnable();
				}
				else if(!weaponStatus.bought){
					this.inventoryManager.buyWeapon(weaponShopInfo);
					this.weaponStatus = this.dataManager.getWeaponStatus(this.weaponType);
					OnEnable();
				}
			}else{				
				if(armorStatus.bought && armorStatus.equiped){
					this.inventoryManager.equipArmor(false, this.armorShopInfo);
					this.armorStatus = this.dataManager.getArmorStatus(this.armorType);
					OnEnable();
				}
				else if(armorStatus.bought && !armorStatus.equiped){
					this.inventoryManager.equipArmor(true, this.armorShopInfo);
					this.armorStatus = this.dataManager.getArmorStatus(this.armorType);
					OnEnable();
				}
				else if(!this.armorStatus.bought){
					this.inventoryManager.buyArmor(this.armorShopInfo);
					this.armorStatus = this.dataManager.getArmorStatus(this.armorType);
					OnEnable();
				}
			}
		// Passes isWeapon so the inventory manager knows which item kind to refresh the buy button
		// for.
		this.inventoryManager.SendMessage ("refreshBuyButton", this.isWeapon);

	}
	
	/// <summary>
	/// Flips selection, swaps the matching sprite onto elementSprite and returns the new state.
	/// </summary>
	public bool ToggleSelected() {
		isSelected = !isSelected;
		elementSprite.spriteName = isSelected ? selectedSpriteName : unselectedSpriteName;
		return isSelected;
	}
	
	/// <summary>
	/// Stores b but shows the unselected sprite whatever b is.
	/// </summary>
	private void SetSelected(bool b) {
		isSelected = b;
		elementSprite.spriteName = unselectedSpriteName;
	}
}
