// Registers a builder for every scene name src/ loads; the order gives the build indexes.
using UnityEngine;

public static class Scenes
{
	public const string First = "Logo";

	public static void Register()
	{
		Engine.RegisterScene(First, SplashScenes.Logo);
		Engine.RegisterScene("Splash", SplashScenes.Title);
		Engine.RegisterScene("Garage", GarageScene.Create);
		Engine.RegisterScene("Tutorial", TutorialScene.Build);
		for (int i = 0; i < 5; i++)
		{
			int idx = i;
			Engine.RegisterScene("World" + (i + 1), () => WorldScene.Build(idx));
		}
	}
}
