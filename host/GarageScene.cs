// Builder of the "Garage" scene: the menu phases, dialogs and shop on their own UI camera, and the showroom.
using UnityEngine;

public static class GarageScene
{
	static readonly string[] Modes = { "Single", "Ghost", "Battle", "Multiplayer", "Pvp" };
	static readonly string[] Upgrades = { "Engine", "Suspension", "Wheel", "WheelDrive", "Gas" };
	static readonly string[] Packs = { "10000", "60000", "150000", "500000" };

	public static void Create()
	{
		// the UI sits far from the showroom (at x 5000), seen by its own orthographic camera, 768 units tall
		Camera uiCam = Build.UI("UI", "UICamera", new Vector3(5000, 0, 0), -500, 384);
		Transform ui = uiCam.transform.parent;

		GameObject gmo = Build.Obj("GarageManager", null, Vector3.zero);
		GarageManager gm = Build.Add<GarageManager>(gmo);
		UpgradeManager upm = Build.Add<UpgradeManager>(gmo);
		upm.physicMaterials = Vehicles.Materials();
		gm.upgradeManager = upm;
		gm.useGUIInput = true;
		gm.roomName = "";
		gm.zoneID = "rewardedVideo";
		gm.cars = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gm.cars[i] = Vehicles.Car(i);
		}

		// showroom: floor, the camera pivot and the main camera looking at the origin
		Build.Box("ShowroomFloor", null, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
		Transform pivot = Build.Obj("CameraPivot", null, new Vector3(0, 0.6f, 0)).transform;
		// the camera in front of the model, turned back to it: the pivot's pitch band (-90 to 8) then keeps it above the floor
		Camera cam = Build.Cam("ShowroomCamera", pivot, new Vector3(0, 1.2f, 6), 0);
		cam.transform.localEulerAngles = new Vector3(10, 180, 0);
		cam.gameObject.tag = "MainCamera";
		gm.cameraPivot = pivot;
		gm.GUICamera = uiCam;
		gm.upgradePS = Build.Add<ParticleSystem>(Build.Obj("UpgradePS", null, Vector3.zero));
		gm.throttlePitch = Build.Add<ThrottlePitch>(Build.Obj("ThrottlePitch", null, Vector3.zero));

		// sounds
		gm.uiSound = Build.Obj("UISound", ui, Vector3.zero);
		gm.clickClip = new AudioClip("click", 0.2f);
		gm.buyClip = new AudioClip("buy", 1f);
		gm.upgradeClip = new AudioClip("upgrade", 1f);
		gm.negativeClip = new AudioClip("negative", 0.5f);
		gm.duutClip = new AudioClip("duut", 0.5f);
		gm.successFx = Build.Sound(gm.uiSound, "success", 1f);

		// background behind everything
		GameObject bg = Build.Obj("Background", ui, new Vector3(0, 0, 50));
		Build.Add<MeshRenderer>(bg);
		Build.Add<ScrollingUVs>(bg).uvAnimationRate = new Vector2(0.02f, 0f);
		gm.backdrop = Build.Obj("Backdrop", ui, new Vector3(0, 0, 40));
		Build.Add<MeshRenderer>(gm.backdrop);

		// vehicle list: each item is a button; its first child's first child is the lock, which shows the price
		GameObject listCar = Build.Obj("ListCar", ui, new Vector3(0, 100, 0));
		for (int i = 0; i < 10; i++)
		{
			UIButton b = Build.Control<UIButton>("Car" + i, listCar.transform, Vector3.zero);
			b.GetComponent<BoxCollider>().size = new Vector3(60, 100, 1);
			GameObject icon = Build.Obj("Icon", b.transform, Vector3.zero);
			Build.Add<MeshRenderer>(icon);
			Build.Text("Lock", icon.transform, new Vector3(0, -45, -1), "").gameObject.SetActive(i != 0);
		}
		Build.Add<UIScrollList>(listCar).itemSpacing = 65;
		gm.ListCar = listCar;

		// world list
		GameObject listLevels = Build.Obj("ListLevels", ui, new Vector3(0, 80, 0));
		for (int i = 0; i < 5; i++)
		{
			UIButton b = Build.Control<UIButton>("World" + (i + 1), listLevels.transform, Vector3.zero);
			b.GetComponent<BoxCollider>().size = new Vector3(140, 150, 1);
			Build.Text("LabelDistance", b.transform, new Vector3(0, -50, -1), "");
			Build.Add<MeshRenderer>(Build.Obj("Trophy", b.transform, new Vector3(-60, -50, -1)));
			GameObject levLock = Build.Obj("LevelLock", b.transform, new Vector3(0, 0, -2));
			Build.Text("LockPrice", levLock.transform, Vector3.zero, "");
		}
		Build.Add<UIScrollList>(listLevels).itemSpacing = 160;
		gm.ListLevels = listLevels;

		// upgrade panel: five rows of bar, price, MAX sign, buy button and availability mask
		GameObject upUI = Build.Obj("UpgradeUI", ui, Vector3.zero);
		gm.upgradeBars = new UIProgressBar[5];
		gm.upgradePrice = new SpriteText[5];
		gm.maxIndicator = new GameObject[5];
		gm.availabilityMask = new GameObject[5];
		gm.upgradeButtons = new UIButton[5];
		for (int i = 0; i < 5; i++)
		{
			float y = 240 - i * 90;
			Build.Text(Upgrades[i] + "Label", upUI.transform, new Vector3(-450, y, 0), Upgrades[i]);
			GameObject bar = Build.Obj(Upgrades[i] + "Bar", upUI.transform, new Vector3(-100, y, 0));
			Build.Add<MeshRenderer>(bar);
			gm.upgradeBars[i] = Build.Add<UIProgressBar>(bar);
			gm.upgradeButtons[i] = Build.Button("Upgrade" + Upgrades[i], upUI.transform, new Vector3(250, y, 0), null, null);
			gm.upgradePrice[i] = Build.Text(Upgrades[i] + "Price", gm.upgradeButtons[i].transform, new Vector3(0, 0, -1), "");
			gm.maxIndicator[i] = Build.Text(Upgrades[i] + "Max", upUI.transform, new Vector3(400, y, 0), "MAX").gameObject;
			gm.availabilityMask[i] = Build.Box(Upgrades[i] + "Mask", upUI.transform, new Vector3(50, y, -10), new Vector3(700, 80, 1));
			Build.Text(Upgrades[i] + "NotAvailable", gm.availabilityMask[i].transform, Vector3.zero, "Not available");
		}
		gm.UpgradeUI = upUI;

		// mode panel: five play buttons, five info buttons, the connect button and the network status
		GameObject modeUI = Build.Obj("ModeUI", ui, Vector3.zero);
		for (int i = 0; i < 5; i++)
		{
			float y = 220 - i * 95;
			gm.playButtons.Add(Build.Button("Mode" + Modes[i], modeUI.transform, new Vector3(-200, y, 0), null, null));
			gm.infoButtons.Add(Build.Button("Info" + Modes[i], modeUI.transform, new Vector3(50, y, 0), null, null));
		}
		gm.connectBt = Build.Button("Connect", modeUI.transform, new Vector3(350, -65, 0), gm, "ConnectMultiplayer").gameObject;
		gm.networkStatus = Build.Text("NetworkStatus", modeUI.transform, new Vector3(350, -160, 0), "");
		gm.pvpTutorial = Build.Text("PvpTutorial", modeUI.transform, new Vector3(0, 320, 0), "Type a room name your friend types too").gameObject;
		gm.pvpTutorial.SetActive(false);
		gm.ModeUI = modeUI;

		// the moving buttons: Next with Unlock as its first child, Back, Tutorial, Play
		gm.nextBt = Build.Button("Next", ui, new Vector3(560, -128, 0), null, null);
		Build.Button("Unlock", gm.nextBt.transform, new Vector3(-150, 0, 0), null, null);
		gm.backBt = Build.Button("Back", ui, new Vector3(-560, -128, 0), null, null);
		gm.tutorialBt = Build.Button("Tutorial", ui, new Vector3(-400, -128, 0), null, null);
		gm.playBt = Build.Button("Play", ui, new Vector3(400, -200, 0), null, null);

		// top bar: cash with the shop button, credits, watch-ad offer
		gm.panelCoin = Build.Obj("PanelCoin", ui, new Vector3(420, 290, 0)).transform;
		gm.cashText = Build.Text("Cash", gm.panelCoin, Vector3.zero, "");
		Build.Button("Shop", gm.panelCoin, new Vector3(160, 0, 0), gm, "BuyCoins");
		GuiScreenReposition rep = Build.Add<GuiScreenReposition>(gm.panelCoin.gameObject);
		rep.relativePoint = GuiScreenReposition.eRelativePoint.TOP_RIGHT;
		rep.screenRelativePosition = new Vector3(-260, -94, 0);
		GuiHideController hide = Build.Add<GuiHideController>(gm.panelCoin.gameObject);
		hide.hideDirection = GuiHideController.eHideDirection.TOP;
		hide.hideType = GuiHideController.eHideType.EASEOUTEXPO;
		gm.infoBt = Build.Button("Credits", ui, new Vector3(-590, 320, 0), gm, "ShowCredits").gameObject;
		gm.watchBt = Build.Button("WatchOffer", ui, new Vector3(-440, 320, 0), gm, "WatchOffer").gameObject;

		// credits, with the reset and the page link
		gm.credits = Modal(Build.Obj("CreditsPanel", ui, new Vector3(0, 0, -60)));
		Build.Text("CreditsText", gm.credits.transform, new Vector3(0, 150, 0), "Made by a small team. Thanks for playing!");
		Build.Button("CloseCredits", gm.credits.transform, new Vector3(0, -200, 0), gm, "CloseCredits");
		Build.Button("ResetData", gm.credits.transform, new Vector3(-250, -50, 0), gm, "ResetData");
		Build.Button("FacebookPage", gm.credits.transform, new Vector3(250, -50, 0), gm, "GoToFacebook");
		gm.credits.SetActive(false);

		// confirm/info dialog and the insufficient-funds dialog
		gm.dialogBox = Dialog("DialogBox", ui, gm, "OK", null, "No", "CloseDialog", null);
		gm.insufficientFund = Dialog("FundsBox", ui, gm, "FundsShop", "BuyCoins", "FundsClose", "GetCoin", "FundsWatchAd");
		DialogueBox fb = gm.insufficientFund.GetComponent<DialogueBox>();
		fb.title.Text = "Not enough coins";
		fb.body.Text = "Get more coins in the shop or watch an ad.";

		// the shop: two social rewards, the ad reward and four coin packs
		gm.buyCashBox = Modal(Build.Obj("ShopBox", ui, new Vector3(0, 0, -70)));
		string[] free = { "LikeFacebook", "FollowTwitter", "WatchAds" };
		for (int i = 0; i < 3; i++)
		{
			UIButton b = Build.Button(free[i], gm.buyCashBox.transform, new Vector3(-300 + i * 300, 120, 0), null, null);
			Build.Text(i < 2 ? "Sold" : "NotAvailable", b.transform, new Vector3(0, -45, -1), i < 2 ? "Done" : "No ad ready");
			gm.buyCashBt.Add(b);
		}
		gm.localizedPrice = new SpriteText[4];
		for (int i = 0; i < 4; i++)
		{
			UIButton b = Build.Button("Coins" + Packs[i], gm.buyCashBox.transform, new Vector3(-450 + i * 300, -60, 0), null, null);
			gm.localizedPrice[i] = Build.Text("Price" + Packs[i], b.transform, new Vector3(0, -45, -1), "");
			gm.buyCashBt.Add(b);
		}
		Build.Button("CloseShop", gm.buyCashBox.transform, new Vector3(0, -220, 0), gm, "CloseBuyCash");
		gm.buyCashBox.SetActive(false);

		Build.Add<UnityAdsHelper>(Build.Obj("UnityAds", null, Vector3.zero));
		gm.loadingScreen = Build.Text("Loading", ui, new Vector3(0, 0, -90), "Loading...").gameObject;
	}

	// a DialogueBox with title, body, an OK button (its method set by DialogueBox or given here), a No button and an optional ad button
	static GameObject Dialog(string name, Transform ui, GarageManager gm, string ok, string okMethod, string no, string noMethod, string ad)
	{
		GameObject go = Modal(Build.Obj(name, ui, new Vector3(0, 0, -80)));
		DialogueBox d = Build.Add<DialogueBox>(go);
		d.title = Build.Text(name + "Title", go.transform, new Vector3(0, 160, 0), "");
		d.body = Build.Text(name + "Body", go.transform, new Vector3(0, 60, 0), "");
		d.okButton = Build.Button(ok, go.transform, new Vector3(240, -100, 0), gm, okMethod);
		d.noButton = Build.Button(no, go.transform, new Vector3(-240, -100, 0), gm, noMethod);
		if (ad != null)
		{
			d.watchAdsBt = Build.Button(ad, go.transform, new Vector3(0, -100, 0), gm, "WatchOffer").gameObject;
		}
		return go;
	}

	// a modal box: a backdrop over the whole screen, in front of the garage's controls and behind the box's own buttons
	static GameObject Modal(GameObject box)
	{
		Build.Box(box.name + "Backdrop", box.transform, new Vector3(0, 0, 5), new Vector3(4000, 4000, 1));
		return box;
	}
}
