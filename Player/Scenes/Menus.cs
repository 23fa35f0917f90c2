// Scene builders for the menus: main menu with its settings panel, level and round picker, cut scene
// viewer and credits.
using UnityEngine;
using static Build;

public static class Menus
{
	public static void Register()
	{
		Engine.RegisterScene("MainMenu", MainMenu);
	}

	static void MainMenu()
	{
		GameObject root = Obj("[GUI]MainMenu");
		GameObject settings = SettingsPanel(root);
		GameObject background = Sprite(root, "Background", "[TEX]-[GUI]-MainMenu").gameObject;
		GameObject motel = Sprite(root, "MotelSign", "[TEX]-[GUI]-MotelSign").gameObject;
		GameObject shopSign = Sprite(root, "ShopSign", "[TEX]-[GUI]-ShopSign").gameObject;
		GameObject badge = Sprite(root, "NewStuff", "[TEX]-[GUI]-NewStuff").gameObject;
		MainMenuManager menu = root.Add<MainMenuManager>(m =>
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
		Button(root, "Play", root, "playAppTag", "[TEX]-[GUI]-Play", null).Add<RefreshableText>(r => { r.label = Label(r.gameObject, "Play-Label", "[PLAY]"); r.textId = "[PLAY]"; });
		Button(root, "Shop", root, "goToShop", "[TEX]-[GUI]-Shop", null).Add<RefreshableText>(r => { r.label = Label(r.gameObject, "Shop-Label", "[SHOP]"); r.textId = "[SHOP]"; });
		Button(root, "Settings", root, "displaySettings", "[TEX]-[GUI]-Settings");
		settings.SetActiveRecursively(false);
	}

	/// <summary>The settings panel that the main menu shows and the pause menu finds by name.</summary>
	public static GameObject SettingsPanel(GameObject parent)
	{
		GameObject panel = Obj("[GUI]SettingsManager-Android", parent);
		SettingsManager settings = panel.Add<SettingsManager>(s =>
		{
			s.settingsTitle = Label(panel, "Title", "[SETTINGS]");
			s.settingTextEntry = Label(panel, "HelpText");
			s.hoverButtonTextColor = Color.yellow;
			s.modeButton = Button(panel, "Mode", panel, "SelectSettingsOption", 0, null, "[TEX]-[GUI]-TouchMode", "[MODE]");
			s.qualityButton = Button(panel, "Quality", panel, "SelectSettingsOption", 1, null, "[TEX]-[GUI]-GraphismHD", "[QUALITY]");
			s.soundButton = Button(panel, "Sound", panel, "SelectSettingsOption", 2, null, "[TEX]-[GUI]-SoundOn", "[SOUND]");
			s.aboutButton = Button(panel, "About", panel, "SelectSettingsOption", 3, null, "[TEX]-[GUI]-About", "[ABOUT]");
			s.languageButtons = new[]
			{
				Button(panel, "Flag-English", panel, "onChangeLanguage", 0, "English", "[TEX]-[GUI]-Flag-English"),
				Button(panel, "Flag-French", panel, "onChangeLanguage", 1, "French", "[TEX]-[GUI]-Flag-French"),
			};
			s.currentJoystick = Object.FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		});
		Button(panel, "Credits", panel, "goToCredits", "[TEX]-[GUI]-Credits").Add<RefreshableText>(r => { r.label = Label(r.gameObject, "Credits-Label", "[CREDITS]"); r.textId = "[CREDITS]"; });
		Button(panel, "Close", panel, "closeSettings", "[TEX]-[GUI]-Close");
		Button(panel, "Quit", panel, "quitGame", "[TEX]-[GUI]-Quit");
		return panel;
	}
}
