// The first scene: the persistent managers on one object, with the game's data set as a designer
// would in the inspector, and the intro videos that lead to the main menu.
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Builds the Intro scene's managers and the data tables they hold. Levels reads LevelScenes from
/// here, and reads the weapon shop entries set here through the config manager.
/// </summary>
public static class Boot
{
	/// <summary>
	/// Index i is both the level id and the CutSceneIdentifier cast from i. Reordering these names
	/// therefore reorders the level ids, the cutscenes and the scenes that Levels registers.
	/// </summary>
	public static readonly string[] LevelScenes = { "[LEVEL]-Hospital", "[LEVEL]-Street", "[LEVEL]-Metro" };
	/// <summary>
	/// Sets the length of each level's round array, so round ids run from 0 to 19.
	/// Levels.BossRounds (9 and 19) has to stay below it.
	/// </summary>
	public const int RoundsPerLevel = 20;

	public static void Build(bool designer)
	{
		GameObject managers = Obj("DataManager");
		// Kept in data so that the achievement manager, which is added further down, can be stored
		// on it.
		DataManager data = managers.Add<DataManager>(d =>
		{
			d.splashScreenPrefab = Prefab("SplashScreen", s => s.Add<SplashScreen>());
			d.languages = new[] { Language(0, "English"), Language(1, "French") };
			d.cutScenes = LevelScenes.Select((scene, i) => CutScene((CutSceneIdentifier)i, scene)).ToArray();
		});
		managers.Add<GameDesignConfigManager>(c =>
		{
			// The design GUI runs only when Host was made with designer on, which comes from the
			// --designer argument.
			c.enabled = designer;
			c.customSkin = new GUISkin();
			c.staticValues = LevelScenes.Select((scene, i) => Level(i, scene)).ToArray();
			// Both fields point at the same array, and gdValues starts as round 0 of level 0.
			c.staticInfoValues = c.staticValues;
			c.gdValues = c.staticValues[0].roundValues[0];
			// The arguments are price, accuracy, speed, damage, rounds and ammo. Levels.Guns turns
			// speed into a firing rate of 1.5 / speed, so the shotgun's 5 gives 0.3. It uses ammo
			// as the count per charger and rounds as the number of chargers.
			c.weaponShopStaticInfo = new[]
			{
				Weapon(WeaponType.SHOTGUN, WeaponLevel.NONE, 150, 5, 5, 15, 2, 8),
				Weapon(WeaponType.UZI, WeaponLevel.NONE, 400, 10, 15, 5, 3, 30),
				Weapon(WeaponType.GRENADE, WeaponLevel.SECONDARY, 900, 10, 5, 15, 2, 3),
				Weapon(WeaponType.MINIGUN, WeaponLevel.PRIMARY, 2500, 5, 15, 10, 1, 100),
			};
			// Each entry gives the price, then the armor value.
			c.barrierShopStaticInfo = new[]
			{
				Armor(ArmorType.SAND, 100, 25), Armor(ArmorType.WOOD, 300, 50),
				Armor(ArmorType.STEEL, 800, 75), Armor(ArmorType.WASHING_MACHINE, 1500, 100),
			};
			// Each entry gives the gold, then the price. The store ids come from the lower-cased
			// type name, so SIMPLE gives "gold.simple" and "gold_simple".
			c.moneyShopStaticInfo = new[]
			{
				Money(MoneyType.SIMPLE, 500, 1), Money(MoneyType.DOUBLE, 1200, 2), Money(MoneyType.TRIPLE, 3000, 4),
			};
		});
		managers.Add<InAppManager>();
		managers.Add<PlayerDataManager>();
		managers.Add<ScoreManager>(s => s.scoreProperties = new[]
		{
			Score(ScoreType.ZOMBIE_KILLED, 10), Score(ScoreType.ZOMBIE_DISMEMBERED, 15), Score(ScoreType.ZOMBIE_HEADSHOT, 25),
			Score(ScoreType.ZOMBIE_SOLDIER_KILLED, 20), Score(ScoreType.ZOMBIE_SOLDIER_DISMEMBER, 25), Score(ScoreType.CRATE_LOOT, 30),
			Score(ScoreType.ZOMBIE_THROWER_INTERUPTED, 20), Score(ScoreType.NURSE_KILLED, 15), Score(ScoreType.BIKER_KILLED, 30),
			Score(ScoreType.MECANO_KILLED, 30),
		});
		managers.Add<LocalizationManager>();
		// Added to the shared object and also kept on the data manager.
		data.achievementManager = managers.Add<AchievementManager>(a =>
		{
			a.achievementsStaticData = new[]
			{
				Achievement(100, SensorType.MOB_HEADSHOT, 10, "[ACH_HEADSHOT]"),
				Achievement(101, SensorType.MOB_DISMEMBER, 10, "[ACH_DISMEMBER]"),
				Achievement(102, SensorType.NURSE_KILL, 5, "[ACH_NURSE_KILL]"),
				Achievement(103, SensorType.WEAPON_LOOT, 3, "[ACH_WEAPON_LOOT]"),
				Achievement(104, SensorType.GRENADE_KILL, 20, "[ACH_GRENADE_KILL]"),
				Achievement(105, SensorType.DODGE_PROJECTILE, 5, "[ACH_DODGE]"),
				Achievement(106, SensorType.STARS_PERCENTAGE, 30, "[ACH_STARS]"),
				Achievement(107, SensorType.SCORE_REACHED_POINTS, 10000, "[ACH_SCORE]"),
			};
			a.achievementBannerPrefab = Prefab("AchievementBanner", banner =>
			{
				banner.Add<AudioSource>(s => s.clip = Clip("achievement"));
				GameObject panel = Obj("Panel", banner);
				// The panel slides its anchor from (0, 1) to (0, 0.8) in half a second. It moves
				// only when started, because startAutomatically is off.
				panel.Add<NGUITweenAnimation>(t => { t.tweenType = NGUITweenAnimationType.ANCHOR; t.anchor = panel.Add<UIAnchor>(); t.time = 0.5f; t.startAutomatically = false; t.anchorFrom = new Vector2(0, 1); t.anchorTo = new Vector2(0, 0.8f); });
				Label(panel, "Label-Ach");
				Label(panel, "Label-AchLegend");
			});
		});

		Obj("IntroVideos").Add<VideoVisualizer>(v =>
		{
			v.standAloneComponent = true;
			v.sceneToLoad = "MainMenu";
			// Each video is paired with an audio clip of the same length, 3 s and then 6 s. After
			// them the visualizer is set to load MainMenu.
			v.videosToPlay = new[] { new MovieTexture { name = "studio-logo", duration = 3f }, new MovieTexture { name = "intro", duration = 6f } };
			v.audioClipsToPlay = new[] { Clip("studio-logo", 3f), Clip("intro", 6f) };
		});
	}

	static LanguageInformation Language(int id, string identifier)
	{
		// The language's displayed text is its identifier, and its two flags are blank textures
		// named after it.
		return new LanguageInformation { id = id, identifier = identifier, text = identifier, flagTexture = Texture("flag-" + identifier), flagTextureSelected = Texture("flag-" + identifier + "-selected") };
	}

	static CutSceneInformation CutScene(CutSceneIdentifier id, string scene)
	{
		// The enum name builds the picture and text keys, so a name N gives "[CUTSCENE_N_1]". Each
		// picture's text durations add up to its display time: 3 + 3 = 6, and 4 = 4.
		string name = id.ToString();
		return new CutSceneInformation
		{
			identifier = id,
			sceneToLoad = scene,
			cutScenes = new[]
			{
				new CutScenePictureInformation { picture = Texture("cutscene-" + name + "-1"), displayDuration = 6f, displayType = CutSceneDisplayType.HORIZONTAL, texts = new[] { "[CUTSCENE_" + name + "_1]", "[CUTSCENE_" + name + "_2]" }, textsDuration = new[] { 3f, 3f } },
				new CutScenePictureInformation { picture = Texture("cutscene-" + name + "-2"), displayDuration = 4f, displayType = CutSceneDisplayType.APPEARS, texts = new[] { "[CUTSCENE_" + name + "_3]" }, textsDuration = new[] { 4f } },
			}
		};
	}

	/// <summary>A level's rounds: each harder than the one before, with three objectives; one more wave every fifth round.</summary>
	static LevelInformation Level(int levelId, string scene)
	{
		GDValues[] rounds = new GDValues[RoundsPerLevel];
		for (int r = 0; r < rounds.Length; r++)
		{
			// Integer division: rounds 0-4 have 2 waves, rounds 5-9 have 3, and so on up to 5
			// waves in rounds 15-19.
			int waves = 2 + r / 5;
			// Values grow with round and level. Level 1, round 9 gives 2 + 2 + 1 = 5 zombies a
			// wave and 5 + 9 + 2 = 16 hp. From round 3 the second-to-last wave holds a nurse (with
			// 3 waves: 0, 1, 0). Max attack cycles drop from 5 to 2. The third objective is
			// no-hurt on even rounds and 50% accuracy on odd rounds.
			rounds[r] = new GDValues
			{
				modeTestOn = false,
				roundId = r,
				nbWavesPerRound = waves,
				nbZombiePerWave = 2 + r / 4 + levelId,
				zombieHp = 5 + r + 2 * levelId,
				zombieSpeed = 0.5f + 0.02f * r + 0.05f * levelId,
				zombieDamage = 1 + r / 7 + levelId,
				zombiePopInterval = 3f - 0.05f * r,
				delayBetweenWaves = 2.5f,
				probaAtkZombieThrower = 0.1f + 0.01f * r,
				probaWeaponDrop = new[] { 0.05f, 0.05f },
				nursesWavePop = Enumerable.Range(0, waves).Select(w => r >= 3 && w == waves - 2 ? 1 : 0).ToArray(),
				probaSpecialZombiePop = Enumerable.Range(0, waves).Select(w => r >= 2 ? "0.2-0.1" : "0").ToArray(),
				minAttackCycles = 1,
				maxAttackCycles = 5 - r / 5,
				staticSensorInformation = new[]
				{
					Objective(levelId, r, 0, SensorType.SCORE_REACHED_POINTS, SensorOperandType.SUPERIOR, 50 + 25 * r),
					Objective(levelId, r, 1, SensorType.MOB_HEADSHOT, SensorOperandType.SUPERIOR, 1 + r / 3),
					r % 2 == 0 ? Objective(levelId, r, 2, SensorType.NO_HURT, SensorOperandType.EQUALS, 0) : Objective(levelId, r, 2, SensorType.SHOOT_ACCURACY, SensorOperandType.SUPERIOR, 0.5f),
				}
			};
		}
		// The level's name key and unlocked-texture name carry its id, so level 2 gives
		// "[LEVEL_2]".
		return new LevelInformation { levelId = levelId, levelName = "[LEVEL_" + levelId + "]", sceneName = scene, roundValues = rounds, levelUnlockedTextureName = "[TEX]-[GUI]-Level" + levelId };
	}

	static SensorInformation Objective(int level, int round, int index, SensorType type, SensorOperandType operand, float value)
	{
		// Packs level, round and objective index into one id: level 2, round 13, objective 1 gives
		// 2131. This works while the index stays below 10 and the round below 100.
		return new SensorInformation { id = level * 1000 + round * 10 + index, type = type, operandType = operand, value = value, owner = SensorOwner.MISSION };
	}

	static SensorInformation Achievement(int id, SensorType type, float value, string name)
	{
		// Every achievement is reached above its value, unlike objectives, which may use EQUALS.
		return new SensorInformation { id = id, type = type, operandType = SensorOperandType.SUPERIOR, value = value, achievementName = name, owner = SensorOwner.ACHIEVEMENT };
	}

	static WeaponShopInfo Weapon(WeaponType type, WeaponLevel level, int price, int accuracy, int speed, int damage, int rounds, int ammo)
	{
		string name = type.ToString();
		// Names come from the enum: UZI gives the icon "[TEX]-[GUI]-UZI" and the key
		// "[WEAPON_UZI]". Levels.Guns shows iconName on the HUD.
		return new WeaponShopInfo { weaponType = type, weaponLevel = level, price = price, accuracy = accuracy, speed = speed, damage = damage, nbRound = rounds, nbRoundAmmo = ammo, iconName = "[TEX]-[GUI]-" + name, iconSelectedName = "[TEX]-[GUI]-" + name + "-Selected", localizationIdentifier = "[WEAPON_" + name + "]" };
	}

	static ArmorShopInfo Armor(ArmorType type, int price, int armor)
	{
		return new ArmorShopInfo { armorType = type, price = price, armor = armor, iconName = "[TEX]-[GUI]-" + type, localizationIdentifier = "[ARMOR_" + type + "]" };
	}

	static MoneyShopInfo Money(MoneyType type, int gold, int price)
	{
		return new MoneyShopInfo { moneyType = type, goldValue = gold, price = price, localizationIdentifier = "[MONEY_" + type + "]", iosInAppId = "gold." + type.ToString().ToLowerInvariant(), androidInAppId = "gold_" + type.ToString().ToLowerInvariant() };
	}

	static ScoreEventProperties Score(ScoreType type, int points) { return new ScoreEventProperties { scoreType = type, points = points }; }
}
