// Builders of the first scene (logo splash and the test-build time-out) and the "Splash" scene (title splash).
using UnityEngine;

public static class SplashScenes
{
	public static void Logo()
	{
		Splash(true, "Logo");
		// kept across loads, apart from every scene, with its own camera so the overlay shows in each
		GameObject root = Build.Obj("TimeOutRoot", null, new Vector3(0, 20000, 0));
		Build.Cam("TimeOutCamera", root.transform, new Vector3(0, 0, -10), 5);
		TimeOut t = Build.Add<TimeOut>(Build.Obj("TimeOut", root.transform, Vector3.zero));
		t.timeOut = Build.Text("TimeOutText", root.transform, Vector3.zero, "This test build has timed out").gameObject;
		t.timeOut.SetActive(false);
	}

	public static void Title()
	{
		Splash(false, "Title");
		Build.Text("TapToStart", null, new Vector3(0, -3, 0), "Tap to start");
	}

	// a full-screen picture to tap, the black screen that fades, and SplashScreen with its sounds
	static void Splash(bool logo, string picture)
	{
		Camera cam = Build.Cam("Main Camera", null, new Vector3(0, 0, -10), 5);
		cam.gameObject.tag = "MainCamera";
		Build.Box(picture, null, Vector3.zero, new Vector3(18, 10, 1));
		GameObject black = Build.Obj("BlackScreen", cam.transform, new Vector3(0, 0, 1));
		Build.Add<MeshRenderer>(black);
		GameObject go = Build.Obj("SplashScreen", null, Vector3.zero);
		Build.Sound(go, logo ? "logo_jingle" : "title_music", 3f);
		SplashScreen s = Build.Add<SplashScreen>(go);
		s.isSylanor = logo;
		s.blackScreen = black;
		s.inTime = 1f;
		s.onTime = logo ? 1.5f : 3f;
		s.outTime = 1f;
		if (logo)
		{
			s.sylanorFx = Build.Sound(Build.Obj("LogoFx", go.transform, Vector3.zero), "logo_fx", 1.5f);
		}
	}
}
