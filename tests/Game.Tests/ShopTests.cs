// The inventory and shop screens as the start builds them: buying with the confirm box, too little
// gold, the equip slots, the counters split by five, the shop's tabs, confirm box and achievements.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the Inventory and Shop scenes through host commands and reads the output of `show`, where
/// each line reads "label Name: text" or "sprite Name: texture".
/// </summary>
public class ShopTests
{
	/// <summary>From the main menu with the given gold, through the menu's shop button into the inventory.</summary>
	static Host Inventory(int gold, string save = null)
	{
		Host host = Play.ToMainMenu(save);
		// The gold is added before the Shop button is clicked so that the inventory screen
		// displays it.
		DataManager.GetInstance().getPlayerDataManager().playerData.addMoney(gold);
		host.Execute("click Shop");
		// The wait lets the scene change finish before the level name is checked.
		host.Execute("wait 1.5");
		Assert.Equal("Inventory", Application.loadedLevelName);
		return host;
	}

	/// <summary>
	/// Shorthand for the data singleton that the screens read and write.
	/// </summary>
	static DataManager Data { get { return DataManager.GetInstance(); } }

	[Fact]
	public void BuyingAndEquippingAWeaponSpendsSavesAndHoldsAfterARestart()
	{
		// The same folder is passed to both Inventory calls, so the second boot reads what the
		// first one saved.
		string save = Play.FreshSave();
		Host host = Inventory(1000, save);
		Assert.Contains("label Gold: 1000$", host.Execute("show"));
		host.Execute("click Weapon-SHOTGUN");
		string screen = host.Execute("show");
		Assert.Contains("label WeaponName: Shotgun", screen);
		Assert.Contains("label Weapon-SHOTGUN-Label: 150$", screen);
		Assert.Contains("label Ammo: Ammo : / 2 X 8", screen);
		Assert.Contains("label BuyOrEquip-Label: Buy", screen);

		// The first press only opens the confirm box, and the gold stays at 1000 until Yes is
		// clicked.
		host.Execute("click BuyOrEquip");
		screen = host.Execute("show");
		Assert.Contains("label ConfirmBox-Title: Buy", screen);
		Assert.Contains("label Gold: 1000$", screen);
		host.Execute("click Yes");
		screen = host.Execute("show");
		// Confirming takes the price off the gold: 1000 − 150 = 850.
		Assert.Contains("label Gold: 850$", screen);
		Assert.Contains("label Weapon-SHOTGUN-Label: Equip", screen);
		Assert.DoesNotContain("ConfirmBox-Title", screen);

		// A second press on a bought weapon equips it, which fills the light slot's sprite.
		host.Execute("click BuyOrEquip");
		screen = host.Execute("show");
		Assert.Contains("label Weapon-SHOTGUN-Label: Equipped", screen);
		Assert.Contains("sprite EquippedLight-Sprite: [TEX]-[GUI]-SHOTGUN", screen);
		Assert.Empty(Engine.Errors);

		// This boots again on the same folder and adds no gold, so the 850 and the equipped
		// shotgun can only come from the save.
		host = Inventory(0, save);
		screen = host.Execute("show");
		Assert.Contains("label Gold: 850$", screen);
		Assert.Contains("label Weapon-SHOTGUN-Label: Equipped", screen);
		Assert.Contains("sprite EquippedLight-Sprite: [TEX]-[GUI]-SHOTGUN", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATapReleasedFromADragKeepsTheSelectedItemForTheBuyButton()
	{
		Host host = Inventory(1000);
		host.Execute("click Weapon-SHOTGUN");
		// A click that falls between the start and the end of a drag is ignored, so the Uzi never
		// becomes selected and the purchase goes to the shotgun.
		UIDraggablePanel list = Object.FindObjectOfType<InventoryGUIManager>().draggablePanelWeapon;
		list.onDragBegin();
		host.Execute("click Weapon-UZI");
		list.onDragFinished();
		Assert.Contains("label WeaponName: Shotgun", host.Execute("show"));
		host.Execute("click BuyOrEquip");
		host.Execute("click Yes");
		Assert.True(Data.getWeaponStatus(WeaponType.SHOTGUN).bought);
		Assert.False(Data.getWeaponStatus(WeaponType.UZI).bought);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TooDearBuysNothingAndOpensTheCoinPacksWhichAddNoGold()
	{
		// 100 gold is less than the shotgun's price of 150.
		Host host = Inventory(100);
		host.Execute("click Weapon-SHOTGUN");
		host.Execute("click BuyOrEquip");
		string screen = host.Execute("show");
		// Instead of the confirm box, the coin-pack window opens with its not-enough-money line.
		Assert.Contains("label CoinPacks-Info: Not enough money!", screen);
		Assert.Contains("label CoinPack-1-Label: 500$", screen);
		Assert.Contains("label CoinPack-3-Label: 3000$", screen);
		Assert.DoesNotContain("ConfirmBox-Title", screen);
		Assert.Contains("label Weapon-SHOTGUN-Label: 150$", screen);
		Assert.False(Data.getWeaponStatus(WeaponType.SHOTGUN).bought);

		// Choosing a pack and closing the window leaves the gold at 100.
		host.Execute("click CoinPack-1");
		host.Execute("click CoinPacks-Close");
		screen = host.Execute("show");
		Assert.Contains("label Gold: 100$", screen);
		Assert.DoesNotContain("CoinPacks-Title", screen);
		Assert.Equal(100, Data.getPlayerDataManager().playerData.currentGold);

		// The add-money button opens the window without the not-enough-money title.
		host.Execute("click AddMoney");
		screen = host.Execute("show");
		Assert.Contains("label CoinPacks-Title: Get more gold", screen);
		Assert.DoesNotContain("CoinPacks-Info", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LightHeavyAndBarricadeSlotsTakeOneItemEachAndUnequipEmptiesThem()
	{
		Host host = Inventory(5000);
		// Each pass selects the item, buys it, confirms, equips it, and taps the tile again to
		// deselect it before the next item.
		foreach (string item in new[] { "Weapon-SHOTGUN", "Weapon-UZI", "Weapon-GRENADE" })
		{
			host.Execute("click " + item);
			host.Execute("click BuyOrEquip");
			host.Execute("click Yes");
			host.Execute("click BuyOrEquip");
			host.Execute("click " + item);
		}
		// The uzi took the light slot from the shotgun; the grenade launcher went to the heavy slot.
		string screen = host.Execute("show");
		// The three weapons cost 5000 − 3550 = 1450 together.
		Assert.Contains("label Gold: 3550$", screen);
		Assert.Contains("label Weapon-SHOTGUN-Label: Equip", screen);
		Assert.Contains("sprite EquippedLight-Sprite: [TEX]-[GUI]-UZI", screen);
		Assert.Contains("sprite EquippedHeavy-Sprite: [TEX]-[GUI]-GRENADE", screen);
		Assert.Equal((WeaponType.UZI, WeaponType.GRENADE), (Data.getCurrentLightWeaponType(), Data.getCurrentHeavyWeaponType()));

		// Pressing the button on an equipped weapon unequips it, which empties its slot.
		host.Execute("click Weapon-UZI");
		host.Execute("click BuyOrEquip");
		screen = host.Execute("show");
		Assert.Contains("label Weapon-UZI-Label: Equip", screen);
		Assert.DoesNotContain("EquippedLight-Sprite", screen);
		Assert.Equal(WeaponType.NONE, Data.getCurrentLightWeaponType());

		// The barricade tab shows armour values in place of weapon details.
		host.Execute("click Barricades");
		host.Execute("click Armor-STEEL");
		screen = host.Execute("show");
		Assert.Contains("label ArmorValue: 75 / 100", screen);
		Assert.DoesNotContain("WeaponName", screen);
		host.Execute("click BuyOrEquip");
		host.Execute("click Yes");
		host.Execute("click BuyOrEquip");
		screen = host.Execute("show");
		Assert.Contains("label EquippedArmorName: Iron curtain", screen);
		Assert.Contains("label EquippedArmorValue: 75/100", screen);
		Assert.Equal(ArmorType.STEEL, Data.getCurrentBarrierType());
		// A third press unequips the armour and empties the barricade slot.
		host.Execute("click BuyOrEquip");
		Assert.DoesNotContain("EquippedArmorName", host.Execute("show"));
		Assert.Equal(ArmorType.NONE, Data.getCurrentBarrierType());
		// The steel armour cost 3550 − 2750 = 800.
		Assert.Equal(2750, Data.getPlayerDataManager().playerData.currentGold);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CountersShowFivePointsEachAndHideWhatIsLeftOver()
	{
		Host host = Inventory(0);
		WeaponShopInfo uzi = Data.getConfigManager().getWeaponInfo(WeaponType.UZI);
		// Editing the shared weapon info changes what the detail screen draws: a damage of 12
		// fills counters of 5, 5 and 2, and an accuracy of 0 draws no counter at all.
		uzi.damage = 12;
		uzi.accuracy = 0;
		host.Execute("click Weapon-UZI");
		string screen = host.Execute("show");
		Assert.Contains("sprite Damage-1: [TEX]-[GUI]-Counter05\nsprite Damage-2: [TEX]-[GUI]-Counter05\nsprite Damage-3: [TEX]-[GUI]-Counter02", screen);
		Assert.DoesNotContain("Accuracy-", screen);
		Assert.Contains("sprite Speed-3: [TEX]-[GUI]-Counter05", screen);
		// The damage text shows the value 12 against 15.
		Assert.Contains("label DamageText: Damage : / 12 / 15", screen);

		// Tapping the selected tile again clears the details.
		host.Execute("click Weapon-UZI");
		screen = host.Execute("show");
		Assert.DoesNotContain("Damage-1", screen);
		Assert.DoesNotContain("BuyOrEquip", screen);
	}

	[Fact]
	public void PlayGoesToTheLastLevelPlayedOrTheFirstLevelsCutSceneAndLevelsToThePicker()
	{
		Host host = Inventory(0);
		// On a fresh save, Play goes to the cut scene viewer with level 0, round 0 and the
		// hospital scene.
		host.Execute("click PlayLastLevel");
		host.Execute("wait 1");
		Assert.Equal("CutSceneViewer", Application.loadedLevelName);
		Assert.Equal((0, 0), (Data.currentLevelId, Data.roundIdToKeep));
		Assert.Equal(CutSceneIdentifier.HOSPITAL, Data.getCurrentSceneToWatch().identifier);

		host.Execute("load Inventory");
		// Once a last level has been played, Play goes to the splash screen with that scene and
		// carries the last level and round over as the current ones.
		Data.lastLevelPlayed = 1;
		Data.lastRoundPlayed = 3;
		Data.lastSceneNamePlayed = "[LEVEL]-Street";
		host.Execute("click PlayLastLevel");
		Assert.Equal("[LEVEL]-Street", ((SplashScreen)Object.FindObjectOfType(typeof(SplashScreen))).levelToLoad);
		Assert.Equal((1, 3), (Data.currentLevelId, Data.roundIdToKeep));

		host.Execute("load Inventory");
		host.Execute("click Levels");
		host.Execute("wait 1");
		Assert.Equal("LevelsPicker", Application.loadedLevelName);
	}

	[Fact]
	public void ShopTabsShowDetailsBuyAsksOnArmoursAndAchievementsSlideInAndBack()
	{
		// The Shop scene is loaded straight from the main menu, with no gold.
		Host host = Play.ToMainMenu();
		host.Execute("load Shop");
		string screen = host.Execute("show");
		Assert.Contains("sprite Shotgun-Sprite: [TEX]-[GUI]-ShotgunIconGlow", screen);
		Assert.Contains("label WeaponPrice: 150 $", screen);
		Assert.Contains("label Gold: 0 $", screen);
		host.Execute("click Uzi");
		// With 0 gold, Buy on the Uzi opens no confirm box, and the Uzi detail and glow stay
		// shown.
		host.Execute("click Buy");
		screen = host.Execute("show");
		Assert.Contains("label WeaponName: Uzi", screen);
		Assert.Contains("sprite Uzi-Sprite: [TEX]-[GUI]-UziIconGlow", screen);
		Assert.DoesNotContain("ConfirmBox", screen);

		host.Execute("click Armors");
		host.Execute("click Buy");
		// While the confirm box is open, the Money tab click leaves the armour shown, and only No
		// followed by a second Money click switches to the packs.
		host.Execute("click Money");
		screen = host.Execute("show");
		Assert.Contains("label ConfirmBox-Title: Buy this item?", screen);
		Assert.Contains("label ArmorName: Sandbags", screen);
		host.Execute("click No");
		host.Execute("click Money");
		host.Execute("click Money-2");
		screen = host.Execute("show");
		Assert.DoesNotContain("ConfirmBox", screen);
		Assert.Contains("label MoneyGold: 1200 $$$", screen);
		Assert.Contains("label MoneyName: Chest of gold", screen);

		// The waits let each slide animation finish before the screen is read.
		host.Execute("wait 2");
		host.Execute("click Achievements");
		host.Execute("wait 3");
		screen = host.Execute("show");
		Assert.Contains("label AchievementsPercentage: 0%", screen);
		// A fresh save has no achievements, so the percentage is 0 and the legend uses the grey
		// colour tag.
		Assert.Contains("label Achievement-8-Legend: [868686]Score 10000 points[-]", screen);
		Assert.DoesNotContain("MoneyName", screen);
		Assert.DoesNotContain("Buy-Sprite", screen);
		host.Execute("click Back");
		host.Execute("wait 3.5");
		screen = host.Execute("show");
		Assert.DoesNotContain("AchievementsPercentage", screen);
		Assert.Contains("label MoneyName: Chest of gold", screen);

		// The Inventory and Levels buttons each load their own scene after the wait.
		host.Execute("click Inventory");
		host.Execute("wait 1.5");
		Assert.Equal("Inventory", Application.loadedLevelName);
		host.Execute("load Shop");
		host.Execute("click Levels");
		host.Execute("wait 1.5");
		Assert.Equal("LevelsPicker", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}
}
