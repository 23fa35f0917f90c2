// The menus through the scenes the start builds: main menu, settings, level and round pickers, the
// achievements list, the cut scene and the credits.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots afresh through Play and works only through Host commands and the static
/// DataManager; most end by asserting that Engine.Errors stayed empty. A test that changes a shared
/// static such as SystemInfo.supportsGyroscope must put it back.
/// </summary>
public class MenuTests
{
	/// <summary>Runs the commands and returns what they printed.</summary>
	static string Run(Host host, params string[] commands)
	{
		// Empty outputs are dropped before joining, so Run(host, "wait 3", "show") gives just the
		// screen when the wait prints nothing, and can be compared with a plain show, as the
		// locked-click test does.
		return string.Join("\n", commands.Select(host.Execute).Where(o => o.Length > 0));
	}

	/// <summary>From the main menu to the level grid, once its intro is over.</summary>
	static Host ToLevels(string save = null)
	{
		Host host = Play.ToMainMenu(save);
		// The assert makes every caller fail here, not later, if Play did not reach LevelsPicker.
		Run(host, "click Play", "wait 3");
		Assert.Equal("LevelsPicker", Application.loadedLevelName);
		return host;
	}

	static DataManager Data { get { return DataManager.GetInstance(); } }
	/// <summary>
	/// Reads levelToLoad of the first SplashScreen found, so tests can check where a click sent the
	/// splash without waiting for the scene to change.
	/// </summary>
	static string Loading { get { return ((SplashScreen)Object.FindObjectOfType(typeof(SplashScreen))).levelToLoad; } }

	[Fact]
	public void MainMenuCountsAffordableItemsFlickersAsksForTheAdAndPlays()
	{
		Host host = Play.ToMainMenu();
		Data.getPlayerDataManager().playerData.addMoney(500);
		Data.buyWeapon(Data.getConfigManager().weaponShopStaticInfo[0]);
		// Reloading MainMenu after the purchase makes the menu count with the new gold and stock;
		// the load also prints the ad request.
		Assert.Contains("[ad] request main_menu", host.Execute("load MainMenu"));
		string menu = host.Execute("show");
		// 350 gold left: the sand (100) and wood (300) armours; the bought shotgun and the uzi (400) do not count.
		Assert.Contains("label NewStuffCount: 2", menu);
		Run(host, "wait 2");
		// A "once" tween turns off at its end; the sign's callback plays it again.
		Assert.True(GameObject.Find("MotelSign").GetComponent<TweenColor>().enabled);
		Assert.True(GameObject.Find("ShopSign").GetComponent<TweenColor>().enabled);
		Run(host, "click Play", "wait 1");
		Assert.Equal("LevelsPicker", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsOptionsChangeWhatDataManagerKeepsAndTheHelpText()
	{
		Host host = Play.ToMainMenu();
		Assert.DoesNotContain("label Title:", host.Execute("show"));
		// Mode turns the on-screen pad on, and the panel's help text and sprite follow it.
		string panel = Run(host, "click Settings", "click Mode", "show");
		Assert.True(Data.isPadEnabled());
		Assert.Contains("label HelpText: Aim with the on-screen stick.", panel);
		Assert.Contains("sprite Mode-Sprite: [TEX]-[GUI]-TouchMode", panel);
		panel = Run(host, "click Sound", "show");
		Assert.False(Data.isSoundOn());
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("label HelpText: Sound is off.", panel);
		Assert.Contains("sprite Sound-Sprite: [TEX]-[GUI]-SoundOff", panel);
		// About ends in Application.OpenURL, which the stubs only report as an [url] line.
		Assert.Equal("[url] http://www.gamestudio.example", Run(host, "click About"));
		Assert.DoesNotContain("label Title:", Run(host, "click Close", "show"));
		Run(host, "click Settings", "click Quit");
		Assert.True(host.Finished);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithoutAGyroscopeThePadStaysOn()
	{
		// supportsGyroscope is a shared static, so the finally block puts back the default true
		// for the tests that run after this one.
		SystemInfo.supportsGyroscope = false;
		try
		{
			Host host = Play.ToMainMenu();
			string panel = Run(host, "click Settings", "click Mode", "show");
			Assert.True(Data.isPadEnabled());
			Assert.Contains("label HelpText: Aim with the on-screen stick.", panel);
		}
		finally { SystemInfo.supportsGyroscope = true; }
	}

	[Fact]
	public void QualityCyclesPastTheTopBackToFastAndIsLockedForTwoSeconds()
	{
		Host host = Play.ToMainMenu();
		Run(host, "click Settings");
		Assert.Equal(QualityAppSettings.HIGH, Data.getCurrentQualitySettings());
		// HIGH wraps through NONE, which keeps the sprite, and then to FAST; POOR is never reached.
		string panel = Run(host, "click Quality", "click Quality", "show");
		Assert.Equal(QualityAppSettings.NONE, Data.getCurrentQualitySettings());
		Assert.Contains("sprite Quality-Sprite: [TEX]-[GUI]-GraphismHD", panel);
		// From here every click follows a two-second wait so the lock has passed; the two quick
		// clicks above ended on NONE.
		panel = Run(host, "wait 2", "click Quality", "show");
		Assert.Equal(QualityAppSettings.FAST, Data.getCurrentQualitySettings());
		Assert.Contains("sprite Quality-Sprite: [TEX]-[GUI]-GraphismSD", panel);
		Assert.Contains("label HelpText: Fast graphics for older devices.", panel);
		panel = Run(host, "wait 2", "click Quality", "show");
		Assert.Equal(QualityAppSettings.AVERAGE, Data.getCurrentQualitySettings());
		Assert.Contains("label HelpText: Medium quality graphics.", panel);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Run(host, "wait 2", "click Quality");
		Assert.Equal(QualityAppSettings.HIGH, Data.getCurrentQualitySettings());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheFlagCyclesTheLanguageAndEveryTextChangesAtOnce()
	{
		Host host = Play.ToMainMenu();
		string panel = Run(host, "click Settings", "click Flag-English", "show");
		Assert.Equal("French", Data.getSavedLanguage());
		foreach (string text in new[] { "Title: Options", "Mode-Label: Contrôles", "Credits-Label: Crédits", "Play-Label: Jouer", "Flag-French-Sprite" })
			Assert.Contains(text, panel);
		Assert.DoesNotContain("Flag-English", panel);
		// The flag object is named after the current language, so once French is on, the next
		// click must name Flag-French.
		panel = Run(host, "click Flag-French", "show");
		Assert.Equal("English", Data.getSavedLanguage());
		Assert.Contains("label Title: Settings", panel);
		Assert.Contains("label Play-Label: Play", panel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelsAndRoundsShowSavedProgressAndOtherRoundsLoadTheirLevel()
	{
		string save = Play.FreshSave();
		Play.ToMainMenu(save);
		PlayerDataInformation player = Data.getPlayerDataManager().playerData;
		// Level 0 gets 100 points in each round, with 3 stars on round 0, 1 on round 1 and none
		// after; level 1 gets one round of 10 points. With 20 rounds a level, that is 2010 points
		// and 4 stars out of 60.
		for (int r = 0; r < Boot.RoundsPerLevel; r++) player.save(0, r, 100, r == 0 ? 3 : r == 1 ? 1 : 0, true, r < 2, 40);
		player.save(1, 0, 10, 0, true, false, 40);

		Host host = ToLevels(save);
		string screen = host.Execute("show");
		Assert.Contains("label Points: 2010 pts", screen);
		Assert.Contains("label Stars: 4", screen);
		Assert.Contains("label Gold: 40 $", screen);
		Assert.Contains("label Level-1-Title: Hospital", screen);
		Assert.Contains("label Level-1-Stars: 4/60", screen);
		Assert.Contains("label Level-2-Stars: 0/60", screen);
		Assert.Contains("sprite Level-3-Lock", screen);
		Assert.DoesNotContain("Level-1-New", screen);
		Assert.DoesNotContain("Level-2-New", screen);
		Assert.DoesNotContain("Level-2-Lock", screen);

		screen = Run(host, "click Level-1", "wait 3", "show");
		// Rounds 1 to 3 give three sprites each, so 3 stars on round 1 and 1 on round 2 make four
		// Star followed by five StarEmpty.
		Assert.Equal(new[] { "Star", "Star", "Star", "Star", "StarEmpty", "StarEmpty", "StarEmpty", "StarEmpty", "StarEmpty" },
			Enumerable.Range(1, 3).SelectMany(r => Enumerable.Range(1, 3).Select(s => Sprite(screen, "Round-" + r + "-Star" + s))));
		Assert.Contains("sprite Round-1-Cleared", screen);
		Assert.DoesNotContain("sprite Round-2-Cleared", screen);
		// Level-3-Lock from the level grid is still in this dump, so it is cut out before checking
		// that no round of the first level is locked.
		Assert.DoesNotContain("-Lock: ", screen.Replace("Level-3-Lock: ", ""));

		screen = Run(host, "click Back", "wait 3", "click Level-2", "wait 3", "show");
		Assert.Equal(1, Data.currentLevelId);
		Assert.Contains("sprite Round-2-New", screen);
		Assert.DoesNotContain("sprite Round-2-Lock", screen);
		Assert.Contains("sprite Round-3-Lock", screen);
		Run(host, "click Round-2");
		// Round-2 is the zero-based round 1, kept in roundIdToKeep, and the splash now targets the
		// second level's scene.
		Assert.Equal("[LEVEL]-Street", Loading);
		Assert.Equal(1, Data.roundIdToKeep);
		Assert.Contains("sprite Round-2-Chosen", Host.Show());
		Assert.Empty(Engine.Errors);
	}

	static string Sprite(string screen, string name)
	{
		// Returns the text after the last dash of the sprite's line, so "[TEX]-[GUI]-StarEmpty"
		// gives StarEmpty; it returns null when no line has that name.
		string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith("sprite " + name + ": "));
		return line?.Substring(line.LastIndexOf('-') + 1);
	}

	[Fact]
	public void ClicksOnALockedLevelOrRoundChangeNothing()
	{
		Host host = ToLevels();
		string before = host.Execute("show");
		Assert.Contains("sprite Level-1-New", before);
		Assert.Contains("sprite Level-2-Lock", before);
		// A locked level must print nothing and leave the screen, the level id and the level scene
		// as they were.
		Assert.Equal(before, Run(host, "click Level-2", "wait 3", "show"));
		Assert.Equal(0, Data.currentLevelId);
		Assert.Equal(string.Empty, Data.currentSceneLevel);

		before = Run(host, "click Level-1", "wait 3", "show");
		Assert.Contains("sprite Round-2-Lock", before);
		// The same holds for a locked round: roundIdToKeep stays at -1 and the splash target stays
		// at LevelsPicker.
		Assert.Equal(before, Run(host, "click Round-2", "wait 1", "show"));
		Assert.Equal(-1, Data.roundIdToKeep);
		Assert.Equal("LevelsPicker", Loading);

		// Back steps to the level grid, then to the main menu.
		Run(host, "click Back", "wait 3");
		Assert.DoesNotContain("Round-1", host.Execute("show"));
		Run(host, "click Back", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Run(host, "click Shop");
		Assert.Equal("Inventory", Loading);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackFromARoundOpensTheRoundsOfThatLevel()
	{
		Host host = Play.ToMainMenu();
		// With goBackToLevels(true) and a level scene set, a LevelsPicker load opens straight on
		// that level's rounds, up to Round-20, and clears the flag.
		Data.goBackToLevels(true);
		Data.currentSceneLevel = "[LEVEL]-Hospital";
		((SplashScreen)Object.FindObjectOfType(typeof(SplashScreen))).StartSplash("LevelsPicker");
		string screen = Run(host, "wait 4", "show");
		Assert.Contains("label Round-20-Label: 20", screen);
		Assert.DoesNotContain("Level-1", screen);
		Assert.False(Data.isSetBackToLevels());
		Run(host, "click Round-1", "wait 1");
		// Round one of that level leads to the cut scene viewer first.
		Assert.Equal("CutSceneViewer", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AchievementsListEachAchievementDoneOrNotWithTheShareDoneInFrench()
	{
		Host host = Play.ToMainMenu();
		Run(host, "click Settings", "click Flag-English", "click Close");
		SensorInformation[] achievements = AchievementManager.GetInstance().achievementsStaticData;
		// Two achievements are marked done before the list is opened, in French after the flag
		// click.
		achievements[0].achievementDone = achievements[6].achievementDone = true;
		Run(host, "click Play", "wait 3", "click Level-1", "wait 3");

		string screen = Run(host, "click Achievements", "wait 3", "show");
		Assert.Contains("label AchievementsTitle: Succès", screen);
		// Two done out of the eight listed give 25%; done entries get a different title colour,
		// legend colour and icon from locked ones.
		Assert.Contains("label AchievementsDone: 25%", screen);
		Assert.Contains("label Achievement-1-Title: [771C00]Tireur d'élite[-]", screen);
		Assert.Contains("label Achievement-1-Legend: [000000]Réussissez 10 tirs à la tête[-]", screen);
		Assert.Contains("sprite Achievement-1-Icon: [TEX]-[GUI]-AchievementIcon\n", screen);
		Assert.Contains("label Achievement-2-Title: [9f8a84]Boucher[-]", screen);
		Assert.Contains("label Achievement-8-Legend: [868686]Marquez 10000 points[-]", screen);
		Assert.Contains("sprite Achievement-8-Icon: [TEX]-[GUI]-AchievementIconLocked", screen);
		Assert.DoesNotContain("Round-1", screen);

		screen = Run(host, "click Back", "wait 3", "show");
		Assert.DoesNotContain("Achievement-1", screen);
		// Back returns to the level grid, still in French.
		Assert.Contains("label Level-1-Title: Hôpital", screen);
		Run(host, "click Inventory");
		Assert.Equal("Inventory", Loading);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RoundOneGoesThroughTheCutSceneCaptionsIntoTheLevel()
	{
		Host host = ToLevels();
		Run(host, "click Level-1", "wait 3", "click Round-1", "wait 1");
		Assert.Equal("CutSceneViewer", Application.loadedLevelName);
		// Round-1 is kept as the zero-based round 0.
		Assert.Equal(0, Data.roundIdToKeep);
		// Each picture fades in (2.5 s), pans with its captions in turn, fades out (2.5 s); then the level.
		Assert.Contains("gui texture: cutscene-HOSPITAL-1\ngui label: You wake up in an empty hospital.\ngui button: [skipButton]", host.Execute("show"));
		Assert.Contains("gui label: Something moans in the corridor...", Run(host, "wait 6", "show"));
		string second = Run(host, "wait 6", "show");
		Assert.Contains("gui texture: cutscene-HOSPITAL-2", second);
		Assert.Contains("gui label: Barricade the ward and hold on!", second);
		Run(host, "wait 6");
		// Six seconds after the second picture shows, the splash still targets the viewer; two
		// seconds later it targets the Hospital level.
		Assert.Equal("CutSceneViewer", Loading);
		Assert.Empty(Engine.Errors);
		Run(host, "wait 2");
		Assert.Equal("[LEVEL]-Hospital", Loading);
	}

	[Fact]
	public void TheCutSceneSkipsByItsButtonOrEscape()
	{
		Host host = ToLevels();
		Run(host, "click Level-1", "wait 3", "click Round-1", "wait 1", "press [skipButton]", "wait 1");
		Assert.Equal("[LEVEL]-Hospital", Loading);
		// Setting the METRO cut scene and loading the viewer directly shows its caption; Escape
		// then skips to the Metro level, as the button does.
		Data.setCurrentCutScene(CutSceneIdentifier.METRO);
		Assert.Contains("gui label: The last train waits underground.", Run(host, "load CutSceneViewer", "show"));
		Run(host, "key Escape");
		Assert.Equal("[LEVEL]-Metro", Loading);
	}

	[Fact]
	public void CreditsFromSettingsReturnOnATapAfterFiveSecondsOfScrolling()
	{
		Host host = Play.ToMainMenu();
		// Credits prints a [scene] line for its load within the first second.
		Assert.Contains("[scene] Credits", Run(host, "click Settings", "click Credits", "wait 1"));
		Assert.Contains("label Credits-5-Label: Thanks for playing!", host.Execute("show"));
		float start = GameObject.Find("CreditsContent").transform.localPosition.y;
		// A tap about six seconds into the credits still leaves them up, with the content's local
		// y grown; the tap near eight seconds returns to MainMenu, and this path asks for no ad.
		Run(host, "wait 5", "tap", "wait 1");
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.True(GameObject.Find("CreditsContent").transform.localPosition.y > start);
		string output = Run(host, "wait 1", "tap", "wait 1");
		Assert.DoesNotContain("[ad] request credits", output);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CreditsAfterTheLastLevelShowTheAdUnlessPremiumAndReturnToTheMainMenu()
	{
		// Each pass reboots and plays the last round of the last level; SetNextRound then leads to
		// Credits within eight seconds, and the tap asks for an ad only without the premium
		// version.
		foreach (bool premium in new[] { false, true })
		{
			Host host = Play.ToMainMenu();
			Data.PremiumVersion = premium;
			Data.currentLevelId = Boot.LevelScenes.Length - 1;
			Data.roundIdToKeep = Boot.RoundsPerLevel - 1;
			Data.SetNextRound();
			Run(host, "wait 8");
			Assert.Equal("Credits", Application.loadedLevelName);
			string output = Run(host, "tap", "wait 1");
			Assert.Equal(!premium, output.Contains("[ad] request credits"));
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}
	}
}
