// The pause menu, the game over screen and the round results through the level scene as the start
// builds it, then the rules under them: a round's result saved, the next round, the first death.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultsTests
{
	/// <summary>
	/// Read through the getter on every use rather than stored, so each access asks GetInstance
	/// again.
	/// </summary>
	static DataManager Data { get { return DataManager.GetInstance(); } }
	/// <summary>
	/// Looked up by type on every use, so after a retry or a scene load it finds the player of the
	/// round now running; Unity returns null when no PlayerStatusManager exists.
	/// </summary>
	static PlayerStatusManager Player { get { return UnityEngine.Object.FindObjectOfType<PlayerStatusManager>(); } }

	/// <summary>
	/// Runs the commands in order through host.Execute, since string.Join enumerates the lazy
	/// Select once, and joins only the non-empty outputs with newlines. With key Escape then show,
	/// the result holds just the text of the commands that printed something.
	/// </summary>
	static string Run(Host host, params string[] commands)
	{
		return string.Join("\n", commands.Select(host.Execute).Where(o => o.Length > 0));
	}

	/// <summary>Kills each mob (by the head when it can) as it comes within 10 units, until the round is over.</summary>
	static void ClearRound(Host host)
	{
		// At most 360 turns of half a second, which is 180 seconds of game time; the assertion
		// after the loop fails the test if the round is still on by then.
		for (int i = 0; i < 360 && !Play.RoundOver(); i++)
		{
			// Only living mobs within 10 units of the player are hit, so mobs are killed as they
			// come close rather than where they appear.
			foreach (AI ai in ((AI[])UnityEngine.Object.FindObjectsOfType(typeof(AI))).Where(ai => !ai.getMobStatus().isDead && Vector3.Distance(ai.transform.position, Levels.PlayerPosition) < 10))
			{
				DamageBox head = ai.GetComponentsInChildren<DamageBox>().FirstOrDefault(b => b.damageBoxType == MobInformation.DamageBoxType.HEAD && b.canBeDamaged);
				// A head box that can still be damaged gets a Damage of 3, so kills count as
				// headshots for the round's objectives; a mob without such a box takes
				// DamageFromGrenade(1000) instead.
				if (head != null) head.SendMessage("Damage", 3f); else ai.DamageFromGrenade(1000);
			}
			host.Execute("wait 0.5");
		}
		Assert.True(Play.RoundOver());
	}

	[Fact]
	public void EscapePausesWithTheObjectivesItsButtonsAskFirstAndEscapeResumes()
	{
		Host host = Play.ToRound();
		// No flag is on screen before the settings open, so the flag found later comes from the
		// settings panel.
		Assert.DoesNotContain("Flag-", Host.Show());
		string screen = Run(host, "key Escape", "show");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("sprite Pause-Sprite: [TEX]-[GUI]-PlayButton", screen);
		Assert.Contains("label Pause-Level: Hospital 1-1", screen);
		Assert.Contains("label Pause-Objective-0: Score 50 points\nlabel Pause-Objective-1: Make 1 headshots\nlabel Pause-Objective-2: Don't get hurt", screen);
		// One failed-star sprite for each of the three objectives, because none is met this early
		// in the round.
		Assert.Equal(3, screen.Split('\n').Count(l => l.StartsWith("sprite Pause-StarFailed-")));
		float time = Time.time;
		// With timeScale at 0, Time.time must not move during a two-second wait.
		Run(host, "wait 2");
		Assert.Equal(time, Time.time);

		// Options: the settings panel with the current language's flag; close hides it.
		screen = Run(host, "click Pause-Options", "wait 0.5", "show");
		Assert.Contains("label Title: Settings", screen);
		Assert.Contains("sprite Flag-English-Sprite", screen);
		Assert.DoesNotContain("Flag-French", screen);
		// Any label containing Title would fail this, so it also shows that no confirm box is left
		// open.
		Assert.DoesNotContain("Title", Run(host, "click Close", "show"));

		// Retry asks first; No closes the box.
		Assert.Contains("label Confirm-Title: Restart the round?", Run(host, "click Pause-Retry", "show"));
		// No closes only the box: the pause stays on, which is why the next Escape resumes the
		// game.
		Assert.DoesNotContain("Confirm-", Run(host, "click Confirm-No", "show"));
		screen = Run(host, "key Escape", "show");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Pause-Level", screen);
		Assert.Contains("sprite Pause-Sprite: [TEX]-[GUI]-PauseButton", screen);

		// The HUD's pause button pauses too; back to the levels, once confirmed, opens the level's rounds.
		Assert.Contains("label Confirm-Title: Back to the levels?", Run(host, "click Pause", "click Pause-Levels", "show"));
		// Yes leaves the round; the four-second wait covers the load of the level's rounds screen.
		Assert.Contains("label Round-1-Label: 1", Run(host, "click Confirm-Yes", "wait 4", "show"));
		// Leaving from a pause must put timeScale back to 1, or the next scene would stay frozen.
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheShopOrTheCreditsFromThePauseRunInTime()
	{
		Host host = Play.ToRound();
		Run(host, "key Escape", "click Pause-Shop", "wait 1");
		// Both values in one tuple: the shop scene is loaded and time runs again.
		Assert.Equal(("Inventory", 1f), (Application.loadedLevelName, Time.timeScale));
		host = Play.ToRound();
		// Credits are reached through the options panel; after eight seconds a tap, then one more
		// second, ends at the main menu.
		Run(host, "key Escape", "click Pause-Options", "click Credits", "wait 8", "tap", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void WhenMobsKillThePlayerTheGameOverScreenComesAndRetryRestartsTheRound()
	{
		// Gold is set before the round starts; the NewStuff count on the game over screen depends
		// on it.
		Host host = Play.ToRound(before: () => Data.getPlayerDataManager().playerData.currentGold = 400);
		StatusInfo status = Player.getCurrentStatusInfo();
		status.health = 5;
		// Health 5 lets the mobs kill the player quickly; 240 waits of half a second give them at
		// most two minutes.
		for (int i = 0; i < 240 && !status.isDead; i++) host.Execute("wait 0.5");
		string screen = host.Execute("show");
		// Just after death the HUD's health label is gone, and the game over screen appears only
		// after two more seconds.
		Assert.DoesNotContain("Label-Health", screen);
		Assert.DoesNotContain("GameOver", screen);
		screen = Run(host, "wait 2", "show");
		Assert.Contains("label GameOver-Title: Game over", screen);
		// Shotgun, uzi, sand and wood barricades cost 400 or less.
		Assert.Contains("label GameOver-NewStuff: 4", screen);
		foreach (string button in new[] { "Retry", "Levels", "Shop", "Next" })
			Assert.Contains("sprite GameOver-" + button + "-Sprite", screen);
		// Every EasyButton and the joystick are disabled, so the touch controls no longer act
		// behind the game over screen.
		Assert.DoesNotContain(((EasyButton[])UnityEngine.Object.FindObjectsOfType(typeof(EasyButton))), b => b.enable);
		Assert.False(UnityEngine.Object.FindObjectOfType<EasyJoystick>().enable);

		Assert.Contains("label Mission-Objective-0: Score 50 points", Run(host, "click GameOver-Retry", "wait 2", "tap", "wait 1", "show"));
		Assert.Equal(100f, Player.getCurrentStatusInfo().health);
		// Retry keeps the same round: roundIdToKeep stays 0 and the player is back at full health.
		Assert.Equal(0, Data.roundIdToKeep);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Checks the level's rounds screen after round one is cleared with two stars: its score, two
	/// full stars and one empty, round two new and open, round three still locked.
	/// </summary>
	static void AssertRoundOneDone(string screen, int score)
	{
		Assert.Contains("label Points: " + score + " pts", screen);
		Assert.Contains("sprite Round-1-Star1: [TEX]-[GUI]-Star\nsprite Round-1-Star2: [TEX]-[GUI]-Star\nsprite Round-1-Star3: [TEX]-[GUI]-StarEmpty", screen);
		Assert.Contains("sprite Round-2-New", screen);
		Assert.DoesNotContain("Round-2-Lock", screen);
		Assert.Contains("sprite Round-3-Lock", screen);
	}

	[Fact]
	public void ClearingRoundOneRollsTheResultsSavesThemAndOpensRoundTwoForGood()
	{
		string save = Play.FreshSave();
		Host host = Play.ToRound(save: save);
		// One hurt at the start makes the Don't get hurt objective fail, so the round can end with
		// two stars at most.
		Player.setHurt(null, false, true);
		ClearRound(host);
		int score = Data.getScoreManager().getCurrentScore(), gold = Data.getScoreManager().getGoldEarned();
		// With twelve mobs in the round at 35 points for each headshot kill, the score must reach
		// 12 × 35 = 420.
		Assert.True(score >= 12 * 35 && gold > 0);
		// The results are not shown the moment the round ends.
		Assert.Null(Play.Label(host.Execute("show"), "Score-Points"));
		string rolling = Play.Label(Run(host, "wait 4", "show"), "Score-Points");
		// After four seconds the points are still counting up: strictly above 0 and below the
		// final score.
		Assert.InRange(int.Parse(rolling.Split(' ')[0]), 1, score - 1);
		// Four seconds plus seven, eleven in all, are enough for the count to reach its final
		// value.
		string screen = Run(host, "wait 7", "show");
		Assert.Contains("label Score-Title: Round 1-1 cleared!", screen);
		Assert.Contains("label Score-Points: " + score + " pts", screen);
		Assert.Contains("label Score-Gold: " + gold + " $", screen);
		Assert.Contains("sprite Score-Star-0: [TEX]-[GUI]-Star\nsprite Score-Star-1: [TEX]-[GUI]-Star\nsprite Score-StarFailed-2", screen);
		Assert.Contains("sprite Score-HighScore", screen);
		// A new high score shows the HighScore sprite and no Best line.
		Assert.DoesNotContain("Score-Best", screen);
		Assert.Contains("label Label-Ach: Sharpshooter", screen);

		PlayerLevelInformation saved = Data.getPlayerDataForLevel(0);
		// In one tuple: the score and two stars are saved for round 0, the gold is the gold
		// earned, and the last level and round played point at round 1 of level 0.
		Assert.Equal((score, 2, gold, 0, 1), (saved.levelRoundScores[0], saved.levelRoundStars[0], Data.getPlayerDataManager().playerData.currentGold, Data.lastLevelPlayed, Data.lastRoundPlayed));
		AssertRoundOneDone(Run(host, "click Score-Levels", "wait 4", "show"), score);

		// After a restart: progress, gold, the objectives met and the achievement are still there.
		host = Play.ToMainMenu(save);
		AssertRoundOneDone(Run(host, "click Play", "wait 3", "click Level-1", "wait 3", "show"), score);
		Assert.Equal(gold, Data.getPlayerDataManager().playerData.currentGold);
		Assert.Equal(1, Data.lastRoundPlayed);
		// The second saved sensor of level 0, round 0, must hold at least 12, as many as the mobs
		// killed by the head.
		Assert.True(Data.getPlayerDataManager().getCurrentSensorSavedData(0, 0).playerSensor[1].value >= 12);
		Assert.True(AchievementManager.GetInstance().achievementsStaticData[0].achievementDone);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BelowTheBestScoreTheResultsShowItAndNextRoundStartsRoundTwoWithoutTheIntro()
	{
		// A best score of 5000, set before the round, keeps this run below it.
		Host host = Play.ToRound(before: () => Data.getPlayerDataForLevel(0).levelRoundScores[0] = 5000);
		ClearRound(host);
		string screen = Run(host, "wait 11", "show");
		Assert.Contains("label Score-Best: Best score / 5000 pts", screen);
		Assert.DoesNotContain("Score-HighScore", screen);
		// A lower score leaves the saved best untouched.
		Assert.Equal(5000, Data.getPlayerDataForLevel(0).levelRoundScores[0]);

		screen = Run(host, "click Score-Next", "wait 3", "show");
		// Next moves to round index 1 and opens straight on its objectives, which ask for 75
		// points.
		Assert.Equal(1, Data.roundIdToKeep);
		Assert.Contains("label Mission-Objective-0: Score 75 points", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SavingARoundKeepsOnlyABetterScoreAndMoreStarsAndOpensTheNextRoundAndLevel()
	{
		string save = Play.FreshSave();
		Play.ToMainMenu(save);
		PlayerDataManager player = Data.getPlayerDataManager();
		PlayerLevelInformation level = player.getPlayerDataForLevel(0);
		Data.currentLevelId = 0;
		Data.roundIdToKeep = 0;
		// A SensorManager built by hand with one score sensor, so saveLevelData can be called
		// without playing a round.
		SensorManager sensors = new GameObject("Sensors").AddComponent<SensorManager>();
		sensors.addSensorData(new SensorData(SensorType.SCORE_REACHED_POINTS, 60));
		// A first save returns true. The score 300, one star for the one sensor, and gold 20 are
		// stored, and the next round to play becomes 1.
		Assert.True(player.saveLevelData(0, 0, 300, sensors, 0, 20));
		Assert.Equal((300, 1, 20, 0, 1), (level.levelRoundScores[0], level.levelRoundStars[0], player.playerData.currentGold, Data.lastLevelPlayed, Data.lastRoundPlayed));

		// A lower or equal score and no more stars keep the saved ones; gold adds up.
		Assert.False(player.saveLevelData(0, 0, 200, null, 1, 5));
		Assert.False(player.saveLevelData(0, 0, 300, sensors, 1, 5));
		Assert.Equal((300, 1, 30), (level.levelRoundScores[0], level.levelRoundStars[0], player.playerData.currentGold));
		sensors.addSensorData(new SensorData(SensorType.MOB_HEADSHOT, 1));
		// A headshot sensor raises the stars to 2 even though the score of 100 is lower; score and
		// stars are kept apart.
		player.saveLevelData(0, 0, 100, sensors, 1, 0);
		Assert.Equal((300, 2), (level.levelRoundScores[0], level.levelRoundStars[0]));

		// The last round opens the next level at its first round.
		Assert.False(player.hasAccessToLevel(1));
		// Saving the last round of level 0 moves the last played to level 1, round 0, with its
		// scene name, and opens access to level 1.
		player.saveLevelData(0, Boot.RoundsPerLevel - 1, 10, null, 0, 0);
		Assert.Equal((1, 0, "[LEVEL]-Street"), (Data.lastLevelPlayed, Data.lastRoundPlayed, Data.lastSceneNamePlayed));
		Assert.True(player.hasAccessToLevel(1));

		// After a reload of the save, the best score, the stars, the gold total, the position and
		// the sensor value of 60 are all still there.
		Play.ToMainMenu(save);
		level = Data.getPlayerDataForLevel(0);
		Assert.Equal((300, 2, 30, 1, 0), (level.levelRoundScores[0], level.levelRoundStars[0], Data.getPlayerDataManager().playerData.currentGold, Data.lastLevelPlayed, Data.lastRoundPlayed));
		Assert.Equal(60f, level.sensorValueList[0].playerSensor[0].value);
	}

	[Fact]
	public void NextRoundGoesToTheNextRoundElseToTheLevelsOrAfterTheLastLevelToTheCredits()
	{
		Play.ToMainMenu();
		SplashScreen splash = UnityEngine.Object.FindObjectOfType<SplashScreen>();
		Data.currentLevelId = 0;
		Data.roundIdToKeep = 4;
		// From round 4, SetNextRound writes 5 to roundIdToKeep, lastRoundPlayed and the design's
		// roundId, skips the intro, and sends the splash screen to MainMenu.
		Data.SetNextRound();
		Assert.Equal((5, 5, 5, true, "MainMenu"), (Data.roundIdToKeep, Data.lastRoundPlayed, Data.getConfigManager().gdValues.roundId, Data.IsIntroToSkip(), splash.levelToLoad));
		Data.roundIdToKeep = Boot.RoundsPerLevel - 1;
		// After the last round of a level that is not the last, the levels picker is next, with no
		// commercial before the credits.
		Data.SetNextRound();
		Assert.Equal(("LevelsPicker", false), (splash.levelToLoad, Data.displayCommercialWithCredits));
		Data.currentLevelId = Boot.LevelScenes.Length - 1;
		// After the last round of the last level, the credits come next, with the commercial.
		Data.SetNextRound();
		Assert.Equal(("Credits", true), (splash.levelToLoad, Data.displayCommercialWithCredits));
	}

	[Fact]
	public void ThePlayerDiesOnceAndLaterHitsChangeNothing()
	{
		Host host = Play.ToRound();
		int deaths = 0;
		// Counts every raise of characterKilled, so a second death would show as 2.
		Player.characterKilled += () => deaths++;
		StatusInfo status = Player.getCurrentStatusInfo();
		status.health = 1;
		// With health 1, the first hit kills; the three later hits, one second apart, must not
		// kill again or open a second game over screen.
		Player.setHurt(null, false, true);
		for (int i = 0; i < 3; i++)
		{
			Run(host, "wait 1");
			Player.setHurt(null, false, true);
		}
		Run(host, "wait 2");
		Assert.Equal((true, 0f, 1), (status.isDead, status.health, deaths));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameOverGUIManager)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HitsInsideTheHurtWindowHurtNothingAndTheFirstHitAfterItHurts()
	{
		Host host = Play.ToRound();
		StatusInfo status = Player.getCurrentStatusInfo();
		status.health = 10;
		Player.setHurt(null, false, true);
		Player.setHurt(null, false, true);
		// The first hit takes 8, so 10 becomes 2; the second, at once, is inside the hurt window
		// and does nothing.
		Assert.Equal(2f, status.health);
		Run(host, "wait 0.2");
		Player.setHurt(null, false, true);
		Assert.Equal(2f, status.health);
		Run(host, "wait 0.2");
		Player.setHurt(null, false, true);
		// Still nothing at 0.2 seconds, but at 0.4 the hit lands: 2 − 8 stops at 0 and the player
		// is dead. The window ends between these two times.
		Assert.Equal((true, 0f), (status.isDead, status.health));
	}
}
