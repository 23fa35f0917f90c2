// The scene builders by name: each creates the objects its scripts look up, as the editor would.
using UnityEngine;

public static class Scenes
{
	/// <summary>The scene the program opens: the persistent managers and the intro videos.</summary>
	public const string First = "Intro";

	public static void Register(bool designer)
	{
		Engine.RegisterScene(First, () => Boot.Build(designer));
		Menus.Register();
		ShopScenes.Register();
		Levels.Register();
	}
}
