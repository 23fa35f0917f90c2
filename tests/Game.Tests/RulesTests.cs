// Rules that need no scene: wave counts, the designer's round values in saves,
// the player's level sums, the language table and the score's gold.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the rule classes directly with hand-set values, except the last test, which boots the
/// game for the managers it needs.
/// </summary>
public class RulesTests
{
	[Fact]
	public void WavesCountMobsAndDeadBodiesResetOnlyForANewRound()
	{
		// With 3 waves of 4 zombies the lane expects 3 × 4 = 12 mobs in the round, and since 12
		// splits evenly into 4 per wave the asserts expect no bonus for the last wave.
		GDValues gd = new GDValues { nbWavesPerRound = 3, nbZombiePerWave = 4, zombiePopInterval = 1.5f };
		RoundInformation info = new RoundInformation { gdValuesForTest = gd, currentRoundId = 0 };
		LaneWavesInformation lane = new LaneWavesInformation();
		WaveInformation wave = new WaveInformation();

		lane.Init(info);
		wave.Init(info, lane, wave);
		Assert.Equal((0, 3, 12, 4, 0), (lane.currentWaveIndex, lane.waveTotalNumber, lane.totalNbMob, lane.nbMobPerWave, lane.mobBonusForLastWave));
		Assert.Equal((0, 4, 1.5f), (wave.waveIndex, wave.nbTotalMobToSpawn, wave.mobPopInterval));
		// The lane's start delay is random, so only its range of 0 to 2.5 seconds is checked.
		Assert.InRange(wave.startLanePopDelay, 0f, 2.5f);

		lane.currentDeadBodies = 11;
		// The round is complete for the lane only once its dead bodies reach the round total of
		// 12, so 11 is still short.
		Assert.False(lane.isRoundCompleteForLane());
		lane.currentDeadBodies = 12;
		Assert.True(lane.isRoundCompleteForLane());

		// The next wave of the same round keeps the lane's dead bodies; the wave starts empty.
		wave.currentNbMobSpawned = wave.currentDeadBodies = 4;
		// A second Init with the same round id moves to wave index 1 instead of restarting the
		// round.
		lane.Init(info);
		wave.Init(info, lane, wave);
		Assert.Equal((1, 12), (lane.currentWaveIndex, lane.currentDeadBodies));
		Assert.Equal((1, 0, 0), (wave.waveIndex, wave.currentNbMobSpawned, wave.currentDeadBodies));

		// Only a change of round id makes Init clear the lane's dead bodies.
		info.currentRoundId = 1;
		lane.Init(info);
		Assert.Equal(0, lane.currentDeadBodies);
	}

	[Fact]
	public void RoundValuesComeBackFromASaveWithWaveArraysPaddedAndOptionalTagsDefaulted()
	{
		// A fresh save folder gives PlayerPrefs no keys left over from other tests.
		Play.FreshSave();
		string file = "rules/GD-Test-Round-4.txt";
		GDValues saved = new GDValues
		{
			zombieSpeed = 1.5f, nbWavesPerRound = 4, nbZombiePerWave = 6, zombieHp = 9, zombiePopInterval = 2f,
			delayBetweenWaves = 4f, zombieDamage = 3, probaAtkZombieThrower = 0.25f, probaWeaponDrop = new[] { 0.1f, 0.2f },
			minAttackCycles = 2, maxAttackCycles = 7, probaSpecialZombiePop = new[] { "0.5-0.5", "0.2" }, nursesWavePop = new[] { 1 },
		};
		// Plain save leaves the wave arrays out, so the load below expects both of them to be
		// null.
		saved.save(file);

		GDValues v = GDValues.load(file, 4);
		Assert.Equal((4, 1.5f, 4, 6, 9, 2f, 4f, 3, 0.25f), (v.roundId, v.zombieSpeed, v.nbWavesPerRound, v.nbZombiePerWave, v.zombieHp, v.zombiePopInterval, v.delayBetweenWaves, v.zombieDamage, v.probaAtkZombieThrower));
		Assert.Equal(new[] { 0.1f, 0.2f }, v.probaWeaponDrop);
		Assert.Equal((2, 7), (v.minAttackCycles, v.maxAttackCycles));
		Assert.Null(v.probaSpecialZombiePop);
		Assert.Null(v.nursesWavePop);

		// Wave arrays shorter than the round's waves are padded; files without attack cycles keep the defaults.
		saved.saveWaves(file);
		// Each value is stored under the file name plus "?tag=" and its name, so deleting these
		// two keys stands for a file written without attack cycles.
		PlayerPrefs.DeleteKey(file + "?tag=minAttackCycles");
		PlayerPrefs.DeleteKey(file + "?tag=maxAttackCycles");
		v = GDValues.load(file, 4);
		// With 4 waves in the round, the two saved entries are padded with empty strings and zeros
		// up to a length of 4.
		Assert.Equal(new[] { "0.5-0.5", "0.2", "", "" }, v.probaSpecialZombiePop);
		Assert.Equal(new[] { 1, 0, 0, 0 }, v.nursesWavePop);
		Assert.Equal((1, 5), (v.minAttackCycles, v.maxAttackCycles));
	}

	[Fact]
	public void SpecialZombieTableSplitsEachWaveAndLeavesBadPartsZero()
	{
		Play.FreshSave();
		// Each wave's string is split on '-', so "0.7-0.3" gives two chances, an empty entry gives
		// a single 0, and the unreadable "x" becomes 0 while its "0.2" is kept.
		GDValues gd = new GDValues { probaSpecialZombiePop = new[] { "0.7-0.3", "0.4", "", "x-0.2" } };
		Dictionary<int, float[]> table = gd.getSpecialZombieDrop();
		Assert.Equal(4, table.Count);
		Assert.Equal(new[] { 0.7f, 0.3f }, table[0]);
		Assert.Equal(new[] { 0.4f }, table[1]);
		Assert.Equal(new[] { 0f }, table[2]);
		Assert.Equal(new[] { 0f, 0.2f }, table[3]);

		// Without a table every wave of the round gets a single zero.
		table = new GDValues { nbWavesPerRound = 3 }.getSpecialZombieDrop();
		Assert.Equal(new[] { 0, 1, 2 }, table.Keys);
		Assert.All(table.Values, p => Assert.Equal(new[] { 0f }, p));
	}

	[Fact]
	public void LevelScoreAndStarsSumEveryRound()
	{
		// The three rounds share one GDValues whose sensor list is empty.
		GDValues round = new GDValues { staticSensorInformation = new SensorInformation[0] };
		PlayerLevelInformation level = new PlayerLevelInformation(new[] { round, round, round });
		level.levelRoundScores = new[] { 100, 0, 250 };
		level.levelRoundStars = new[] { 3, 0, 2 };
		// The score is 100 + 0 + 250 = 350, and the stars are 3 + 0 + 2 = 5.
		Assert.Equal(350, level.computeLevelScore());
		Assert.Equal(5, level.computeNbStars());
	}

	[Fact]
	public void LanguageFileGivesTextsByKeyAndReplacesTheToken()
	{
		Engine.Reset();
		Play.FreshSave();
		LocalizationManager loc = new GameObject("Loc").AddComponent<LocalizationManager>();
		// An unknown language returns false and leaves initialisation unfinished.
		Assert.False(loc.LoadLanguage("Klingon"));
		Assert.False(loc.isInitOver());

		Assert.True(loc.LoadLanguage("English"));
		Assert.True(loc.isInitOver());
		Assert.Equal(("Play", "Yes"), (loc.GetText("[PLAY]"), loc.GetText("[YES]")));
		// A key missing from the loaded table gives null, not the key.
		Assert.Null(loc.GetText("[NO_SUCH_KEY]"));
		Assert.True(loc.LoadLanguage("French"));
		Assert.Equal("Jouer", loc.GetText("[PLAY]"));

		// A language with tokens; its odd last line is a key without a value and is dropped.
		Engine.RegisterResource("Languages/Rules", new TextAsset("[KILL]\nKill X zombies\n[SENSOR]SHOOT_ACCURACY\nHit X% of shots\n[ODD]\n"));
		Assert.True(loc.LoadLanguage("Rules"));
		// Loading a language replaces the whole table, so the French [PLAY] is gone.
		Assert.Null(loc.GetText("[PLAY]"));
		Assert.Equal("Kill 12 zombies", loc.GetText("[KILL]", "12"));
		// Under the sensor key the argument is shown as a percentage, so "0.85" becomes "85" in
		// place of X.
		Assert.Equal("Hit 85% of shots", loc.GetText("[SENSOR]SHOOT_ACCURACY", "0.85"));
		Assert.Null(loc.GetText("[ODD]"));
	}

	[Fact]
	public void ScorePointsReachTheSensorsAndListenersAndGoldIsFloored()
	{
		Play.Boot();
		SensorManager sensors = new GameObject("Sensors").AddComponent<SensorManager>();
		List<float> reported = new List<float>();
		// Only the score-points sensor events are recorded, one value per event.
		sensors.newSensorInfo += d => { if (d.type == SensorType.SCORE_REACHED_POINTS) reported.Add(d.value); };
		ScoreManager score = new GameObject("Score").AddComponent<ScoreManager>();
		score.scoreProperties = new[]
		{
			new ScoreEventProperties { scoreType = ScoreType.ZOMBIE_KILLED, points = 10 },
			new ScoreEventProperties { scoreType = ScoreType.ZOMBIE_HEADSHOT, points = 14 },
		};
		// Starting at −1 shows whether the score listener was ever called.
		int heard = -1;
		score.newScoreStatus += s => heard = s;

		for (int i = 0; i < 3; i++) score.addScorePoints(ScoreType.ZOMBIE_KILLED);
		// 30 and 44 points both give 2 gold, because the fractional part of the gold is dropped.
		Assert.Equal((30, 30, 2), (score.getCurrentScore(), heard, score.getGoldEarned()));
		score.addScorePoints(ScoreType.ZOMBIE_HEADSHOT);
		Assert.Equal((44, 44, 2), (score.getCurrentScore(), heard, score.getGoldEarned()));
		// The sensor receives each event's own points, not the running total.
		Assert.Equal(new[] { 10f, 10f, 10f, 14f }, reported);

		// A reset starts the score again and forgets the listeners.
		score.resetScoreManagerEvents();
		score.addScorePoints(ScoreType.ZOMBIE_KILLED);
		// After the reset the score restarts at 10, and the removed listener still holds its last
		// value of 44.
		Assert.Equal((10, 44), (score.getCurrentScore(), heard));
		Assert.Empty(Engine.Errors);
	}
}
