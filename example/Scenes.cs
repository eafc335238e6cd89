// The scenes as the engine would load them, one builder each (the builders are in the Scene*.cs files).
using UnityEngine;

public static partial class Scenes {
	public static void Register() {
		PlayerLoop.Register("Menu", MenuScene);
		PlayerLoop.Register("SoloMenu", SoloMenuScene);
		PlayerLoop.Register("ArcadeMenu", ArcadeMenuScene);
		PlayerLoop.Register("Stats", StatsScene);
		PlayerLoop.Register("FirstMenu", FirstMenuScene);
		PlayerLoop.Register("MainMenu", MainMenuScene);
		PlayerLoop.Register("PastMenu", PastMenuScene);
		PlayerLoop.Register("BestTeamsMenu", BestTeamsMenuScene);
		PlayerLoop.Register("Game", GameScene);
	}
}
