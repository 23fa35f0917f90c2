// Scene builders for the inventory (buy and equip weapons and barricades, coin packs window) and the
// shop screen (tabs for guns, armours and money, confirm box, score panel, achievements panel).
using System.Linq;
using UnityEngine;
using static Build;

public static class ShopScenes
{
	/// <summary>
	/// Maps each scene name to its builder, so the engine can build the inventory or the shop by
	/// name.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Inventory", Inventory);
		Engine.RegisterScene("Shop", Shop);
	}

	/// <summary>
	/// A property, not a cached field: each use asks DataManager for the config manager again, and
	/// the weapon, barricade and coin-pack lists below read their entries from it.
	/// </summary>
	static GameDesignConfigManager Config { get { return DataManager.GetInstance().getConfigManager(); } }

	/// <summary>
	/// Unity's GetComponentInChildren looks at the button itself first and then its children, and
	/// returns null if it finds no UILabel; each button read this way here is built with the extra
	/// empty-string argument.
	/// </summary>
	static UILabel LabelOf(GameObject button) { return button.GetComponentInChildren<UILabel>(); }
	static UISprite SpriteOf(GameObject button) { return button.GetComponentInChildren<UISprite>(); }

	/// <summary>
	/// Three counter sprites named after the stat, e.g. name "Damage" gives Damage-1, Damage-2 and
	/// Damage-3, each starting on the Counter05 sprite.
	/// </summary>
	static UISprite[] Counters(GameObject parent, string name)
	{
		return Enumerable.Range(1, 3).Select(i => Sprite(parent, name + "-" + i, "[TEX]-[GUI]-Counter05")).ToArray();
	}

	/// <summary>A yes/no box whose buttons send confirm and cancel to target; hidden until a purchase asks.</summary>
	static ConfirmBoxGUI ConfirmBox(GameObject parent, GameObject target, bool confirmBuy)
	{
		// The box is left active while it is built; each caller hides it once the whole scene is
		// done.
		GameObject box = Obj("ConfirmBox", parent);
		Sprite(box, "ConfirmBox-Background", "[TEX]-[GUI]-ConfirmBox");
		return box.Add<ConfirmBoxGUI>(c =>
		{
			// confirmBuy is true for the inventory's box and false for the shop's; quit is false
			// for both.
			c.quit = false;
			c.confirmBuy = confirmBuy;
			c.titleLabel = Label(box, "ConfirmBox-Title");
			c.yesLabel = LabelOf(Button(box, "Yes", target, "confirm", "[TEX]-[GUI]-Yes", ""));
			c.noLabel = LabelOf(Button(box, "No", target, "cancel", "[TEX]-[GUI]-No", ""));
		});
	}

	static void Inventory()
	{
		GameObject root = Obj("[GUI]Inventory");
		// Added without an initializer, so every field below is set straight on the component, in
		// the order the scene builds its parts.
		InventoryGUIManager inv = root.Add<InventoryGUIManager>();
		// Both type buttons send to root, where InventoryGUIManager lives; their sprite and label
		// are pulled back out with SpriteOf and LabelOf.
		GameObject guns = Button(root, "Guns", root, "goToGuns", "[TEX]-[GUI]-TypeThumb", "");
		GameObject barricades = Button(root, "Barricades", root, "goToBarriers", "[TEX]-[GUI]-TypeThumbOver", "");
		inv.gunSprite = SpriteOf(guns);
		inv.weaponsIconText = LabelOf(guns);
		inv.barrierSprite = SpriteOf(barricades);
		inv.barricadesIconText = LabelOf(barricades);
		inv.currentMoneyLabel = Label(root, "Gold");
		inv.addMoneyButton = Button(root, "AddMoney", root, "addMoney", "[TEX]-[GUI]-AddMoney");

		// The lists of tiles: one ShopElement per shop item, tapped to select, its label the price or equip state.
		inv.weaponList = Obj("WeaponList", root);
		inv.draggablePanelWeapon = inv.weaponList.Add<UIDraggablePanel>();
		inv.lightWeaponsTitle = Label(inv.weaponList, "LightWeapons");
		inv.heavyWeaponsTitle = Label(inv.weaponList, "HeavyWeapons");
		// The enum value's name makes the tile name, e.g. "Weapon-SHOTGUN", and its int value is
		// what the tile sends to SelectItem.
		inv.weapons = Config.weaponShopStaticInfo.Select(w => Tile(inv, inv.weaponList, "Weapon-" + w.weaponType, (int)w.weaponType, w.localizationIdentifier, w.iconName, w.iconSelectedName, e => e.weaponType = w.weaponType)).ToArray();
		inv.armorList = Obj("ArmorList", root);
		inv.draggablePanelArmor = inv.armorList.Add<UIDraggablePanel>();
		// Barricades take their selected icon by adding "-Selected" to the icon name, where
		// weapons read iconSelectedName from the config.
		inv.armors = Config.barrierShopStaticInfo.Select(a => Tile(inv, inv.armorList, "Armor-" + a.armorType, (int)a.armorType, a.localizationIdentifier, a.iconName, a.iconName + "-Selected", e => e.armorType = a.armorType)).ToArray();

		// The selected weapon's details.
		GameObject weapon = Obj("WeaponDetails", root);
		inv.weaponName = Label(weapon, "WeaponName");
		inv.selectedWeapon = Sprite(weapon, "WeaponPicture");
		inv.damageIcon = Sprite(weapon, "DamageIcon", "[TEX]-[GUI]-DamageIcon");
		inv.accuracyIcon = Sprite(weapon, "AccuracyIcon", "[TEX]-[GUI]-AccuracyIcon");
		inv.speedIcon = Sprite(weapon, "SpeedIcon", "[TEX]-[GUI]-SpeedIcon");
		inv.currentDamage = Counters(weapon, "Damage");
		inv.currentAccuracy = Counters(weapon, "Accuracy");
		inv.currentSpeed = Counters(weapon, "Speed");
		inv.nbAmmo = Label(weapon, "Ammo");
		inv.damageLabel = Label(weapon, "DamageText");
		inv.precisionlabel = Label(weapon, "PrecisionText");

		// The selected barricade's details, shown and hidden as a whole.
		GameObject armor = Obj("ArmorDetails", root);
		// The details parent is the only element, so the barricade details are shown or hidden
		// through this one object.
		inv.armorElementsToEnable = new[] { armor };
		inv.selectedArmorName = Label(armor, "ArmorName");
		inv.selectedArmorSubTitle = Text(armor, "ArmorSubTitle", "[BARRIER-SUB-TITLE]");
		inv.selectedCurrentArmor = Label(armor, "ArmorValue");
		inv.selectedArmor = Sprite(armor, "ArmorPicture");

		// What is equipped: the light and heavy weapon slots (tapped for their details) and the barricade.
		GameObject equipped = Obj("Equipped", root);
		// Index 0 is the light slot and index 1 the heavy slot; the empty last argument leaves the
		// sprite name blank at build time.
		inv.equipedWeapons = new[]
		{
			SpriteOf(Button(equipped, "EquippedLight", root, "SelectLightWeaponDetails", "")),
			SpriteOf(Button(equipped, "EquippedHeavy", root, "SelectHeavyWeaponDetails", "")),
		};
		inv.equipedArmor = Sprite(equipped, "EquippedArmor");
		inv.equipedArmorName = Label(equipped, "EquippedArmorName");
		inv.equipedArmorSubTitle = Label(equipped, "EquippedArmorSubTitle");
		inv.equipedCurrentArmorValue = Label(equipped, "EquippedArmorValue");

		// The label and sprite of this one button are kept apart so its text and look can both be
		// switched between buy and equip.
		inv.BuyOrEquipButton = Button(root, "BuyOrEquip", root, "buyOrEquipSelectedItem", "[TEX]-[GUI]-BuyButton", "");
		inv.BuyOrEquipLabel = LabelOf(inv.BuyOrEquipButton);
		inv.BuyOrEquiSprite = SpriteOf(inv.BuyOrEquipButton);
		Button(root, "Levels", root, "goToLevels", "[TEX]-[GUI]-Levels");
		Button(root, "PlayLastLevel", root, "PlayLastLevel", "[TEX]-[GUI]-Play");

		// Target is root, so the box's confirm and cancel reach the InventoryGUIManager's object.
		inv.confirmBox = ConfirmBox(root, root, true).gameObject;

		// The coin packs window: each pack's gold; a pack adds no gold here (the store is not in the project).
		GameObject loading = Sprite(root, "Loading", "[TEX]-[GUI]-Loading").gameObject;
		GameObject packs = Obj("CoinPacks", root);
		packs.Add<MoneyManager>(m =>
		{
			m.titleLabel = Label(packs, "CoinPacks-Title");
			m.infoTitleLabel = Label(packs, "CoinPacks-Info");
			// One button per configured pack, in config order: pack index i is sent to
			// PurchaseCoinsPack on the packs object, and its sprite is "MoneyStep0" plus i + 1,
			// e.g. i = 0 gives MoneyStep01, the name the shop's money tab uses too.
			m.pricesLabels = Config.moneyShopStaticInfo.Select((p, i) => LabelOf(Button(packs, "CoinPack-" + (i + 1), packs, "PurchaseCoinsPack", i, null, "[TEX]-[GUI]-MoneyStep0" + (i + 1), ""))).ToArray();
			// The MoneyManager keeps the inventory manager and the loading sprite built above.
			m.inventoryGUI = inv;
			m.loadingUI = loading;
		});
		Button(packs, "CoinPacks-Close", packs, "HideWindow", "[TEX]-[GUI]-Close");
		// The window is opened from the inventory through this reference; its own close button
		// sends HideWindow to the packs object.
		inv.addMoneyDialogBox = packs;

		// Hidden only after all of their children exist, so SetActiveRecursively reaches every
		// part.
		inv.confirmBox.SetActiveRecursively(false);
		packs.SetActiveRecursively(false);
		loading.SetActiveRecursively(false);
	}

	/// <summary>
	/// One tile builder for both lists: only setItemType differs, setting weaponType or armorType
	/// on the ShopElement.
	/// </summary>
	static GameObject Tile(InventoryGUIManager inv, GameObject list, string name, int type, string key, string icon, string iconSelected, System.Action<ShopElement> setItemType)
	{
		// Sends SelectItem with the item's int type to the manager's object, which is root.
		GameObject tile = Button(list, name, inv.gameObject, "SelectItem", type, null, icon);
		tile.Add<ShopElement>(e =>
		{
			e.inventoryManager = inv;
			e.elementSprite = SpriteOf(tile);
			e.unselectedSpriteName = icon;
			e.selectedSpriteName = iconSelected;
			e.itemLabel = Label(tile, name + "-Name", key);
			e.equipOrBuyLabel = Label(tile, name + "-Label");
			// Runs last, after the shared fields are set.
			setItemType(e);
		});
		return tile;
	}

	static void Shop()
	{
		GameObject root = Obj("[GUI]Shop");
		ShopGUIManager shop = root.Add<ShopGUIManager>();
		// The tab buttons send goToGuns, goToBarriers and goToMoney to root; only their sprites
		// are kept.
		shop.gunSprite = SpriteOf(Button(root, "Guns", root, "goToGuns", "[TEX]-[GUI]-WeaponShopIcon"));
		shop.barrierSprite = SpriteOf(Button(root, "Armors", root, "goToBarriers", "[TEX]-[GUI]-ArmorShopIcon"));
		shop.moneySprite = SpriteOf(Button(root, "Money", root, "goToMoney", "[TEX]-[GUI]-DollarShopIcon"));

		// Each tab's tiles (their intParam is the item's type) and the selected item's details.
		GameObject guns = Obj("GunsTab", root);
		shop.weaponsElementsToEnable = new[] { guns };
		// All three tabs send the same SelectItem message with an enum cast to int, so the int
		// alone does not tell a weapon from a barricade or a money pack.
		shop.shotgunSprite = SpriteOf(Button(guns, "Shotgun", root, "SelectItem", (int)WeaponType.SHOTGUN, null, "[TEX]-[GUI]-ShotgunIcon"));
		shop.uziSprite = SpriteOf(Button(guns, "Uzi", root, "SelectItem", (int)WeaponType.UZI, null, "[TEX]-[GUI]-UziIcon"));
		shop.grenadeSprite = SpriteOf(Button(guns, "Grenade", root, "SelectItem", (int)WeaponType.GRENADE, null, "[TEX]-[GUI]-LauncherIcon"));
		shop.minigunSprite = SpriteOf(Button(guns, "Minigun", root, "SelectItem", (int)WeaponType.MINIGUN, null, "[TEX]-[GUI]-MinigunIcon"));
		shop.weaponName = Label(guns, "WeaponName");
		shop.weaponPrice = Label(guns, "WeaponPrice");
		shop.currentDamage = Counters(guns, "Damage");
		shop.currentAccuracy = Counters(guns, "Accuracy");
		shop.currentSpeed = Counters(guns, "Speed");

		GameObject armors = Obj("ArmorsTab", root);
		shop.barriersElementsToEnable = new[] { armors };
		shop.sandSprite = SpriteOf(Button(armors, "Sand", root, "SelectItem", (int)ArmorType.SAND, null, "[TEX]-[GUI]-RiceBagsIcon"));
		shop.woodSprite = SpriteOf(Button(armors, "Wood", root, "SelectItem", (int)ArmorType.WOOD, null, "[TEX]-[GUI]-PalletIcon"));
		shop.steelSprite = SpriteOf(Button(armors, "Steel", root, "SelectItem", (int)ArmorType.STEEL, null, "[TEX]-[GUI]-IronCurtainIcon"));
		shop.washingMachineSprite = SpriteOf(Button(armors, "WashingMachine", root, "SelectItem", (int)ArmorType.WASHING_MACHINE, null, "[TEX]-[GUI]-KitchenStuffIcon"));
		shop.barrierName = Label(armors, "ArmorName");
		shop.barrierPrice = Label(armors, "ArmorPrice");
		shop.barrierSubTitle = Label(armors, "ArmorSubTitle");
		shop.currentArmor = Label(armors, "ArmorValue");

		GameObject money = Obj("MoneyTab", root);
		shop.moneyElementsToEnable = new[] { money };
		// Fixed to three buttons, one per MoneyType value shown, unlike the inventory's packs that
		// follow the config.
		shop.money01Sprite = SpriteOf(Button(money, "Money-1", root, "SelectItem", (int)MoneyType.SIMPLE, null, "[TEX]-[GUI]-MoneyStep01"));
		shop.money02Sprite = SpriteOf(Button(money, "Money-2", root, "SelectItem", (int)MoneyType.DOUBLE, null, "[TEX]-[GUI]-MoneyStep02"));
		shop.money03Sprite = SpriteOf(Button(money, "Money-3", root, "SelectItem", (int)MoneyType.TRIPLE, null, "[TEX]-[GUI]-MoneyStep03"));
		shop.moneyName = Label(money, "MoneyName");
		shop.moneyPrice = Label(money, "MoneyPrice");
		shop.moneySubTitle = Label(money, "MoneySubTitle");
		shop.currentGoldValue = Label(money, "MoneyGold");

		shop.buyButton = Button(root, "Buy", root, "Buy", "[TEX]-[GUI]-BuyButton");
		// Target is root, so confirm and cancel go to the ShopGUIManager; confirmBuy is false
		// here.
		shop.confirmBox = ConfirmBox(root, root, false);

		// The same Points, Stars and Gold labels the level picker builds.
		shop.scorePanel = Menus.ScorePanel(root);
		GameObject avatar = Sprite(root, "Avatar", "[TEX]-[GUI]-Avatar").gameObject;
		// Slides from anchor offset (-1, 0) to zero over 0.5 s once started; unlike Menus.Slide it
		// sets no starting relativeOffset and calls nothing when done.
		shop.avatarTween = avatar.Add<NGUITweenAnimation>(t => { t.tweenType = NGUITweenAnimationType.ANCHOR; t.anchor = avatar.Add<UIAnchor>(); t.time = 0.5f; t.startAutomatically = false; t.anchorFrom = new Vector2(-1, 0); t.anchorTo = Vector2.zero; });
		Button(root, "Achievements", root, "displayAchievements", "[TEX]-[GUI]-Achievements");
		Button(root, "Inventory", root, "goToInventory", "[TEX]-[GUI]-Inventory");
		Button(root, "Levels", root, "goToLevels", "[TEX]-[GUI]-Levels");

		// The achievements panel: one entry per achievement, slid in by displayAchievements and out by back.
		GameObject panel = Obj("AchievementsPanel", root);
		// The panel is both screen and parent, so the AchievementManagerGUI, the percentage label
		// and all entries sit on it; the entry count is read from AchievementManager when the
		// scene is built.
		Menus.AchievementList(panel, panel, "AchievementsPercentage");
		shop.achievementsScreen = panel;
		// The same offsets as the level picker's achievements screen, from (0, -1) up to (0,
		// -0.035).
		shop.achievementsScreenTween = panel.Add<NGUITweenAnimation>(t => { t.tweenType = NGUITweenAnimationType.ANCHOR; t.anchor = panel.Add<UIAnchor>(); t.time = 0.5f; t.startAutomatically = false; t.anchorFrom = new Vector2(0, -1); t.anchorTo = new Vector2(0, -0.035f); });
		// Back sends to root, not to the panel, so the ShopGUIManager handles it.
		Button(panel, "Back", root, "back", "[TEX]-[GUI]-Back");

		// Hidden last, as in the inventory, after every child has been added.
		shop.confirmBox.gameObject.SetActiveRecursively(false);
		panel.SetActiveRecursively(false);
	}
}
