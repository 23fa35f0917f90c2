// The round designer GUI through the start with --designer, then the rules under it: a field that
// does not parse, the weapon drop list, a round from its saved file or from the designed values.
using System.Linq;
using UnityEngine;
using Xunit;

public class DesignerTests
{
	static GameDesignConfigManager Config { get { return DataManager.GetInstance().getConfigManager(); } }
	static string RoundFile(int round) { return DataManager.es2Settings.pcDataPath + "/Level-0/GD-Test-Round-" + round + ".txt"; }

	static string Run(Host host, params string[] commands)
	{
		return string.Join("\n", commands.Select(host.Execute).Where(o => o.Length > 0));
	}

	static AI[] Living() { return ((AI[])Object.FindObjectsOfType(typeof(AI))).Where(ai => !ai.getMobStatus().isDead).ToArray(); }

	/// <summary>Through the intro, mission screen and tutorials of the open level to the shot start cube.</summary>
	static void ToCube(Host host)
	{
		Run(host, "tap", "wait 1", "tap", "wait 1.5");
		if (Object.FindObjectOfType<TutoManager>().IsDisplayed()) host.Execute("tap");
		Run(host, "wait 2", "aim CubeToStart", "fire");
	}

	[Fact]
	public void OneZombieAWaveIsSavedStartedPlayedAndShownAgainAfterARestart()
	{
		string save = Play.FreshSave();
		Host host = Play.Boot(save, true);
		Run(host, "tap", "tap", "wait 1");
		DataManager.GetInstance().roundIdToKeep = 0;
		host.Execute("load [LEVEL]-Hospital");
		ToCube(host);
		string screen = host.Execute("show");
		Assert.Contains("gui label: Round 0\ngui button: Start Round\ngui button: Conf Waves\ngui button: >\ngui button: Save Round\ngui label: Vagues par round (int)\ngui field 1: 2\ngui label: Zombies par vague (int)\ngui field 2: 2", screen);

		Run(host, "type 2 1", "type 5 2", "type 6 9", "press Save Round");
		Assert.Equal(1, ES2.Load<int>(RoundFile(0) + "?tag=nbZombiePerWave"));
		// Escape frees the cursor and stops the camera; again, locks them back.
		host.Execute("key Escape");
		Assert.False(Screen.lockCursor);
		host.Execute("key Escape");
		Assert.True(Screen.lockCursor);

		Assert.Contains("[scene] [LEVEL]-Hospital", host.Execute("press Start Round"));
		ToCube(host);
		for (int i = 0; i < 30 && Living().Length < 3; i++) host.Execute("wait 1");
		host.Execute("wait 4");
		AI[] mobs = Living();
		Assert.Equal(3, mobs.Length);
		Assert.All(((LaneController[])Object.FindObjectsOfType(typeof(LaneController))).Where(l => !l.isBossLane && !l.isNurseLane), l => Assert.Equal((2, 1), (l.getCurrentLaneWavesInfo().waveTotalNumber, l.getCurrentLaneWavesInfo().nbMobPerWave)));
		Assert.Equal(2f, Object.FindObjectOfType<RoundManager>().staticMobs[0].specificValues.navSpeed);
		// 9 hit points: a body hit of 8 leaves the mob standing, an arm hit of 1 more kills it.
		DamageBox[] boxes = mobs[0].GetComponentsInChildren<DamageBox>();
		boxes.First(b => b.damageBoxType == MobInformation.DamageBoxType.TORSO).SendMessage("Damage", 8f);
		Assert.False(mobs[0].getMobStatus().isDead);
		boxes.First(b => b.damageBoxType == MobInformation.DamageBoxType.LEFT_ARM).SendMessage("Damage", 1f);
		Assert.True(mobs[0].getMobStatus().isDead);
		Assert.Empty(Engine.Errors);

		host = Play.Boot(save, true);
		Assert.Contains("gui field 2: 1\n", host.Execute("show"));
	}

	[Fact]
	public void AFieldThatDoesNotParseBlocksTheSaveAndTheStartButTheOthersAreTaken()
	{
		Host host = Play.Boot(null, true);
		// Integer fields keep digits only; a float field with two points does not parse.
		Assert.Contains("gui field 2: 4\n", Run(host, "type 2 a4b", "type 3 1..5", "show"));
		string output = Run(host, "press Save Round", "press Start Round", "key Return");
		Assert.DoesNotContain("[scene]", output);
		Assert.False(ES2.Exists(RoundFile(0)));
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Equal(4, Config.gdValues.nbZombiePerWave);
		Assert.True(Config.gdValues.valuesSet);
		// Without a player Escape is left to the scene.
		host.Execute("key Escape");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnderACommaCultureFractionalValuesKeepTheirPointInTheFieldsTheSaveAndTheWaves()
	{
		Host host = Play.Boot(null, true);
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
		string screen = Run(host, "press >", "press <", "show");
		Assert.Contains("gui field 3: 2.5\ngui label: Delai entre chaque pop de zombie (float)\ngui field 4: 3\n", screen);
		Assert.Contains("gui field 11: 0.05-0.05\n", screen);
		Run(host, "type 5 0.75", "press Save Round");
		Assert.Equal((2.5f, 0.75f), (ES2.Load<float>(RoundFile(0) + "?tag=delayBetweenWaves"), ES2.Load<float>(RoundFile(0) + "?tag=zombieSpeed")));
		Run(host, "press Conf Waves", "type 1 0.5-0.25", "press Save Waves");
		Assert.Equal(new[] { 0.5f, 0.25f }, Config.gdValues.getSpecialZombieDrop()[0]);
	}

	[Fact]
	public void ConfWavesWithAFieldThatDoesNotParseDrawsTheWavesOfARoundWithoutFileOrDesign()
	{
		Host host = Play.Boot(null, true);
		Run(host, Enumerable.Repeat("press >", global::Boot.RoundsPerLevel).ToArray());
		string screen = Run(host, "type 1 7", "type 3 x", "press Conf Waves", "show");
		Assert.Equal(7, screen.Split('\n').Count(l => l == "gui label: Nurse ?"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheWeaponDropListSplitsOnDashesWithAnEmptyPartZero()
	{
		Host host = Play.Boot(null, true);
		Run(host, "type 11 0.1--0.4", "press Save Round");
		Assert.Equal(new[] { 0.1f, 0f, 0.4f }, ES2.LoadArray<float>(RoundFile(0) + "?tag=probaWeaponDrop"));
		Run(host, "type 11 0.3", "press Save Round");
		Assert.Equal(new[] { 0.3f }, Config.gdValues.probaWeaponDrop);
		// A part that is no number blocks the save.
		Run(host, "type 11 0.2-0..1", "press Save Round");
		Assert.Equal(new[] { 0.3f }, ES2.LoadArray<float>(RoundFile(0) + "?tag=probaWeaponDrop"));
	}

	[Fact]
	public void RoundsComeFromTheirSavedFileElseTheDesignedValuesAndTheirWavesAreSavedApart()
	{
		string save = Play.FreshSave();
		Host host = Play.Boot(save, true);
		Run(host, "type 1 3", "type 2 1", "press Save Round");
		Assert.Contains("gui field 6: 7\n", Run(host, "press >", "press >", "show"));
		string screen = Run(host, "press <", "show");
		Assert.Contains("gui label: Round 1\n", screen);
		Assert.Contains("gui field 2: 2\n", screen);
		Assert.Contains("gui field 6: 6\n", screen);
		screen = Run(host, "press <", "show");
		Assert.Contains("gui label: Round 0\n", screen);
		Assert.Contains("gui field 1: 3\ngui label: Zombies par vague (int)\ngui field 2: 1\n", screen);

		// One probability field and one nurse field a wave; the waves are saved in the round's file.
		screen = Run(host, "press Conf Waves", "show");
		Assert.Equal(3, screen.Split('\n').Count(l => l == "gui label: Nurse ?"));
		Assert.Contains("gui button: Save Waves", screen);
		Assert.DoesNotContain("gui button: Save Round", screen);
		Run(host, "type 1 0.5-0.5", "type 4 1", "press Save Waves");
		Assert.Equal(new[] { 0, 1, 0 }, ES2.LoadArray<int>(RoundFile(0) + "?tag=nursesWavePop"));
		Assert.Equal(new[] { "0.5-0.5", "", "" }, ES2.LoadArray<string>(RoundFile(0) + "?tag=probaSpecialZombiePop"));
		Assert.Contains("gui button: Save Round", Run(host, "press Conf Rounds", "show"));

		// Without the designer the GUI is off and rounds keep their designed values, saved file or not.
		host = Play.Boot(save);
		Assert.DoesNotContain("Round 0", host.Execute("show"));
		Assert.Equal(2, Config.loadRound(0).nbZombiePerWave);
		Assert.Empty(Engine.Errors);
	}
}
