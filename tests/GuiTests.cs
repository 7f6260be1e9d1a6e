// Job 27 and the GUI layout rules: GuiScreenReposition's anchors, hide positions and closest side and corner,
// GuiHideController's slide and instant hide and show.
using UnityEngine;
using Xunit;
using P = GuiScreenReposition.eRelativePoint;
using D = GuiHideController.eHideDirection;

/// <summary>
/// Job27 checks the race scene's HUD. The other tests place a probe in the Garage and compare its
/// positions with values worked out from the camera constants below.
/// </summary>
public class GuiTests : T1Test
{
	// Garage UI camera: at x 5000, half height 384, half width 682.667; the probe's 200 x 100 sprite offsets by half
	const float CX = 5000f, HW = 682.667f, HH = 384f;

	static void Near(float x, float y, Vector3 p)
	{
		// Both coordinates must match to two decimal places; z is not compared.
		Assert.Equal(x, p.x, 2);
		Assert.Equal(y, p.y, 2);
	}

	// an inactive object at z 7 holding a 200 x 100 button; the caller sets it up, then activates it
	GameObject Probe(P point, Vector3 offset)
	{
		Boot("Garage");
		GameObject go = new GameObject("Probe");
		// Deactivating before any component is added keeps GuiScreenReposition from setting itself
		// up until the caller has filled in its fields.
		go.SetActive(false);
		go.transform.position = new Vector3(0, 0, 7);
		// The 200 x 100 size gives the 100 and 50 half-size insets used in the expected positions.
		Build.Control<UIButton>("ProbeButton", go.transform, Vector3.zero).SetSize(200, 100);
		GuiScreenReposition r = go.AddComponent<GuiScreenReposition>();
		r.relativePoint = point;
		r.screenRelativePosition = offset;
		return go;
	}

	GuiHideController Hider(D dir, GuiHideController.eHideType type)
	{
		// Every hider starts from the top right anchor with offset (10, 20), so it is shown at
		// (5592.667, 354).
		GameObject go = Probe(P.TOP_RIGHT, new Vector3(10, 20, 0));
		GuiHideController h = go.AddComponent<GuiHideController>();
		h.hideDirection = dir;
		h.hideType = type;
		// After a hide the controller calls GarageManager's ShowCredits, and after a show its
		// CloseCredits, so CreditsText in the Look tells which callback ran last.
		h.invokeAfterHideScript = h.invokeAfterShowScript = GarageManager.instance;
		h.methodToInvokeAfterHide = "ShowCredits";
		h.methodToInvokeAfterShow = "CloseCredits";
		return h;
	}

	[Fact]
	public void Job27_GuiLayout()
	{
		if (Isolated()) return;
		Boot("World1");
		Transform pause = Obj("PauseGroup").transform;
		Near(10560f, 305f, pause.position);
		// Pause and reverse start disabled; after six seconds all five controls are enabled.
		Assert.Contains(" PauseButton(DISABLED) MoveReverseButton(DISABLED) ", Buttons());
		Do("wait 6");
		Assert.Contains(" PauseButton MoveReverseButton MoveForwardButton TiltBackButton TiltFrontButton ", Buttons());
		GuiHideController hide = pause.GetComponent<GuiHideController>();
		hide.Hide = true;
		Do("wait 1.2");
		// Sliding away moves the group 141 units right and leaves its y alone. Showing again
		// returns it to rest.
		Near(10701f, 305f, pause.position);
		hide.Hide = false;
		Do("wait 1.2");
		Near(10560f, 305f, pause.position);
		PauseButtonController pb = Find<PauseButtonController>();
		// Half scale gives the pause button a width of 60. The group moves to (10600, 332.5),
		// which is 40 right and 27.5 up from rest.
		pb.Resize(0.5f);
		Assert.Equal(60f, pb.pauseButton.width);
		Near(10600f, 332.5f, pause.position);
		MoveButtonController mb = Find<MoveButtonController>();
		mb.SetVisible(false);
		Assert.False(mb.IsVisible());
		Assert.DoesNotContain("MoveForwardButton", Buttons());
		// Turning off the gameplay controller disables the pause button again.
		Find<GamePlayController>().SetEnable(false);
		Assert.Contains(" PauseButton(DISABLED) ", Buttons());
	}

	[Theory]
	[InlineData(P.CENTER, 0, 0)]
	[InlineData(P.TOP_LEFT, -1, 1)]
	[InlineData(P.TOP_MIDDLE, 0, 1)]
	[InlineData(P.TOP_RIGHT, 1, 1)]
	[InlineData(P.MIDDLE_RIGHT, 1, 0)]
	[InlineData(P.BOTTOM_RIGHT, 1, -1)]
	[InlineData(P.BOTTOM_MIDDLE, 0, -1)]
	[InlineData(P.BOTTOM_LEFT, -1, -1)]
	[InlineData(P.MIDDLE_LEFT, -1, 0)]
	public void Reposition_Anchors(P point, int sx, int sy)
	{
		if (Isolated(point, sx, sy)) return;
		GameObject go = Probe(point, new Vector3(10, 20, 5));
		go.SetActive(true);
		// Worked case TOP_RIGHT (1, 1): x = 5000 + 10 + (682.667 - 100) = 5592.667 and y = 20 +
		// (384 - 50) = 354. CENTER (0, 0) is just the offset from the camera center.
		Near(CX + 10 + sx * (HW - 100), 20 + sy * (HH - 50), go.transform.position);
		// The offset's z of 5 adds to the object's starting z of 7.
		Assert.Equal(12f, go.transform.position.z, 3);
	}

	// shown at the top right corner (5592.667, 354); hidden just past the screen's edge, 1 unit beyond the sprite's half size
	[Theory]
	[InlineData(D.LEFT, -1, 0)]
	[InlineData(D.TOP_LEFT, -1, 1)]
	[InlineData(D.TOP, 0, 1)]
	[InlineData(D.TOP_RIGHT, 1, 1)]
	[InlineData(D.RIGHT, 1, 0)]
	[InlineData(D.BOTTOM_RIGHT, 1, -1)]
	[InlineData(D.BOTTOM, 0, -1)]
	[InlineData(D.BOTTOM_LEFT, -1, -1)]
	[InlineData(D.CLOSEST_RECTSIDE, 1, 0)]
	[InlineData(D.CLOSEST_CORNER, 1, 1)]
	public void Reposition_HidePositions(D dir, int sx, int sy)
	{
		if (Isolated(dir, sx, sy)) return;
		// From the top right corner, the closest side is expected to resolve to RIGHT and the
		// closest corner to TOP_RIGHT.
		GuiHideController h = Hider(dir, GuiHideController.eHideType.INSTANT);
		h.gameObject.SetActive(true);
		// The test waits briefly after activation before hiding, since a hide before the object is
		// active only logs that its positions are missing.
		Do("wait 0.02");
		h.HideImmediately(true);
		// For RIGHT: x = 5000 + (682.667 + 101) = 5783.667, with y kept at 354. For TOP: y = 384 +
		// 51 = 435, with x kept at 5592.667. The axis that doesn't move keeps its offset; the axis
		// that moves drops it.
		Near(sx == 0 ? 5592.667f : CX + sx * (HW + 101), sy == 0 ? 354f : sy * (HH + 51), h.transform.position);
	}

	// ties go to the left or right side; a zero offset counts as right for the side and left-bottom for the corner
	[Theory]
	[InlineData(300, 100, D.RIGHT, D.TOP_RIGHT)]
	[InlineData(250, -100, D.RIGHT, D.BOTTOM_RIGHT)]
	[InlineData(-300, -100, D.LEFT, D.BOTTOM_LEFT)]
	[InlineData(100, 300, D.TOP, D.TOP_RIGHT)]
	[InlineData(-100, -300, D.BOTTOM, D.BOTTOM_LEFT)]
	[InlineData(-200, 200, D.LEFT, D.TOP_LEFT)]
	[InlineData(0, 0, D.RIGHT, D.BOTTOM_LEFT)]
	public void Reposition_ClosestSideAndCorner(float dx, float dy, D side, D corner)
	{
		if (Isolated(dx, dy, side, corner)) return;
		GameObject go = Probe(P.CENTER, Vector3.zero);
		go.SetActive(true);
		GuiScreenReposition r = go.GetComponent<GuiScreenReposition>();
		// The point is given relative to the camera center at x 5000, so dx and dy are the offsets
		// the side and corner are judged by.
		Vector3 p = new Vector3(CX + dx, dy, 0);
		// Offsets are compared in world units, not scaled to the 682.667 by 384 half size: (-200,
		// 200) is a tie and goes LEFT, and (100, 300) has the larger y and goes TOP.
		Assert.Equal(side, r.GetClosestRectSide(p));
		Assert.Equal(corner, r.GetClosestCorner(p));
	}

	[Fact]
	public void Reposition_NotRelativeKeepsPlaceAndHidesOutward()
	{
		if (Isolated()) return;
		GameObject go = Probe(P.TOP_RIGHT, new Vector3(10, 20, 0));
		go.transform.position = new Vector3(300, -50, 7);
		GuiScreenReposition r = go.GetComponent<GuiScreenReposition>();
		// Turned off before activation, so the object stays at (300, -50) instead of moving to the
		// anchor.
		r.isRelativeToScreen = false;
		go.SetActive(true);
		Near(300, -50, go.transform.position);
		// The hide point for TOP is expected at (682.667 + 300, -(384 + 50)) = (982.667, -434).
		Near(HW + 300, -(HH + 50), r.GetHidePosition(D.TOP));
	}

	[Fact]
	public void HideController_SlidesThenCallsBack()
	{
		if (Isolated()) return;
		// EASEOUTEXPO slides over time. TOP's hidden y is 435 and the shown y is 354.
		GuiHideController h = Hider(D.TOP, GuiHideController.eHideType.EASEOUTEXPO);
		h.gameObject.SetActive(true);
		Do("wait 0.02");
		h.Hide = true;
		Do("wait 0.5");
		// Midway through, it is still flagged as moving to hide and lies strictly between the two
		// ys.
		Assert.True(h.IsMovingToHide);
		Assert.True(h.transform.position.y > 354f && h.transform.position.y < 435f);
		// Showing during the slide doesn't turn it around: 0.7 s later it is at the hidden place,
		// Hide reads true and the after-hide callback has shown the credits.
		h.Hide = false;
		Do("wait 0.7");
		Near(5592.667f, 435f, h.transform.position);
		Assert.True(h.Hide);
		Assert.Contains("CreditsText", Look());
		// destroying another controller keeps this one reachable by name
		Object.DestroyImmediate(Obj("PanelCoin").GetComponent<GuiHideController>());
		// Showing by name slides it back to y 354 within 1.2 s, and the after-show callback closes
		// the credits.
		GuiHideController.HideGui("Probe", false);
		Do("wait 1.2");
		Near(5592.667f, 354f, h.transform.position);
		Assert.DoesNotContain("CreditsText", Look());
	}

	[Fact]
	public void HideController_InstantAndAtStart()
	{
		if (Isolated()) return;
		GuiHideController h = Hider(D.RIGHT, GuiHideController.eHideType.INSTANT);
		h.Hide = true;
		// Setting Hide before the object has ever been active only logs that the positions are
		// missing.
		Assert.Contains("The hiding and showing positions are not initialized!", Output);
		// With hideAtStart, the first frames after activation place it straight at the hidden spot
		// (5783.667, 354).
		h.hideAtStart = true;
		h.gameObject.SetActive(true);
		Do("wait 0.04");
		Assert.True(h.Hide);
		Near(CX + HW + 101, 354f, h.transform.position);
		h.Hide = false;
		// INSTANT moves back within the same call, with no wait.
		Near(5592.667f, 354f, h.transform.position);
		Do("wait 1.2");
		Assert.DoesNotContain("CreditsText", Look());
		// an instant hide calls back at once
		h.Hide = true;
		Do("wait 0.02");
		// The after-hide callback has run within one short wait.
		Assert.Contains("CreditsText", Look());
		h.Hide = false;
		// The static HideImmediately also works by name, hides at once and leaves Hide reading
		// true.
		GuiHideController.HideImmediately("Probe", true);
		Assert.True(h.Hide);
		Near(CX + HW + 101, 354f, h.transform.position);
	}
}
