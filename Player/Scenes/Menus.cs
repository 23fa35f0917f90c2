// Scene builders for the menus: main menu with its settings panel, level and round picker, cut scene
// viewer and credits.
using System.Linq;
using UnityEngine;
using static Build;

public static class Menus
{
	public static void Register()
	{
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("LevelsPicker", LevelsPicker);
		Engine.RegisterScene("CutSceneViewer", CutSceneViewer);
		Engine.RegisterScene("Credits", Credits);
	}

	static void MainMenu()
	{
		GameObject root = Obj("[GUI]MainMenu");
		GameObject settings = SettingsPanel(root);
		GameObject background = Sprite(root, "Background", "[TEX]-[GUI]-MainMenu").gameObject;
		GameObject motel = Sprite(root, "MotelSign", "[TEX]-[GUI]-MotelSign").gameObject;
		GameObject shopSign = Sprite(root, "ShopSign", "[TEX]-[GUI]-ShopSign").gameObject;
		GameObject badge = Sprite(root, "NewStuff", "[TEX]-[GUI]-NewStuff").gameObject;
		root.Add<MainMenuManager>(m =>
		{
			m.settingsGUIIOS = settings;
			m.settingsGUIAndroid = settings;
			m.backgroundTweenColor = background.Add<TweenColor>(t => { t.from = Color.black; t.to = Color.white; t.duration = 1f; });
			m.backgroundTweenScale = background.Add<TweenScale>(t => { t.from = Vector3.one; t.to = Vector3.one * 1.25f; t.duration = 1f; t.eventReceiver = root; t.callWhenFinished = "LogoScaleComplete"; });
			m.motelTweenColor = motel.Add<TweenColor>(t => { t.from = Color.white; t.to = Color.grey; t.duration = 0.2f; t.eventReceiver = root; t.callWhenFinished = "OnMotelTweenComplete"; });
			m.shopTweenColor = shopSign.Add<TweenColor>(t => { t.from = Color.white; t.to = Color.grey; t.duration = 0.2f; t.eventReceiver = root; t.callWhenFinished = "OnShopTweenComplete"; });
			m.newStuffToBuy = Label(badge, "NewStuffCount");
			m.newStuffScale = badge.Add<TweenScale>(t => { t.from = Vector3.one; t.to = Vector3.one * 1.2f; t.duration = 0.5f; t.style = UITweener.Style.PingPong; });
			m.contentRequester = root.Add<PlayHavenContentRequester>(r => r.placement = "main_menu");
		});
		TextButton(root, "Play", root, "playAppTag", "[TEX]-[GUI]-Play", "[PLAY]");
		TextButton(root, "Shop", root, "goToShop", "[TEX]-[GUI]-Shop", "[SHOP]");
		Button(root, "Settings", root, "displaySettings", "[TEX]-[GUI]-Settings");
		settings.SetActiveRecursively(false);
	}

	/// <summary>The settings panel that the main menu shows and the pause menu finds by name.</summary>
	public static GameObject SettingsPanel(GameObject parent)
	{
		GameObject panel = Obj("[GUI]SettingsManager-Android", parent);
		panel.Add<SettingsManager>(s =>
		{
			s.settingsTitle = Label(panel, "Title", "[SETTINGS]");
			s.settingTextEntry = Label(panel, "HelpText");
			s.hoverButtonTextColor = Color.yellow;
			s.modeButton = TextButton(panel, "Mode", panel, "SelectSettingsOption", "[TEX]-[GUI]-TouchMode", "[MODE]", 0);
			s.qualityButton = TextButton(panel, "Quality", panel, "SelectSettingsOption", "[TEX]-[GUI]-GraphismHD", "[QUALITY]", 1);
			s.soundButton = TextButton(panel, "Sound", panel, "SelectSettingsOption", "[TEX]-[GUI]-SoundOn", "[SOUND]", 2);
			s.aboutButton = TextButton(panel, "About", panel, "SelectSettingsOption", "[TEX]-[GUI]-About", "[ABOUT]", 3);
			s.languageButtons = new[]
			{
				Button(panel, "Flag-English", panel, "onChangeLanguage", 0, "English", "[TEX]-[GUI]-Flag-English"),
				Button(panel, "Flag-French", panel, "onChangeLanguage", 1, "French", "[TEX]-[GUI]-Flag-French"),
			};
			s.currentJoystick = Object.FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		});
		TextButton(panel, "Credits", panel, "goToCredits", "[TEX]-[GUI]-Credits", "[CREDITS]");
		Button(panel, "Close", panel, "closeSettings", "[TEX]-[GUI]-Close");
		Button(panel, "Quit", panel, "quitGame", "[TEX]-[GUI]-Quit");
		return panel;
	}

	/// <summary>Level grid, round picker of the chosen level, achievements screen, score panel and the ways out.</summary>
	static void LevelsPicker()
	{
		GameObject root = Obj("[GUI]LevelsPicker");
		GameObject levels = Obj("Levels", root);
		GameObject rounds = Obj("Rounds", root);
		GameObject achievements = Obj("AchievementsScreen", root);
		GameObject avatar = Sprite(root, "Avatar", "[TEX]-[GUI]-Avatar").gameObject;
		GameObject shop = TextButton(root, "Shop", root, "goToShop", "[TEX]-[GUI]-Shop", "[SHOP]");
		GameObject badge = Sprite(shop, "NewStuff", "[TEX]-[GUI]-NewStuff").gameObject;
		root.Add<LevelManagerGUI>(g =>
		{
			g.levelButtons = Boot.LevelScenes.Select((scene, i) => LevelButton(levels, root, i, scene)).ToArray();
			g.waveButtons = Enumerable.Range(0, Boot.RoundsPerLevel).Select(i => RoundButton(rounds, root, i)).ToArray();
			g.arrows = new[] { Sprite(levels, "Arrow-Left", "[TEX]-[GUI]-ArrowLeft"), Sprite(levels, "Arrow-Right", "[TEX]-[GUI]-ArrowRight") };
			g.scorePanel = ScorePanel(root);
			g.soundWaveOk = Clip("wave-ok");
			g.levelPicker = levels;
			g.roundPicker = rounds;
			g.achievementsScreen = achievements;
			g.levelsTween = Slide(levels, new Vector2(0f, 0f), new Vector2(-1f, 0f), root, "bgLevelPickerTweenComplete");
			g.achievementsScreenTween = Slide(achievements, new Vector2(0f, -1f), new Vector2(0f, -0.035f), root, "bgAchievementsTweenComplete");
			g.avatarTween = avatar.Add<NGUITweenAnimation>(t => { t.tweenType = NGUITweenAnimationType.STRETCH; t.stretchFrom = new Vector3(0.5f, 0.5f, 1f); t.stretchTo = Vector3.one; t.time = 0.5f; t.startAutomatically = false; });
			g.newStuffToBuy = Label(badge, "NewStuffCount");
			g.newStuffScale = badge.Add<TweenScale>(t => { t.from = Vector3.one; t.to = Vector3.one * 1.2f; t.duration = 0.5f; t.style = UITweener.Style.PingPong; });
		});
		rounds.Add<TweenAlpha>(t => { t.from = 0f; t.to = 1f; t.duration = 1f; t.enabled = false; });
		AchievementsScreen(achievements);
		TextButton(root, "Back", root, "back", "[TEX]-[GUI]-Back", "[BACK]");
		TextButton(root, "Achievements", root, "displayAchievements", "[TEX]-[GUI]-Achievements", "[ACHIEVEMENTS]");
		TextButton(root, "Inventory", root, "openInventory", "[TEX]-[GUI]-Inventory", "[INVENTORY]");
		rounds.SetActiveRecursively(false);
		achievements.SetActiveRecursively(false);
	}

	/// <summary>A level of the grid: "Level-N" (from 1) hands its level id and scene to chooseLevel.</summary>
	static LevelInformationButton LevelButton(GameObject parent, GameObject target, int levelId, string scene)
	{
		string name = "Level-" + (levelId + 1);
		GameObject b = Button(parent, name, target, "chooseLevel", levelId, scene);
		return b.Add<LevelInformationButton>(l =>
		{
			l.backgroundSprite = Sprite(b, name + "-Sprite", "[TEX]-[GUI]-LevelLocked");
			l.levelTitle = Label(b, name + "-Title");
			l.scoreLabel = Label(b, name + "-Stars");
			l.starSprite = Sprite(b, name + "-Star", "[TEX]-[GUI]-Star");
			l.lockedSprite = Sprite(b, name + "-Lock", "[TEX]-[GUI]-Lock");
			l.newSprite = Sprite(b, name + "-New", "[TEX]-[GUI]-New");
		});
	}

	/// <summary>A round of the picker: "Round-N" (from 1) with its number, lock, stars, cleared, new and chosen marks.</summary>
	static WaveInformationButton RoundButton(GameObject parent, GameObject target, int roundId)
	{
		string name = "Round-" + (roundId + 1);
		GameObject b = Button(parent, name, target, "chooseWave", null, "");
		b.Add<UIButtonSound>();
		return b.Add<WaveInformationButton>(w =>
		{
			w.waveId = roundId;
			w.unclearedSpriteName = "[TEX]-[GUI]-StarEmpty";
			w.stars = Enumerable.Range(1, 3).Select(i => Sprite(b, name + "-Star" + i, "[TEX]-[GUI]-Star")).ToArray();
			w.lockedSprite = Sprite(b, name + "-Lock", "[TEX]-[GUI]-Lock");
			w.clearedSprite = Sprite(b, name + "-Cleared", "[TEX]-[GUI]-Cleared");
			w.selectedSprite = Sprite(b, name + "-Chosen", "[TEX]-[GUI]-Chosen");
			w.newSprite = Sprite(b, name + "-New", "[TEX]-[GUI]-New");
		});
	}

	/// <summary>One entry for each achievement of the AchievementManager, and the share done.</summary>
	static void AchievementsScreen(GameObject screen)
	{
		Text(screen, "AchievementsTitle", "[ACHIEVEMENTS]");
		GameObject grid = Obj("Grid", screen);
		grid.Add<UIGrid>();
		AchievementList(screen, grid, "AchievementsDone");
	}

	/// <summary>The player's points, stars and gold, as the level picker and the shop show them.</summary>
	public static ScorePanelGUI ScorePanel(GameObject parent)
	{
		return Obj("ScorePanel", parent).Add<ScorePanelGUI>(p =>
		{
			p.globalScorelabel = Label(p.gameObject, "Points");
			p.globalStarslabel = Label(p.gameObject, "Stars");
			p.globalGoldlabel = Label(p.gameObject, "Gold");
		});
	}

	/// <summary>The list of a screen (level picker, shop): an entry under parent for each achievement of the
	/// AchievementManager, and the share done in the label of that name.</summary>
	public static void AchievementList(GameObject screen, GameObject parent, string percentageLabel)
	{
		int count = AchievementManager.GetInstance().achievementsStaticData.Length;
		screen.Add<AchievementManagerGUI>(a =>
		{
			a.achievementPercentageLabel = Label(screen, percentageLabel);
			a.achievementList = Enumerable.Range(1, count).Select(i =>
			{
				GameObject e = Obj("Achievement-" + i, parent);
				Sprite(e, "Achievement-" + i + "-Icon", "[TEX]-[GUI]-AchievementIconLocked");
				return e.Add<AchievementElement>(x => { x.title = Label(e, "Achievement-" + i + "-Title"); x.subTitle = Label(e, "Achievement-" + i + "-Legend"); });
			}).ToArray();
		});
	}

	/// <summary>The level's cut scene: pictures with their captions drawn by OnGUI, a skip button, then the level.</summary>
	static void CutSceneViewer()
	{
		Obj("CutSceneViewer").Add<CutSceneViewer>(c => { c.customSkin = new GUISkin(); c.blackPixel = Texture("black-pixel"); });
	}

	/// <summary>Credits that scroll up; the ad service on the scene for the ad shown after the last level.</summary>
	static void Credits()
	{
		GameObject root = Obj("[GUI]Credits");
		GameObject content = Obj("CreditsContent", root);
		content.transform.localPosition = new Vector3(0f, -400f, 0f);
		string[] lines = { "[CREDITS]", "[CREDITS_CODE]", "[CREDITS_ART]", "[CREDITS_SOUND]", "[CREDITS_THANKS]" };
		for (int i = 0; i < lines.Length; i++)
		{
			GameObject line = Obj("Credits-" + (i + 1), content);
			line.transform.localPosition = new Vector3(0f, -100f * i, 0f);
			line.Add<MeshRenderer>();
			Text(line, "Credits-" + (i + 1) + "-Label", lines[i]);
		}
		root.Add<CreditsManager>(c =>
		{
			c.creditsContent = content;
			c.yToReach = 900f;
			c.playHavenManager = root.Add<PlayHavenManager>();
			c.playHavenContentRequester = root.Add<PlayHavenContentRequester>(r => r.placement = "credits");
		});
	}

	/// <summary>A button with its sprite and a label showing the key in the current language; an option number when given.</summary>
	static GameObject TextButton(GameObject parent, string name, GameObject target, string function, string sprite, string key, int option = -1)
	{
		GameObject b = option >= 0 ? Button(parent, name, target, function, option, null, sprite) : Button(parent, name, target, function, sprite);
		Text(b, name + "-Label", key);
		return b;
	}

	/// <summary>An anchored panel that slides between two offsets and tells target when it is done.</summary>
	static NGUITweenAnimation Slide(GameObject panel, Vector2 from, Vector2 to, GameObject target, string done)
	{
		UIAnchor anchor = panel.Add<UIAnchor>(a => a.relativeOffset = from);
		return panel.Add<NGUITweenAnimation>(t => { t.tweenType = NGUITweenAnimationType.ANCHOR; t.anchor = anchor; t.anchorFrom = from; t.anchorTo = to; t.time = 0.5f; t.startAutomatically = false; t.target = target; t.callWhenComplete = done; });
	}
}
