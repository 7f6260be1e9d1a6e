// Host: builder of the race scenes "World1".."World5" (and the base of "Tutorial"): GameManager with its GuiList,
// the cameras, the track pool and rivals, the race HUD, pause menu, dialogs and the results screen.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using B = Build;

/// <summary>
/// Make builds one whole race scene and returns its GuiList, which TutorialScene then extends with
/// its own texts and buttons.
/// </summary>
public static class WorldScene
{
	// The GUI sits far to the side of the track, seen by its own orthographic camera (1280 x 720 units).
	public const float GX = 10000;
	/// <summary>
	/// Each name needs a public GuiList field named name + "FX" and a sound of the same name.
	/// Type.GetField returns null for a missing field, so the SetValue call in Make would then
	/// throw.
	/// </summary>
	static readonly string[] Fx = { "click", "ouch", "gas", "yeah", "uhoh", "laugh", "crowd", "diamond", "mockPlayer", "mockEnemy",
		"alarm", "lose", "countDown", "countDownStart", "success", "claps" };
	// CPU rivals' vehicles in battle order; rival i's run is data/world<w>_rival<i>.ghost
	public static readonly int[] RivalCars = { 0, 1, 5, 2, 7, 3, 6, 4 };

	/// <summary>
	/// levelIdx is zero-based: 0 builds World1 and reads data/world1_rival*.ghost files.
	/// </summary>
	public static void Build(int levelIdx)
	{
		Make(levelIdx, false);
	}

	// Creation order is Unity's execution order here: CamMarker starts before GameManager (its intro camera hides the
	// HUD, GameManager's main camera shows it again) and the HUD starts after GameManager has made the vehicle.
	public static GuiList Make(int levelIdx, bool tutorial)
	{
		Track.RegisterResources();
		Camera guiCam = B.UI("GUI", "GUICamera", new Vector3(GX, 0, 0), -100, 360);
		// The GUI root is the camera's parent, so every HUD object placed under gui shares the
		// camera's offset of GX.
		Transform gui = guiCam.transform.parent;

		GameObject marker = B.Obj("CamMarker", null, Vector3.zero);
		CamMarker cm = B.Add<CamMarker>(marker);
		SmoothFollow sf = B.Add<SmoothFollow>(marker);
		sf.distance = 10;
		sf.height = 3;
		sf.targetHeight = 1;
		cm.mainCamera = B.Cam("MainCamera", marker.transform, new Vector3(18.6f, -5.76f, -2), 0);
		// The tag lets Camera.main find this camera among the scene's cameras.
		cm.mainCamera.gameObject.tag = "MainCamera";
		B.Add<Skybox>(cm.mainCamera.gameObject);
		cm.introCamera = B.Cam("IntroCamera", marker.transform, new Vector3(15, 3, 5), 0);
		// The spawn point is the intro camera's follow target, and the cinematic camera is
		// parented to it further down.
		Transform spawn = B.Obj("vehicle_spawn", null, new Vector3(0, 0.3f, 5)).transform;
		CameraFollow follow = B.Add<CameraFollow>(cm.introCamera.gameObject);
		follow.target = spawn;
		follow.minXAndY = new Vector2(-100, -1000);
		follow.maxXAndY = new Vector2(100000, 1000);

		// scenery: a scrolling sky behind the track and hills whose meshes CombineChildren merges into one
		GameObject sky = B.Obj("Sky", cm.mainCamera.transform, new Vector3(0, 0, 300));
		B.Add<MeshRenderer>(sky);
		B.Add<ScrollingUVs>(sky).uvAnimationRate = new Vector2(0.01f, 0);
		GameObject hills = B.Obj("Hills", null, new Vector3(-40, -10, 0));
		Material rock = new Material(Shader.Find("Diffuse"));
		// Despite its name the mesh is one triangle, 20 units high and 60 wide along z. The four
		// hills sit 60 apart (z = 0, 60, 120, 180), so their bases meet edge to edge from z = -30
		// to 210.
		Mesh quad = new Mesh();
		quad.vertices = new Vector3[] { new Vector3(0, 0, -30), new Vector3(0, 20, 0), new Vector3(0, 0, 30) };
		quad.triangles = new int[] { 0, 1, 2 };
		for (int i = 0; i < 4; i++)
		{
			GameObject h = B.Obj("Hill" + i, hills.transform, new Vector3(0, 0, i * 60));
			B.Add<MeshFilter>(h).sharedMesh = quad;
			B.Add<MeshRenderer>(h).sharedMaterial = rock;
		}
		// Added after the four hills exist, so all of them are children to merge.
		B.Add<CombineChildren>(hills);

		B.Add<GameInput>(B.Obj("GameInput", null, Vector3.zero));
		// The tutorial always uses course 5, while gm.levelIdx keeps the level passed in (0 from
		// TutorialScene), so World1's rivals are still loaded.
		GameObject[] modul = Track.Modul(tutorial ? 5 : levelIdx);
		ObjectPool pool = B.Add<ObjectPool>(B.Obj("ObjectPool", null, Vector3.zero));
		pool.objectPrefabs = Track.PoolPrefabs(tutorial ? 5 : levelIdx);
		// One count per pool prefab: 2 copies each and 1 for the last. For 5 prefabs that gives
		// {2, 2, 2, 2, 1}.
		pool.amountToBuffer = new int[pool.objectPrefabs.Length];
		for (int i = 0; i < pool.amountToBuffer.Length; i++)
			pool.amountToBuffer[i] = i == pool.amountToBuffer.Length - 1 ? 1 : 2;

		GameObject gmo = B.Obj("GameManager", null, Vector3.zero);
		GameManager gm = B.Add<GameManager>(gmo);
		// Vehicles.Materials gives 17 materials with static friction from 1.0 up to 2.6 in steps
		// of 0.1.
		B.Add<UpgradeManager>(gmo).physicMaterials = Vehicles.Materials();
		AudioSource music = B.Sound(gmo, "music", 120);
		music.loop = true;
		gm.levelIdx = levelIdx;
		gm.modul = modul;
		// Index i is the car index, matching Vehicles.Car(i). Prefabs still cached from an earlier
		// build are reused, and destroyed ones are rebuilt.
		gm.cars = new GameObject[10];
		for (int i = 0; i < 10; i++)
			gm.cars[i] = Vehicles.Car(i);
		gm.coinClip = new AudioClip("coin", 0.3f);
		gm.brakeClip = new AudioClip("brake", 0.8f);
		gm.blobPlayer = Vehicles.BlobPlayer();
		gm.modulBuffer = B.Obj("ModulBuffer", null, Vector3.zero);
		UnityAdsHelper ads = B.Add<UnityAdsHelper>(B.Obj("UnityAdsHelper", null, Vector3.zero));
		ads.zoneId = "rewardedVideo";

		EnemyManager em = B.Add<EnemyManager>(B.Obj("EnemyManager", null, Vector3.zero));
		// Indexed by VehicleType, as EnemyManager.LoadVehicle reads ghostPrefabs[(int)type].
		em.ghostPrefabs = new GameObject[10];
		for (int i = 0; i < 10; i++)
			em.ghostPrefabs[i] = Vehicles.Ghost(i);
		// Reading stops at the first missing file, so rival files must be numbered from 0 without
		// gaps: with files 0, 1 and 3, only rivals 0 and 1 load. At most eight rivals load, one
		// per RivalCars entry.
		for (int i = 0; i < RivalCars.Length; i++)
		{
			string file = Path.Combine(System.AppContext.BaseDirectory, "data", "world" + (levelIdx + 1) + "_rival" + i + ".ghost");
			if (!File.Exists(file))
				break;
			EnemyManager.EnemyData d = new EnemyManager.EnemyData();
			// Rival i drives RivalCars[i]. For example, rival 2 drives car 5, a motorbike.
			d.vehicle = (VehicleType)RivalCars[i];
			d.record = new TextAsset(Path.GetFileName(file), File.ReadAllBytes(file));
			em.enemies.Add(d);
		}

		GameObject cine = B.Obj("CinematicCam", spawn, Vector3.zero);
		B.Add<Camera>(cine);
		gm.cinematic = B.Add<CinematicCam>(cine);
		// Starts inactive so it does not render until GameManager switches to it.
		cine.SetActive(false);

		// world-space effects
		Transform fx = B.Obj("Effects", null, Vector3.zero).transform;
		GuiList gl = B.Add<GuiList>(gui.gameObject);
		gl.GUICamera = guiCam;
		gl.backflipParticle = Ps("BackflipPS", fx);
		gl.frontflipParticle = Ps("FrontflipPS", fx);
		// Coin effects are arrays of systems named with an index suffix, e.g. Coin1PS0, Coin1PS1
		// and Coin1PS2.
		gl.coin1 = Pss("Coin1PS", fx, 3);
		gl.coin5 = Pss("Coin5PS", fx, 2);
		gl.coin10 = Pss("Coin10PS", fx, 2);
		gl.jerryCan = Pss("JerryCanPS", fx, 2);
		GameObject boom = B.Obj("Explosion", fx, Vector3.zero);
		B.Sound(boom, "explosion", 1.5f);
		// These systems hang under the Explosion object, which carries the explosion sound.
		gl.explosion = Pss("ExplosionPS", boom.transform, 2);
		gl.diamondPS = Ps("DiamondPS", fx);
		gm.waterSplash = Ps("WaterSplash", fx).transform;

		// HUD: top bar and the drive controls
		gl.topGUI = B.Obj("TopGUI", gui, Vector3.zero).transform;
		gl.bottomGUI = B.Obj("BottomGUI", gui, Vector3.zero).transform;
		Transform top = gl.topGUI;
		gl.coinText = B.Text("CoinText", top, new Vector3(-560, 320, 0), "0");
		gl.gasBar = Sprite<UIProgressBar>("GasBar", top, new Vector3(-330, 320, 0));
		// The red bar shares the normal bar's position but sits one unit apart in z, so the two do
		// not share a depth.
		gl.gasBarRed = Sprite<UIProgressBar>("GasBarRed", top, new Vector3(-330, 320, -1));
		gl.nextFuelText = B.Text("NextFuelText", top, new Vector3(-330, 285, 0), "");
		gl.distanceText = B.Text("DistanceText", top, new Vector3(-20, 320, 0), "0m");
		gl.maxDistanceText = B.Text("MaxDistanceText", top, new Vector3(70, 320, 0), "");
		Transform best = B.Obj("BestDistance", top, new Vector3(0, 285, 0)).transform;
		B.Text("BestLabel", best, new Vector3(-60, 0, 0), "Best");
		gl.bestDistanceText = B.Text("BestDistanceText", best, Vector3.zero, "");
		// Two sliders, 30 units apart vertically, show player and enemy progress, each with its
		// own knob.
		gl.distanceBarPlayer = Slider("DistanceBarPlayer", top, 250, "KnobPlayer");
		gl.distanceBarEnemy = Slider("DistanceBarEnemy", top, 220, "KnobEnemy");
		B.Add<RoomNameDisplay>(B.Text("RoomName", top, new Vector3(300, 320, 0), "").gameObject);
		GameObject pauseGroup = Anchored("PauseGroup", top, GuiScreenReposition.eRelativePoint.TOP_RIGHT, new Vector3(-20, -20, 0));
		PauseButtonController pbc = B.Add<PauseButtonController>(pauseGroup);
		pbc.asRespawn = false;
		// The same button is stored in both the GuiList and the pause controller.
		gl.pauseBt = pbc.pauseButton = Button("PauseButton", pauseGroup.transform, Vector3.zero, pbc, "OnPauseButton");

		GameObject move = Anchored("MoveButtons", gl.bottomGUI, GuiScreenReposition.eRelativePoint.BOTTOM_RIGHT, new Vector3(-20, 20, 0));
		MoveButtonController mbc = B.Add<MoveButtonController>(move);
		// The reverse button sits 150 units left of forward. Both are inside the bottom-right
		// group, offset inward by 20.
		mbc.moveReverseButton = Button("MoveReverseButton", move.transform, new Vector3(-150, 0, 0), mbc, "OnButtonMoveReverse");
		mbc.moveForwardButton = Button("MoveForwardButton", move.transform, Vector3.zero, mbc, "OnButtonMoveForward");
		gl.buttonController = mbc;
		GameObject tilt = Anchored("TiltButtons", gl.bottomGUI, GuiScreenReposition.eRelativePoint.BOTTOM_LEFT, new Vector3(20, 20, 0));
		TiltButtonController tbc = B.Add<TiltButtonController>(tilt);
		tbc.tiltBackButton = Button("TiltBackButton", tilt.transform, Vector3.zero, tbc, "OnButtonTiltBack");
		tbc.tiltFrontButton = Button("TiltFrontButton", tilt.transform, new Vector3(150, 0, 0), tbc, "OnButtonTiltFront");
		GameObject play = B.Obj("GamePlay", gui, Vector3.zero);
		GamePlayButtonsController gpb = B.Add<GamePlayButtonsController>(play);
		// The tutorial leaves the drive buttons out, so GamePlayButtonsController's SetEnable
		// never changes them there. Tutorial handles them through throttleBt and brakeBt.
		gpb.controls = tutorial ? new MonoBehaviour[] { tbc, pbc } : new MonoBehaviour[] { mbc, tbc, pbc };
		B.Add<GamePlayController>(play).gamePlayButtons = gpb;

		gl.HUDBonus = B.Text("HUDBonus", gui, new Vector3(0, 120, -5), "").gameObject;
		gl.trophy = Sprite<PackedSprite>("Trophy", gui, new Vector3(0, 0, -5)).gameObject;
		gl.introGo = Sprite<PackedSprite>("IntroGo", gui, new Vector3(0, 0, -5)).gameObject;
		// Both the animator and the object start off, so the GO intro stays hidden until something
		// turns it on.
		B.Add<Animator>(gl.introGo).enabled = false;
		gl.introGo.SetActive(false);
		GameObject lc = B.Obj("LevelComplete", gui, new Vector3(0, 60, -5));
		LevelCompleteView lcv = B.Add<LevelCompleteView>(lc);
		// The three banners stack at y = 0, -40 and -80 under LevelComplete, which is itself at y
		// = 60.
		lcv.levelComplete = Banner("LevelCompleted", lc.transform, 0);
		lcv.nextLevel = Banner("NextLevel", lc.transform, -40);
		lcv.beatChallenge = Banner("BeatChallenge", lc.transform, -80);
		lcv.status = B.Text("Status", lc.transform, new Vector3(0, -120, 0), "");
		// The win sound rides on the status text and the lose sound on the LevelCompleted banner.
		lcv.winFx = B.Sound(lcv.status.gameObject, "win", 1);
		lcv.loseFx = B.Sound(lcv.levelComplete, "lose", 1);
		gl.levelCompleted = lcv;

		// fuel-low warning: blinks when shown, its alarm plays on awake and loops
		GameObject low = Sprite<PackedSprite>("FuelLow", gui, new Vector3(-330, 250, -5)).gameObject;
		B.Add<Blinking>(low).blinkRate = 0.5f;
		AudioSource alarm = B.Sound(low, "alarm", 1);
		alarm.loop = true;
		alarm.playOnAwake = true;
		gl.fuelLow = low.transform;
		GameObject black = B.Obj("BlackScreen", gui, new Vector3(0, 0, -50));
		B.Add<MeshRenderer>(black);
		B.Add<FadeFromBlack>(black);
		gl.blackScreen = black.transform;
		gl.loadingScreen = B.Text("Loading", gui, new Vector3(0, 0, -90), "Loading...").gameObject;
		gl.audioFX = B.Obj("AudioFX", gui, Vector3.zero);
		B.Sound(gl.audioFX, "dead", 1);
		Transform sounds = B.Obj("FX", gui, Vector3.zero).transform;
		foreach (string s in Fx)
			typeof(GuiList).GetField(s + "FX").SetValue(gl, B.Sound(B.Obj(s, sounds, Vector3.zero), s, 1));
		gl.throttlePitch = B.Add<ThrottlePitch>(B.Obj("ThrottlePitch", null, Vector3.zero));
		GameObject mp = B.Obj("MultiPlayerCam", gui, new Vector3(0, 0, -95));
		B.Text("Waiting", mp.transform, Vector3.zero, "Waiting for the other player...");
		gl.multiPlayerCam = mp;
		GameObject conf = B.Obj("Confetti", gui, new Vector3(0, 0, -40));
		ConfettiParticle cp = B.Add<ConfettiParticle>(conf);
		cp.confettiRain = Ps("ConfettiRain", conf.transform);
		cp.confettiExplosion1 = Ps("ConfettiExplosion1", conf.transform);
		cp.confettiExplosion2 = Ps("ConfettiExplosion2", conf.transform);
		gl.confettiManager = cp;

		// pause menu, its quit dialog (also the ad reward dialog) and the online dialogs
		GameObject pause = B.Obj("PauseMenu", gui, new Vector3(0, 0, -60));
		GameObject panel = B.Obj("PausePanel", pause.transform, Vector3.zero);
		// Resume calls HideDialog. Quit only opens the dialog below, whose OK button then calls
		// Quit.
		Button("Resume", panel.transform, new Vector3(0, 150, 0), pbc, "HideDialog");
		gl.retryBt = Button("Retry", panel.transform, new Vector3(0, 60, 0), pbc, "Retry");
		Button("Respawn", panel.transform, new Vector3(0, -30, 0), pbc, "Respawn");
		Button("Quit", panel.transform, new Vector3(0, -120, 0), pbc, "ShowDialog");
		gl.toggleSound = Toggle("ToggleSound", panel.transform, new Vector3(-200, -210, 0), "SoundOn", "SoundOff");
		gl.toggleVibrate = Toggle("ToggleVibrate", panel.transform, new Vector3(200, -210, 0), "VibrateOn", "VibrateOff");
		Button("ShareFacebook", panel.transform, new Vector3(-200, -300, 0), pbc, "ShareFacebook");
		Button("ShareTwitter", panel.transform, new Vector3(200, -300, 0), pbc, "ShareTwitter");
		// The pause menu root is shared by the GuiList and the pause controller.
		gl.pauseParent = pbc.pauseParent = pause;
		pbc.pausePanel = panel;
		pbc.blackScreen = black;
		pbc.textureForPost = new Texture2D();

		GameObject dlg = B.Obj("DialogBox", gui, new Vector3(0, 0, -70));
		DialogueBox db = B.Add<DialogueBox>(dlg);
		db.title = B.Text("Title", dlg.transform, new Vector3(0, 120, 0), "Quit");
		db.body = B.Text("Body", dlg.transform, new Vector3(0, 40, 0), "Leave the race?");
		db.okButton = Button("DialogOK", dlg.transform, new Vector3(240, -100, 0), pbc, "Quit");
		db.noButton = Button("DialogNo", dlg.transform, new Vector3(-240, -100, 0), pbc, "CloseDialog");
		db.watchAdsBt = Button("DialogWatchAds", dlg.transform, new Vector3(0, -200, 0), ads, "WatchAd").gameObject;
		// The watch-ads button and the whole dialog start hidden.
		db.watchAdsBt.SetActive(false);
		dlg.SetActive(false);
		gl.dialogBox = pbc.dialogBox = dlg;
		// Each dialog built here starts inactive with one OK button bound to the given method.
		gl.dialogDisconnected = pbc.disconnectDialogBox = Dialog("DialogDisconnected", gui, "Your opponent left: beat his distance!", pbc, "HideDialog");
		gl.dialogYouDisconnected = Dialog("DialogYouDisconnected", gui, "You are disconnected", pbc, "Quit");

		// results screen; a tap on "Finish" (GameManager's own raycast) goes back to the garage
		GameObject fin = B.Box("FinishBG", gui, new Vector3(0, 0, -20), Vector3.one);
		B.Sound(fin, "pop", 0.2f);
		gl.finishBG = fin.transform;
		Transform ft = fin.transform;
		gl.endStatus = Sprite<PackedSprite>("EndStatus", ft, new Vector3(0, 220, -5));
		gl.endVisual = new GameObject[4];
		// endVisual follows this order: 0 Crashed, 1 FuelOut, 2 Win, 3 Lose. All four sit at the
		// same spot, so a caller shows one by index.
		string[] ends = { "Crashed", "FuelOut", "Win", "Lose" };
		for (int i = 0; i < 4; i++)
			gl.endVisual[i] = B.Text(ends[i], ft, new Vector3(0, 160, -5), ends[i]).gameObject;
		gl.distanceFin = B.Text("DistanceFin", ft, new Vector3(0, 100, -5), "");
		gl.coinFin = B.Text("CoinFin", ft, new Vector3(0, 40, -5), "");
		gl.rewardFin = B.Text("RewardFin", ft, new Vector3(0, -20, -5), "");
		GameObject finish = B.Box("Finish", ft, new Vector3(0, -150, -5), new Vector3(200, 80, 1));
		// Ordered: status, distance, coins, the Finish box, then the reward.
		gl.finishObjects = new Transform[] { gl.endStatus.transform, gl.distanceFin.transform, gl.coinFin.transform, finish.transform, gl.rewardFin.transform };
		gl.watchAds = Button("WatchAds", ft, new Vector3(300, -150, -5), ads, "WatchAd").gameObject;

		// Set last, once every GuiList field is filled.
		gm.GUIList = gl;
		return gl;
	}

	static T Sprite<T>(string name, Transform parent, Vector3 pos) where T : Component
	{
		// The renderer is added before the component T.
		GameObject go = B.Obj(name, parent, pos);
		B.Add<MeshRenderer>(go);
		return B.Add<T>(go);
	}

	static ParticleSystem Ps(string name, Transform parent)
	{
		return B.Add<ParticleSystem>(B.Obj(name, parent, Vector3.zero));
	}

	static ParticleSystem[] Pss(string name, Transform parent, int n)
	{
		ParticleSystem[] a = new ParticleSystem[n];
		for (int i = 0; i < n; i++)
			a[i] = Ps(name + i, parent);
		return a;
	}

	/// <summary>
	/// The caption is the object's name, e.g. "PauseButton". TutorialScene's OK button is made with
	/// B.Button and sets its own text.
	/// </summary>
	static UIButton Button(string name, Transform parent, Vector3 pos, MonoBehaviour target, string method)
	{
		UIButton b = B.Button(name, parent, pos, target, method);
		b.SetSize(120, 70);
		b.Text = name;
		return b;
	}

	static UIStateToggleBtn Toggle(string name, Transform parent, Vector3 pos, params string[] states)
	{
		UIStateToggleBtn t = B.Control<UIStateToggleBtn>(name, parent, pos);
		t.SetSize(120, 70);
		// States are kept in the order given, e.g. SoundOn before SoundOff.
		t.states = states;
		return t;
	}

	static UISlider Slider(string name, Transform parent, float y, string knob)
	{
		// A 400 by 20 bar centred at x = 0, with a 30 by 30 knob one unit apart in z as its child.
		UISlider s = Sprite<UISlider>(name, parent, new Vector3(0, y, 0));
		s.SetSize(400, 20);
		B.Control<UIScrollKnob>(knob, s.transform, new Vector3(0, 0, -1)).SetSize(30, 30);
		return s;
	}

	static GameObject Banner(string name, Transform parent, float y)
	{
		GameObject go = B.Text(name, parent, new Vector3(0, y, 0), "").gameObject;
		// Each banner has an Animator, as the results banners built in Make need.
		B.Add<Animator>(go);
		return go;
	}

	// A HUD group kept at a screen corner (GuiScreenReposition) that can slide off screen (GuiHideController).
	static GameObject Anchored(string name, Transform parent, GuiScreenReposition.eRelativePoint point, Vector3 offset)
	{
		GameObject go = B.Obj(name, parent, Vector3.zero);
		// The object is created at the origin, and its place comes from the corner and offset set
		// here.
		GuiScreenReposition r = B.Add<GuiScreenReposition>(go);
		r.relativePoint = point;
		r.screenRelativePosition = offset;
		GuiHideController h = B.Add<GuiHideController>(go);
		h.hideDirection = GuiHideController.eHideDirection.CLOSEST_RECTSIDE;
		h.hideType = GuiHideController.eHideType.EASEOUTEXPO;
		return go;
	}

	static GameObject Dialog(string name, Transform parent, string text, MonoBehaviour target, string method)
	{
		// Dialogs sit at z = -75, with their text at y = 40 and OK at y = -100. Each is returned
		// inactive.
		GameObject go = B.Obj(name, parent, new Vector3(0, 0, -75));
		B.Text(name + "Text", go.transform, new Vector3(0, 40, 0), text);
		Button(name + "OK", go.transform, new Vector3(0, -100, 0), target, method);
		go.SetActive(false);
		return go;
	}
}
