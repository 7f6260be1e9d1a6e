// Host: builder of the "Tutorial" scene: World1's race with Tutorial, its texts, arrow and OK button; the tutorial
// course's triggers (Track piece "T") lie so that forward, back and forward again meets them in order.
using UnityEngine;
using B = Build;

public static class TutorialScene
{
	public static void Build()
	{
		GuiList gl = WorldScene.Make(0, true);
		Transform gui = gl.transform;
		GameObject go = B.Obj("Tutorial", null, Vector3.zero);
		Tutorial t = B.Add<Tutorial>(go);
		B.Sound(go, "tutorial", 0.5f);
		t.throttleBt = gl.buttonController.moveForwardButton.gameObject;
		t.brakeBt = gl.buttonController.moveReverseButton.gameObject;
		t.disabledUI = new GameObject[] { gui.GetComponentInChildren<TiltButtonController>().gameObject, gl.pauseBt.transform.parent.gameObject,
			gl.distanceBarPlayer.gameObject, gl.distanceBarEnemy.gameObject };
		t.airtimeText = gl.HUDBonus;
		t.tutsText = B.Text("TutsText", gui, new Vector3(0, 170, -5), "");
		t.inAirText = B.Text("InAirText", gui, new Vector3(0, 60, -5), "In the air!").gameObject;
		UIButton ok = B.Button("OK", gui, new Vector3(0, -120, -80), t, "Okay");
		ok.Text = "OK";
		t.buttonOK = ok.gameObject;
		// the arrow's root is flipped to point backward, so it is a root of its own
		Transform arrowRoot = B.Obj("TutorialArrow", null, new Vector3(WorldScene.GX + 300, -200, -5)).transform;
		GameObject arrow = B.Obj("Arrow", arrowRoot, Vector3.zero);
		B.Add<MeshRenderer>(arrow);
		t.arrow = arrow;
	}
}
