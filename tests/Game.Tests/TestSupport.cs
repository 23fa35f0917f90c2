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
}
