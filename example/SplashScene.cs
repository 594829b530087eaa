// The host's part: the Splash scene (Unity's first scene in the build), made in code. MainLoadScene
// starts loading "Menu" and stretches its loading bar with the load progress.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class SplashScene
{
	public static void Build()
	{
		RectTransform canvas = B.Ui("Canvas", null);
		B.Image("Background", canvas, B.Sprite("splash_background"));
		B.Image("Logo", canvas, B.Sprite("splash_logo"));
		RectTransform bar = (RectTransform)B.Image("LoadingBar", canvas, B.Sprite("loading_bar")).transform;
		bar.sizeDelta = new Vector2(0, 10);

		MainLoadScene loader = B.Add<MainLoadScene>("MainLoadScene", null);
		loader.loading_bar = bar;
	}
}
