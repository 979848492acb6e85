using UnityEngine;

/// <summary>
/// The scene builder the engine's Application.LoadLevel calls: "mainmenu" (the menus) and "Game"
/// (a run), both with the same UI.
/// </summary>
public static class Scenes {

	public static void Build(string name) {
		if (name == "mainmenu")
			Menu.Build();
		else if (name == "Game")
			World.Build();
		Make.FillBlanks();
	}
}
