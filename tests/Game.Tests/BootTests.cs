/*
 * Boots the game through the Play helpers and drives it with Host text commands, reading the
 * results from the screen dump and from DataManager. The tests cover reaching the main menu in
 * English and the timing of a chain of intro clips. They also check that settings, purchases and
 * round scores survive a second boot from the same save folder, and how unknown commands are
 * answered.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void IntroLeadsToTheMainMenuInEnglish()
	{
		Host host = Play.ToMainMenu();
		string screen = host.Execute("show");
		Assert.Contains("label Play-Label: Play", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EachIntroClipPlaysItsWholeLengthInTurnAfterATapSkipsOne()
	{
		Host host = Play.Boot();
		// The scene's own IntroVideos object is destroyed so that the visualizer built below, with
		// four clips of two seconds each, drives the intro alone.
		UnityEngine.Object.Destroy(GameObject.Find("IntroVideos"));
		string[] clips = { "one", "two", "three", "four" };
		new GameObject("Videos").Add<VideoVisualizer>(v =>
		{
			v.standAloneComponent = true;
			v.sceneToLoad = "MainMenu";
			v.videosToPlay = clips.Select(name => new MovieTexture { name = name, duration = 2f }).ToArray();
			v.audioClipsToPlay = clips.Select(name => new AudioClip(name, 2f)).ToArray();
		});
		host.Execute("wait 0.5");
		host.Execute("tap");
		Assert.Contains("gui texture: two", host.Execute("show"));
		// Clip two started with the tap, so 2.5 seconds later its two seconds are over and three
		// shows; each further two seconds moves one clip on, and after four the visualizer loads
		// MainMenu.
		host.Execute("wait 2.5");
		Assert.Contains("gui texture: three", host.Execute("show"));
		host.Execute("wait 2");
		Assert.Contains("gui texture: four", host.Execute("show"));
		host.Execute("wait 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}

public class BootSaveTests
{
	[Fact]
	public void SecondBootReadsWhatTheFirstSaved()
	{
		string save = Play.FreshSave();
		Host host = Play.ToMainMenu(save);
		host.Execute("click Settings");
		host.Execute("click Flag-English");
		host.Execute("click Quality");
		host.Execute("click Mode");
		host.Execute("click Sound");
		DataManager data = DataManager.GetInstance();
		data.getPlayerDataManager().playerData.addMoney(500);
		data.buyWeapon(data.getConfigManager().getWeaponInfo(WeaponType.SHOTGUN));
		data.equipNewWeapon(WeaponType.SHOTGUN, WeaponType.NONE);
		data.equipNewArmor(ArmorType.WOOD);
		data.getPlayerDataManager().saveLevelData(0, 0, 120, null, 0, 8);

		Play.Boot(save);
		data = DataManager.GetInstance();
		// Each click before the reboot changed one setting: the flag from English to French,
		// quality to NONE, the pad on and the sound off.
		Assert.Equal("French", data.getSavedLanguage());
		Assert.Equal(QualityAppSettings.NONE, data.getCurrentQualitySettings());
		Assert.True(data.isPadEnabled());
		Assert.False(data.isSoundOn());
		Assert.True(data.getWeaponStatus(WeaponType.SHOTGUN).bought);
		Assert.Equal(WeaponType.SHOTGUN, data.getCurrentLightWeaponType());
		Assert.Equal(ArmorType.WOOD, data.getCurrentBarrierType());
		Assert.Equal(120, data.getPlayerDataForLevel(0).levelRoundScores[0]);
		// 500 gold added, 150 spent on the shotgun and 8 from the last argument of saveLevelData.
		Assert.Equal(500 - 150 + 8, data.getPlayerDataManager().playerData.currentGold);
		Assert.Equal(1, data.lastRoundPlayed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnknownCommandsAndNamesChangeNothing()
	{
		Host host = Play.ToMainMenu();
		string before = host.Execute("show");
		Assert.Equal("nothing named 'Nowhere' on screen", host.Execute("click Nowhere"));
		Assert.StartsWith("unknown command 'dance'", host.Execute("dance"));
		Assert.Equal("unknown key 'Banana'", host.Execute("key Banana"));
		Assert.Equal(before, host.Execute("show"));
	}
}
