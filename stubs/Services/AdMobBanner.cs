// Stands in for the AdMob banner plugin that Database drives: it keeps the banner's state and prints each change.
using UnityEngine;

public static class AdMobBanner
{
	static bool loaded;
	static bool shown;

	public static void Load()
	{
		loaded = true;
		Debug.Log("Banner: loaded");
	}

	public static void Show()
	{
		if (!loaded || shown) return;
		shown = true;
		Debug.Log("Banner: shown");
	}

	public static void Hide()
	{
		if (!shown) return;
		shown = false;
		Debug.Log("Banner: hidden");
	}

	public static void Destroy()
	{
		if (!loaded) return;
		loaded = shown = false;
		Debug.Log("Banner: destroyed");
	}
}
