// Shared by the tests: the engine is one static world, so tests run one at a time, each with a save
// folder of its own.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A new empty save folder, made the engine's PlayerPrefs folder.</summary>
	public static string FreshSave()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = dir;
		return dir;
	}

	/// <summary>Starts the game as the start does, on the given save folder (a fresh one by default).</summary>
	public static Host Boot(string saveDir = null, bool designer = false)
	{
		if (saveDir == null) FreshSave(); else Application.persistentDataPath = saveDir;
		Host host = new Host(designer);
		host.Boot();
		return host;
	}

	/// <summary>Boots and taps through the intro videos to the main menu.</summary>
	public static Host ToMainMenu(string saveDir = null)
	{
		Host host = Boot(saveDir);
		host.Execute("tap");
		host.Execute("tap");
		host.Execute("wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		return host;
	}

	/// <summary>From the main menu into a level's round (once before has set the game up), through its
	/// intro, mission screen and any tutorial, until the start cube is shot.</summary>
	public static Host ToRound(int level = 0, int round = 0, string save = null, Action before = null)
	{
		Host host = ToMainMenu(save);
		UnityEngine.Random.seed = 6;
		before?.Invoke();
		DataManager.GetInstance().currentLevelId = level;
		DataManager.GetInstance().roundIdToKeep = round;
		foreach (string command in new[] { "load " + global::Boot.LevelScenes[level], "tap", "wait 1", "tap", "wait 1.5" })
			host.Execute(command);
		if (UnityEngine.Object.FindObjectOfType<TutoManager>().IsDisplayed())
			host.Execute("tap");
		host.Execute("wait 2");
		host.Execute("aim CubeToStart");
		host.Execute("fire");
		return host;
	}

	/// <summary>Whether the round's results screen is up.</summary>
	public static bool RoundOver() { return UnityEngine.Object.FindObjectOfType<ScoreGUIManager>() != null; }

	/// <summary>The text of the label named name in what `show` printed; null when it is not there.</summary>
	public static string Label(string screen, string name)
	{
		foreach (string line in screen.Split('\n'))
			if (line.StartsWith("label " + name + ": ")) return line.Substring(name.Length + 8);
		return null;
	}
}
