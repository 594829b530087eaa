// The host's part: the three scenes of the game, registered with the engine stand-in as Unity's build
// settings would list them, and the start of the program (the splash scene, as on a device).
using UnityEngine;

public static class Scenes
{
	/// <summary>Registers the scene builders and the Resources assets (sounds, player models).</summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", SplashScene.Build);
		Engine.RegisterScene("Menu", MenuScene.Build);
		Engine.RegisterScene("Match", MatchScene.Build);
		Assets.Register();
	}

	/// <summary>Registers everything and loads the splash scene, which goes on to the menu.</summary>
	public static void Start()
	{
		Register();
		Engine.LoadScene("Splash");
	}
}
