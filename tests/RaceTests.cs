// One test a race job (JOBS.md 12-23 and 25), played through the host's scenes and commands.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public abstract class RaceTest : GameTest
{
	protected GameManager gm { get { return GameManager.instance; } }
	protected GuiList gl { get { return GameManager.instance.GUIList; } }
	/// <summary>
	/// Looked up on the current player at each access, so after a reload it reaches the new
	/// player's controller and not the old one.
	/// </summary>
	protected Motorcycle_Controller mc { get { return gm.player.GetComponent<Motorcycle_Controller>(); } }
	/// <summary>
	/// The body's forward position. The tests read a growing Z as progress: Job13 expects it past
	/// 20 after two seconds of throttle and below its old value after reversing.
	/// </summary>
	protected float Z { get { return mc.body.position.z; } }

	/// <summary>
	/// Time.time when the last race began; -1 means no race has run yet in this test, which Race
	/// uses to decide whether to boot. Time into the race is Time.time - start, as Job21 uses it.
	/// </summary>
	protected float start = -1;

	// A race as the garage starts it: the mode and the saved prefs ("Key=1") are set before the world loads.
	// The first race boots the host; a later one loads the world again, as a new race from the garage would.
	protected void Race(RaceMode mode, string scene = "World1", params string[] prefs)
	{
		Database.racemode = mode;
		// A first plain Single race with no prefs needs only the boot. Any other call loads the
		// world again after writing the prefs, because the prefs must be in place before the scene
		// reads them.
		bool first = start < 0;
		if (first)
			Boot(scene);
		if (!first || mode != RaceMode.Single || prefs.Length > 0)
		{
			foreach (string p in prefs)
				PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
			Engine.LoadLevel(scene);
			// One frame lets the freshly loaded scene start before the caller asserts on it.
			Engine.Frame();
		}
		// Taken after the boot and the load, so time spent loading is not counted as race time.
		start = Time.time;
	}

	protected static T Get<T>(object o, string field)
	{
		// Reads an instance field by name, public or not, through reflection. A wrong name gives a
		// null FieldInfo and so a NullReferenceException, and a wrong T fails the cast.
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	// Presses (or lets go of) a HUD button and runs one frame, so that a test can look while the button is held.
	protected void Touch(string name, bool down)
	{
		// Projects the centre of the button collider's bounds through the GUI camera to get a
		// screen point and drops its depth. The mouse stays in the given state after the frame, so
		// a press made here stays held across later frames until a second call releases it.
		Vector3 p = gl.GUICamera.WorldToScreenPoint(GameObject.Find(name).collider.bounds.center);
		Input.SetMouse(new Vector3(p.x, p.y, 0), down);
		Engine.Frame();
	}

	// Holds the throttle until the vehicle passes z (or a minute is up).
	protected void DriveTo(float z)
	{
		// Each pass holds the throttle for one second, so the 60 passes make the minute. Because
		// the loop also stops on death, callers cannot assume z was reached and must check the
		// state afterwards.
		for (int i = 0; i < 60 && Z < z && !gm.isDead; i++)
			Do("hold MoveForwardButton 1");
	}

	protected static float Turn(float from, float to)
	{
		// Signed shortest turn from one angle to another, in the range -180 to just under 180. C#
		// % keeps the sign of the dividend, so the +540 makes the sum positive first. Example:
		// Turn(350, 10) gives -340 % 360 = -340, plus 540 is 200, % 360 is 200, minus 180 is 20.
		// Turn(0, 350) gives 890 % 360 = 170, minus 180 is -10.
		return ((to - from) % 360 + 540) % 360 - 180;
	}

	protected string Text(string name)
	{
		// GameObject.Find returns only active objects, so a hidden name gives null here and a
		// NullReferenceException.
		return GameObject.Find(name).GetComponent<SpriteText>().Text;
	}

	protected int Pref(string key)
	{
		// -99 stands for "never saved", so an unset key is not confused with a stored 0.
		return PlayerPrefs.GetInt(key, -99);
	}

	protected List<ObjectReference> Pieces()
	{
		// All track pieces in the scene, sorted by z so index 0 is the rearmost one, which is the
		// start piece right after loading.
		return Object.FindObjectsOfType(typeof(ObjectReference)).Cast<ObjectReference>().OrderBy(o => o.transform.position.z).ToList();
	}
}

public class RaceTests : RaceTest
{
	[Fact]
	public void Job12_RaceStart()
	{
		if (Isolated()) return;
		Race(RaceMode.Single, "World1", "Gas0=15");
		Assert.Equal("World1_S", Pieces()[0].name);
		Assert.Equal(Vector3.zero, Pieces()[0].transform.position);
		// Precision 1 compares after rounding to one decimal, so the spawn must sit at z 5.0
		// within that rounding.
		Assert.Equal(5f, Z, 1);
		Assert.Equal(300f, mc.fuelTank);
		Assert.Equal(300f, gm.maxGas);
		Assert.True(gl.countDownFX.isPlaying);
		Assert.False(gl.buttonController.moveForwardButton.controlIsEnabled);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, gl.pauseBt.controlState);
		Assert.False(gm.audio.isPlaying);
		// The two-second countdown gates input: before it the throttle and pause are disabled and
		// the music is silent, after it all three are live.
		Do("wait 2");
		Assert.True(gl.countDownStartFX.isPlaying);
		Assert.True(gl.introGo.activeSelf);
		Assert.True(gl.buttonController.moveForwardButton.controlIsEnabled);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, gl.pauseBt.controlState);
		Assert.True(gm.audio.isPlaying);
	}

	[Fact]
	public void Job13_Drive()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		Touch("MoveForwardButton", true);
		// The press made by Touch is still down, so the throttle stays held through these two
		// seconds.
		Engine.Run(2);
		Assert.Equal(1f, GameInput.instance.ForwardBackward);
		Assert.Equal("car_run", mc.driver.playing);
		Assert.True(Z > 20);
		Assert.Equal(mc.maxPitch, mc.body.audio.pitch, 2);
		Assert.Equal(16f, mc.exhaust.GetChild(0).particleSystem.emissionRate);
		Touch("MoveForwardButton", false);
		Touch("MoveReverseButton", true);
		ParticleSystem dust = mc.rearFork.Find("dust(Clone)").particleSystem;
		Assert.True(dust.isPlaying);
		Assert.True(gm.brakeAudio.isPlaying);
		// Recorded only after the brake is down, so the reversing check measures movement made
		// under the brake alone.
		float z = Z;
		Engine.Run(4);
		Assert.True(Z < z - 5);
		Assert.Equal("car_reverse", mc.driver.playing);
		Touch("MoveReverseButton", false);
		Assert.Equal(0f, GameInput.instance.ForwardBackward);
		Assert.False(dust.isPlaying);
		Assert.Equal("car_idle", mc.driver.playing);
		Assert.Equal(6f, mc.exhaust.GetChild(0).particleSystem.emissionRate);
		// the keys drive when the buttons are not the input
		GameInput.instance.useGUIasInput = false;
		z = Z;
		Do("key UpArrow 2");
		Assert.True(Z > z + 10);
		// tilt back and forward turn the body in the air
		mc.body.transform.position += new Vector3(0, 60, 0);
		float a = mc.body.rotation.eulerAngles.z;
		Do("key LeftArrow 1");
		float back = Turn(a, mc.body.rotation.eulerAngles.z);
		Assert.True(Mathf.Abs(back) > 10);
		// Clearing the spin left from the back tilt keeps it out of the forward measurement.
		mc.body.angularVelocity = Vector3.zero;
		a = mc.body.rotation.eulerAngles.z;
		Do("key RightArrow 1");
		// The product is negative only when the two turns go opposite ways. With the back turn
		// over 10 in size, it falls below -100 only if the forward turn is large as well. Example:
		// back = -15 and forward = +7 gives -105.
		Assert.True(Turn(a, mc.body.rotation.eulerAngles.z) * back < -100);
	}

	[Fact]
	public void Job14_EndlessTrack()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		// Fetched once. The list is a reference, so later frames see pieces added to that same
		// object.
		List<GameObject> active = Get<List<GameObject>>(gm, "activeModul");
		Touch("MoveForwardButton", true);
		for (int i = 0; i < 250; i++)
		{
			Engine.Frame();
			// On every frame the player stays less than 20.6 units past the origin of the newest
			// active piece, so track is always added ahead of the vehicle.
			Assert.True(Z - active[active.Count - 1].transform.position.z < 20.6f);
		}
		Touch("MoveForwardButton", false);
		List<ObjectReference> p = Pieces();
		Assert.DoesNotContain(p, o => o.name == "World1_S");
		Assert.True(p.Count >= 3);
		for (int i = 1; i < p.Count; i++)
			Assert.Equal(p[i - 1].modulEnd.position, p[i].transform.position);
		Assert.Equal(p[0].transform.position, GameObject.Find("TrackBlocking").transform.position);
		// Takes the first visible can past the player in piece order. First() throws if no piece
		// has a can ahead.
		Transform can = p.Where(o => o.gas != null && o.gas.gameObject.activeSelf && o.gas.position.z > Z).First().gas;
		// The HUD shows the straight-line distance truncated to whole units, followed by " m".
		Assert.Equal((int)Vector3.Distance(can.position, mc.body.position) + " m", gl.nextFuelText.Text);
	}

	[Fact]
	public void Job15_DistanceAndLevels()
	{
		if (Isolated()) return;
		Race(RaceMode.Single, "World1", "Distance0=300");
		Assert.Equal("300m", gl.bestDistanceText.Text);
		Assert.Equal("/ 500m", gl.maxDistanceText.Text);
		Do("wait 2");
		Assert.Equal(0f, gl.levelCompleted.levelComplete.GetComponent<Animator>().speed);
		// Passing 505 crosses the 500 goal shown at the start, which raises the goal to 1000.
		DriveTo(505);
		Assert.Equal("Level 1 Completed!", gl.levelCompleted.levelComplete.GetComponent<SpriteText>().Text);
		Assert.Equal(1f, gl.levelCompleted.levelComplete.GetComponent<Animator>().speed);
		Assert.Equal(0, gl.levelCompleted.levelComplete.GetComponent<Animator>().state);
		Assert.Equal("Next Level : 1000m", gl.levelCompleted.nextLevel.GetComponent<SpriteText>().Text);
		Assert.Equal("/ 1000m", gl.maxDistanceText.Text);
		Assert.Equal(gl.distanceText.Text, gl.bestDistanceText.Text);
		// After three seconds of reversing, two more must move the car back at least 5 without
		// lowering the shown distance, which keeps the furthest point reached.
		Do("hold MoveReverseButton 3");
		string d = gl.distanceText.Text;
		float z = Z;
		Do("hold MoveReverseButton 2");
		Assert.True(Z < z - 5);
		Assert.Equal(d, gl.distanceText.Text);
		// A minute idle runs the fuel out, and the truncated distance is saved as the new best.
		Do("wait 60");
		Assert.Equal(GameManager.LoseState.Fuel, gm.loseState);
		Assert.Equal((int)gm.distancePlayer, Pref("Distance0"));
	}

	[Fact]
	public void Job16_Fuel()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		float g = gm.gas;
		Do("wait 5");
		// Five seconds burn 20 units, so 4 per second, checked to one decimal.
		Assert.Equal(g - 20, gm.gas, 1);
		Assert.False(gl.fuelLow.gameObject.activeSelf);
		Do("wait 28");
		Assert.True(gl.fuelLow.gameObject.activeSelf);
		Assert.True(gl.fuelLow.audio.isPlaying);
		// Driving to 150 passes a fuel can that refills the tank to within 10 of full and clears
		// the low-fuel warning.
		DriveTo(150);
		Assert.False(gl.fuelLow.gameObject.activeSelf);
		Assert.True(gm.gas > gm.maxGas - 10);
		Do("wait 50");
		Assert.True(gm.isDead);
		Assert.Equal(GameManager.LoseState.Fuel, gm.loseState);
		// Index 1 of endVisual goes with running out of fuel; Job18 expects index 0 after a crash.
		Assert.True(gl.endVisual[1].activeSelf);
		Assert.Equal("FuelOut", gl.endStatus.playing);
		Assert.False(GameInput.instance.isInputActive);
	}

	[Fact]
	public void Job17_CoinsInTheRace()
	{
		if (Isolated()) return;
		Race(RaceMode.Single, "World4");
		Do("wait 2", "hold MoveForwardButton 2");
		Assert.Equal(9, gm.cash);
		Assert.Equal("9", gl.coinText.Text);
		Assert.True(gl.coin1[0].isPlaying && gl.coin5[0].isPlaying);
		Assert.Equal(9f / 8f, GameObject.Find("CoinAudioSource1").audio.pitch);
		Assert.DoesNotContain(Pieces()[0].coins, c => c.activeSelf && c.transform.position.z < 30);
		// World4's big drop: a long airtime and a backflip on the way down
		DriveTo(340);
		// Cash before the big drop; the airtime and backflip bonuses must add at least 50 on top
		// of it.
		int cash = gm.cash;
		Do("hold MoveForwardButton 8");
		Assert.Contains("AMAZING AIRTIME", gl.HUDBonus.GetComponent<SpriteText>().Text);
		Assert.Contains("BACKFLIP", Output);
		Assert.Equal(1, gl.backflipParticle.emitted);
		Assert.True(gm.cash >= cash + 50);
	}

	[Fact]
	public void Job18_CrashAndDrown()
	{
		if (Isolated()) return;
		Race(RaceMode.Single, "World1", "Cash=1000");
		Do("wait 2", "hold MoveForwardButton 2");
		int coins = gm.cash;
		// The body is tipped over and the race must end as a crash within half a second.
		mc.body.transform.rotation = Quaternion.Euler(0, 270, 180);
		Do("wait 0.5");
		// Right after the crash every finish object has zero width; 6.5 seconds later the first
		// four have full width.
		Assert.All(gl.finishObjects, f => Assert.Equal(0f, f.localScale.x));
		Assert.Equal(GameManager.LoseState.Crash, gm.loseState);
		Assert.True(gm.isDead);
		Assert.Null(mc.driver.transform.parent);
		Assert.False(mc.driver.GetComponentInChildren<Collider>().isTrigger);
		Assert.Equal("Driver_Bip001", CamMarker.instance.GetCameraFollow().target.name);
		Assert.True(gl.explosion[0].isPlaying);
		Do("wait 6.5");
		Assert.True(gl.finishBG.gameObject.activeSelf);
		Assert.True(gl.endVisual[0].activeSelf);
		Assert.All(gl.finishObjects[..4], f => Assert.Equal(1f, f.localScale.x));
		Assert.Equal("Crashed", gl.endStatus.playing);
		Assert.Equal("Distance : " + gl.distanceText.Text, gl.distanceFin.Text);
		Assert.Equal("+" + coins + " Coins", gl.coinFin.Text);
		// The saved cash is the 1000 from the prefs plus the coins collected before the crash.
		Assert.Equal(1000 + coins, Pref("Cash"));
		Assert.Equal((int)gm.distancePlayer, Pref("Distance0"));
		// drown: back off the start into the water, then Finish goes to the garage's mode phase
		Race(RaceMode.Single);
		Do("wait 2", "hold MoveReverseButton 4", "wait 5");
		Assert.Equal(GameManager.LoseState.Drown, gm.loseState);
		Assert.Equal("Drowned", gl.endStatus.playing);
		Do("tap Finish", "wait 1");
		Assert.Contains("ModeSingle", Look());
		Assert.Equal(1, Pref("isReturned"));
	}

	[Fact]
	public void Job19_Pause()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2", "tap PauseButton");
		// Pausing stops time, so gas must not drop during the second spent on the pause screen.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(gl.pauseParent.activeSelf);
		float g = gm.gas;
		Do("wait 1", "tap ShareFacebook", "tap ShareTwitter", "tap Quit");
		Assert.Equal(g, gm.gas);
		Assert.Contains("Facebook post: 5", Output);
		Assert.Contains("Twitter post: 5", Output);
		Assert.True(gl.dialogBox.activeSelf);
		// DialogNo cancels the quit, and Resume restarts time so gas falls again.
		Do("tap DialogNo", "tap Resume", "wait 1");
		Assert.False(gl.dialogBox.activeSelf);
		Assert.False(gl.pauseParent.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gm.gas < g - 3);
		// the respawn variant lifts the vehicle
		PauseButtonController pause = gl.pauseBt.transform.parent.GetComponent<PauseButtonController>();
		pause.asRespawn = true;
		Do("tap PauseButton");
		Assert.True(mc.body.position.y > 15);
		pause.asRespawn = false;
		Do("wait 3", "tap PauseButton", "tap Retry", "wait 0.1");
		// Splitting on the scene header gives 3 parts when the header appears twice: once from the
		// boot and once from Retry.
		Assert.Equal(3, Output.Split("[scene World1]").Length);
		Assert.Equal(1f, Time.timeScale);
		// Retry puts the vehicle back at the spawn point, z 5.
		Assert.Equal(5f, Z, 0);
		// Unlike DialogNo, DialogOK confirms the quit and goes to the garage.
		Do("wait 2", "tap PauseButton", "tap Quit", "tap DialogOK", "wait 1");
		Assert.Equal(1, Pref("isReturned"));
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void Job20_SoundAndVibrate()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2", "tap PauseButton", "tap ToggleSound", "tap ToggleVibrate");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("SoundVolume", -1));
		Assert.Equal(0, Pref("IsVibrate"));
		Assert.False(Database.isVibrate);
		Do("tap ToggleSound", "tap ToggleVibrate");
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVolume", -1));
		Assert.Equal(1, Pref("IsVibrate"));
		// Sound is switched off again before Retry; after the reload both the toggle and the
		// listener volume stay off.
		Do("tap ToggleSound", "tap Retry", "wait 0.1");
		Assert.Equal("SoundOff", gl.toggleSound.StateName);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void Job21_GhostMode()
	{
		if (Isolated()) return;
		// no saved run: a solo race
		Race(RaceMode.Ghost);
		Assert.Equal(Vector3.zero, Ghost.instance.transform.localScale);
		Assert.False(gl.distanceBarPlayer.gameObject.activeSelf);
		Do("wait 7", "hold MoveForwardButton 2");
		// The player's position and race time at this moment; the replayed run must show the ghost
		// at the same z at the same time.
		float z9 = Z, t9 = Time.time - start;
		Do("wait 45");
		Assert.Equal(GameManager.LoseState.Fuel, gm.loseState);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ghost0.txt")));
		// next time the player races that run
		Race(RaceMode.Ghost);
		Assert.Contains("VERSUS SELF", Output);
		Assert.Equal(Vector3.one, Ghost.instance.transform.localScale);
		Assert.True(gl.distanceBarEnemy.gameObject.activeSelf);
		// the ghost drives off: it teases the player
		while (!gl.mockEnemyFX.isPlaying && Time.time - start < 9)
			Engine.Frame();
		// The taunt starts while the ghost is 3 to 4 units ahead of the player; the loop gives up
		// after 9 seconds of race time.
		Assert.InRange(Ghost.instance.transform.position.z - Z, 3, 4);
		// Runs on to the recorded race time, so the ghost should stand at the recorded z, compared
		// in whole units.
		Engine.Run(t9 - (Time.time - start));
		Assert.Equal(z9, Ghost.instance.transform.position.z, 0);
		Assert.True(gl.distanceBarEnemy.Value > 0.6f);
		Assert.Equal(-10f, Turn(0, gl.distanceBarEnemy.GetKnob().transform.localEulerAngles.z), 0);
	}

	[Fact]
	public void Job22_BattleMode()
	{
		if (Isolated()) return;
		Race(RaceMode.Battle, "World1", "Gas0=15");
		Assert.Contains("Ghost Loaded : world1_rival0.ghost", Output);
		Assert.Equal("ghost" + WorldScene.RivalCars[0] + "(Clone)", Ghost.instance.name);
		Do("wait 5");
		Assert.True(Ghost.instance.transform.position.z > 6);
		// Passing 5 units beyond the ghost's distance puts it behind the player and marks it dead.
		DriveTo(Ghost.instance.GhostDistance() + 5);
		Assert.True(Ghost.instance.IsGhostDead());
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, gl.distanceBarEnemy.GetKnob().controlState);
		Do("wait 80");
		Assert.Equal(GameManager.LoseState.Fuel, gm.loseState);
		Assert.Equal(1, Pref("GhostEnemy0"));
		// Winning against rival 0 saved GhostEnemy0 as 1, so the next battle loads rival 1.
		Race(RaceMode.Battle);
		Assert.Contains("Ghost Loaded : world1_rival1.ghost", Output);
		Assert.Equal("ghost" + WorldScene.RivalCars[1] + "(Clone)", Ghost.instance.name);
	}

	[Fact]
	public void Job23_WatchAdAfterARace()
	{
		if (Isolated()) return;
		Race(RaceMode.Single, "World1", "Cash=100");
		// Reversing off the start into the water ends the race with no coins, so the saved cash
		// stays at 100.
		Do("wait 2", "hold MoveReverseButton 4", "wait 5");
		Assert.Equal(100, Pref("Cash"));
		Do("tap WatchAds");
		// Watching the ad adds 500 to the saved cash.
		Assert.Equal(600, Pref("Cash"));
		Assert.True(gl.dialogBox.activeSelf);
		Assert.Contains("500 coins", Look());
		Do("tap DialogOK");
		Assert.False(gl.dialogBox.activeSelf);
		Do("tap Finish", "wait 1");
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void Job25_Tutorial()
	{
		if (Isolated()) return;
		// The tutorial is booted directly rather than through Race, so start stays at -1.
		Boot("Tutorial");
		Do("wait 1.5");
		Assert.Equal("Hold Throttle Button to move forward", Text("TutsText"));
		// Time is frozen while a prompt is shown, and tapping the named button lets the tutorial
		// go on.
		Assert.Equal(0f, Time.timeScale);
		Do("tap MoveForwardButton", "hold MoveForwardButton 3");
		Assert.Equal("Hold Brake Button to go backward", Text("TutsText"));
		Do("tap MoveReverseButton", "hold MoveReverseButton 6", "hold MoveForwardButton 6");
		Assert.Contains("JUMP", Output);
		Assert.Equal("Hold Brake Button to tilt forward", Text("TutsText"));
		Assert.Equal(0f, gm.gas - gm.maxGas);
		Do("tap MoveForwardButton", "wait 1", "tap MoveReverseButton", "wait 2.5");
		Assert.Equal("Good job! You are ready to rock!", Text("TutsText"));
		Do("tap OK", "wait 3");
		Assert.Equal("Garage", Application.loadedLevelName);
		// Leaving through the tutorial clears isReturned, while Finish and Quit in a race set it
		// to 1.
		Assert.Equal(0, Pref("isReturned"));
	}
}
