// Jobs 4-11: the garage's vehicle, upgrade, world and mode phases, free coins, coin packs and the online lobby.
using UnityEngine;
using Xunit;

// T1's tests: saved values before a boot, and short looks at the scene
public abstract class T1Test : GameTest
{
	// a fresh engine reads the save folder at boot, so these are what a player had saved before
	protected void Save(params object[] kv)
	{
		// The engine is reset before any key is written, so the values are in place for the next
		// Boot, which reads them.
		Engine.Reset();
		// kv alternates key and value. For example, Save("Cash", 3000, "Engine0", 3) writes two
		// keys. An odd count makes kv[i + 1] run past the end and throw.
		for (int i = 0; i < kv.Length; i += 2)
		{
			// Keys must be strings and values boxed ints; any other type fails the cast with an
			// InvalidCastException.
			PlayerPrefs.SetInt((string)kv[i], (int)kv[i + 1]);
		}
	}

	protected static int Pref(string key)
	{
		// An absent key reads as -1, so the tests can tell "never written" apart from a stored 0
		// or -99.
		return PlayerPrefs.GetInt(key, -1);
	}

	protected static GameObject Obj(string name)
	{
		return GameObject.Find(name);
	}

	/// <summary>
	/// Unity's FindObjectOfType returns an active object of that type, or null when there is none,
	/// and the cast passes null through.
	/// </summary>
	protected static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	// the look's list of buttons, each between spaces
	protected string Buttons()
	{
		// Look() is scanned line by line, and the first line starting with "buttons:" is the one
		// returned.
		foreach (string s in Look().Split('\n'))
		{
			if (s.StartsWith("buttons:"))
			{
				// The trailing space puts a space on both sides of the last name too, so a check
				// such as " Next " matches even when Next ends the line.
				return s + " ";
			}
		}
		// Without a buttons line the result is empty, so every Contains on it fails and every
		// DoesNotContain passes.
		return "";
	}

	protected static float Turn(float from, float to)
	{
		// This is the signed shortest turn in [-180, 180). From 350 to 10 gives (-340 % 360 + 540)
		// % 360 - 180 = 200 - 180 = 20, and from 10 to 350 gives -20. C#'s % keeps the sign of
		// -340, and adding 540 lifts the value above zero before the second %.
		return ((to - from) % 360f + 540f) % 360f - 180f;
	}
}

public class GarageTests : T1Test
{
	[Fact]
	public void Job04_ChooseVehicle()
	{
		if (Isolated()) return;
		// Vehicle 3 is saved as unlocked with engine level 5, so it shows no lock and is built
		// with that upgrade.
		Save("Unlocked3", 1, "Engine3", 5);
		Boot("Garage");
		string l = Look();
		// Car2 stays locked at its 4000 price, while the saved unlock removes Car3's lock label.
		Assert.Contains("Car2.Lock: 4000", l);
		Assert.DoesNotContain("Car3.Lock", l);
		Do("tap Car2");
		Assert.Contains("vehicle vehicle2(Clone)", Look());
		// A locked vehicle offers Unlock in place of Next, so the player can't move on with it.
		Assert.Contains(" Unlock ", Buttons());
		Assert.DoesNotContain(" Next ", Buttons());
		Do("wait 1", "tap Car3");
		Motorcycle_Controller m = Find<Motorcycle_Controller>();
		Assert.Equal(3, m.carIdx);
		// 400 is the torque given to vehicle 3 at the saved engine level 5. The showroom copy has
		// its Player component off, so it isn't driven.
		Assert.Equal(400f, m.driveTorque, 3);
		Assert.False(m.GetComponent<Player>().enabled);
		Assert.DoesNotContain("Exception", Output);
		Assert.Contains(" Next ", Buttons());
		// a drag on empty space turns the showroom camera, the fling keeps it spinning
		Transform pivot = Obj("CameraPivot").transform;
		float a = pivot.localEulerAngles.y;
		// A 500-pixel horizontal drag at y 600, starting where no button lies.
		Do("drag 400 600 900 600");
		float b = pivot.localEulerAngles.y;
		// The drag alone must turn the pivot at least 60 degrees. The bound below 180 keeps the
		// signed Turn result unambiguous.
		Assert.InRange(Turn(a, b), 60f, 179f);
		Do("wait 0.5");
		// Half a second after the finger lifts, the pivot has turned more than 40 degrees further
		// on its own.
		Assert.True(Turn(b, pivot.localEulerAngles.y) > 40f);
	}

	[Fact]
	public void Job05_BuyVehicle()
	{
		if (Isolated()) return;
		// With 3000 coins, buying Car1 leaves 1000 (asserted below), so its price is 2000.
		Save("Cash", 3000);
		Boot("Garage");
		Do("tap Car1", "tap Unlock");
		Assert.Contains("DialogBoxBody: Do you want to buy this vehicle?", Look());
		Do("tap OK");
		// The prefs change only after OK in the confirm dialog.
		Assert.Equal(1000, Pref("Cash"));
		Assert.Equal(1, Pref("Unlocked1"));
		Assert.DoesNotContain("Car1.Lock", Look());
		Assert.Contains(" Next ", Buttons());
		// short of cash: the insufficient-funds dialog, with its watch-ad button while an ad is ready
		Do("tap Car2", "tap Unlock");
		Assert.Contains("FundsBoxTitle: Not enough coins", Look());
		Assert.Contains(" FundsWatchAd ", Buttons());
		// Car2's 4000 is more than the 1000 left, so the purchase is refused: the unlock key stays
		// unwritten (-1) and the cash is unchanged.
		Assert.Equal(-1, Pref("Unlocked2"));
		Assert.Equal(1000, Pref("Cash"));
	}

	[Fact]
	public void Job06_Upgrade()
	{
		if (Isolated()) return;
		// Engine level 3 of vehicle 0. One Next from the vehicle phase opens the upgrade phase.
		Save("Cash", 5000, "Engine0", 3);
		Boot("Garage");
		Do("tap Next");
		string l = Look();
		// The shown engine price is what the upgrade charges: after OK, 5000 - 1360 = 3640 is
		// left, and the next level's price then shows as 1920.
		Assert.Contains("UpgradeEngine.EnginePrice: 1360", l);
		Assert.Contains("UpgradeGas.GasPrice: 300", l);
		Assert.Contains("EngineBar bar: 0.20", l);
		Do("tap UpgradeEngine");
		Assert.Contains("DialogBoxBody: Do you want to boost acceleration and top speed?", Look());
		Do("tap OK");
		Assert.Equal(3640, Pref("Cash"));
		Assert.Equal(4, Pref("Engine0"));
		Assert.Contains("UpgradeEngine.EnginePrice: 1920", Look());
		// The showroom vehicle is rebuilt at once with the new level's torque of 166.
		Assert.Equal(166f, Find<Motorcycle_Controller>().driveTorque, 3);
	}

	[Fact]
	public void Job07_ChooseAndUnlockWorld()
	{
		if (Isolated()) return;
		// Distance2 is the best distance of the third world, shown on World3's label: save keys
		// count from 0, button names from 1.
		Save("Cash", 6000, "Distance2", 1234);
		Boot("Garage");
		Do("tap Next", "tap Next");
		string l = Look();
		Assert.Contains("World3.LabelDistance: 1234", l);
		// World2 costs 5000, so 6000 - 5000 leaves 1000. Its unlock is saved as LevelUnlocked1
		// under the same zero-based count.
		Assert.Contains("World2.LockPrice: 5000", l);
		Do("tap World2");
		Assert.Contains(" Unlock ", Buttons());
		// As with vehicles, a locked world offers Unlock and no Next.
		Assert.DoesNotContain(" Next ", Buttons());
		Do("tap Unlock");
		Assert.Contains("DialogBoxBody: Do you want to unlock this level?", Look());
		Do("tap OK");
		Assert.Equal(1000, Pref("Cash"));
		Assert.Equal(1, Pref("LevelUnlocked1"));
		Assert.DoesNotContain("World2.LockPrice", Look());
		Assert.Contains(" Next ", Buttons());
	}

	[Fact]
	public void Job08_ChooseModeAndPlay()
	{
		if (Isolated()) return;
		// isReturned 1 makes the garage open on the mode phase: InfoGhost is tappable at once, and
		// Escape steps back to the world phase.
		Save("isReturned", 1);
		Boot("Garage");
		Do("tap InfoGhost");
		Assert.Contains("DialogBoxBody: Play against your best race", Look());
		Do("tap OK");
		Assert.DoesNotContain("DialogBox", Look());
		Do("key Escape");
		Assert.Contains(" World1 ", Buttons());
		// Back on the mode phase, ModeBattle loads the chosen world and records Battle as
		// Database.racemode.
		Do("wait 0.5", "tap Next", "tap ModeBattle", "wait 0.2");
		Assert.StartsWith("== World1", Look());
		Assert.Equal(RaceMode.Battle, Database.racemode);
		// With isReturned 0 the garage opens on the vehicle phase, where Tutorial loads the
		// tutorial scene.
		Save("isReturned", 0);
		Boot("Garage");
		Do("wait 0.5", "tap Tutorial", "wait 0.2");
		Assert.StartsWith("== Tutorial", Look());
		// Escape on the vehicle phase quits
		Boot("Garage");
		Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Job09_FreeCoinsAndMenu()
	{
		if (Isolated()) return;
		Boot("Garage");
		Do("tap Shop", "tap LikeFacebook");
		// A fresh boot has no Cash key. The first like pays 1000, marks LikedFacebook and opens
		// the page's address.
		Assert.Equal(1000, Pref("Cash"));
		Assert.Equal(1, Pref("LikedFacebook"));
		Assert.Contains("OpenURL: https://www.facebook.com/ExampleGamePage", Output);
		// The second like pays nothing. Only the follow adds the next 1000, for 2000 in all, and
		// it marks FollowedTwitter.
		Do("tap LikeFacebook", "tap FollowTwitter");
		Assert.Equal(2000, Pref("Cash"));
		Assert.Equal(1, Pref("FollowedTwitter"));
		Do("tap WatchAds");
		// A watched ad pays 500 and opens the congratulation dialog.
		Assert.Equal(2500, Pref("Cash"));
		Assert.Contains("DialogBoxTitle: Congratulation", Look());
		// the dialog lies in front of the shop: OK closes it, then the top bar's ad pays too
		Do("tap OK");
		Assert.DoesNotContain("DialogBoxTitle", Look());
		Assert.Contains(" CloseShop", Buttons());
		// The top bar's offer pays another 500, for 3000.
		Do("tap CloseShop", "tap WatchOffer");
		Assert.Equal(3000, Pref("Cash"));
		// the social rewards stay taken in the next run
		Boot("Garage");
		Do("tap Shop");
		// The marks saved above disable both social buttons in a new run, so neither can pay
		// twice.
		Assert.Contains(" LikeFacebook(DISABLED) FollowTwitter(DISABLED) ", Buttons());
		Do("tap CloseShop", "tap Credits");
		Assert.Contains("CreditsText: ", Look());
		Do("tap ResetData");
		// ResetData removes every pref entry, not just the coin and reward keys.
		Assert.Empty(PlayerPrefs.Entries);
	}

	[Fact]
	public void Job10_CoinPacks()
	{
		if (Isolated()) return;
		Boot("Garage");
		Do("tap Shop");
		Assert.Contains("Coins10000.Price10000: $0.99", Look());
		Assert.Contains("Coins500000.Price500000: $19.99", Look());
		Do("tap Coins10000");
		// A failed payment shows a pop-up, pays nothing (Cash: 0) and closes the pack list.
		Assert.Contains("pop-up: Purchase Failed: Payment not made", Look());
		Assert.Contains("Cash: 0", Look());
		Assert.DoesNotContain("Price10000", Look());
		// From here the Android store answers purchases as paid. The 60000 pack also sets
		// AdRemoved, both in prefs and in Database.
		AndroidInAppPurchaseManager.AnswerPaidForTest(true);
		Do("tap Shop", "tap Coins60000");
		Assert.Equal(60000, Pref("Cash"));
		Assert.Equal(1, Pref("AdRemoved"));
		Assert.True(Database.adRemoved);
		// the iOS store
		PaymentManager.init();
		PaymentManager.buyItem(PaymentManager.CASH_10000);
		Assert.Contains("Pop-up: Check Your Internet: Purchase Failed!", Output);
		Assert.Equal(60000, Pref("Cash"));
		IOSInAppPurchaseManager.AnswerPaidForTest(true);
		// AdRemoved is cleared in both places, so the checks after the 150000 purchase pass only
		// if that purchase sets it again.
		PlayerPrefs.SetInt("AdRemoved", 0);
		Database.adRemoved = false;
		PaymentManager.buyItem(PaymentManager.CASH_150000);
		// 60000 + 150000 = 210000.
		Assert.Equal(210000, Pref("Cash"));
		Assert.Equal(1, Pref("AdRemoved"));
		Assert.True(Database.adRemoved);
	}

	[Fact]
	public void Job11_OnlineLobby()
	{
		if (Isolated()) return;
		// isReturned 1 opens the garage on the mode phase, where Connect is tapped at once.
		Save("isReturned", 1, "Cash", 1000);
		Boot("Garage");
		Do("tap Connect", "wait 0.2");
		Assert.Contains("NetworkStatus: Online", Look());
		// The server drops the link. A tenth of a second later the garage shows Disconnected and
		// disables ModeMultiplayer.
		PhotonServer.Drop();
		Do("wait 0.1");
		Assert.Contains("NetworkStatus: Disconnected", Look());
		Assert.Contains(" ModeMultiplayer(DISABLED) ", Buttons());
		// After reconnecting, a remote room on World1 is set up for the join to find.
		Do("tap Connect", "wait 0.2", "remote room World1");
		// The cash label is taken in the garage before the race starts, and is read after joining.
		SpriteText cash = Obj("Cash").GetComponent<SpriteText>();
		Do("tap ModeMultiplayer", "wait 0.3");
		Assert.StartsWith("== World1", Look());
		Assert.Equal(PhotonServer.RemoteRoom.name, PhotonNetwork.room.name);
		// Joining costs a 100-coin fee: 1000 - 100 = 900.
		Assert.Equal("900", cash.Text);
		// joined as the client, its own ClientReady starts the race
		Assert.Contains("rpc ClientReady", PhotonServer.log);
		Assert.Contains("OnInitGameCompleted", Output);
	}
}
