// The garage's rules: upgrade prices and caps, unlock and purchase checks short of cash, UpgradeManager's
// per-vehicle values on the showroom model, and the private room's name and fee checks.
using UnityEngine;
using Unity.Advertisements;
using Xunit;

public class GarageRuleTests : T1Test
{
	// base price x 1.4 per level, floored to 20; fuel from 60% of the base; MAX at 15
	[Theory]
	[InlineData(4, "Engine", 2, "1960")]
	[InlineData(4, "Wheel", 3, "2740")]
	[InlineData(4, "Gas", 2, "1160")]
	[InlineData(7, "Engine", 15, "MAX!")]
	public void Upgrade_PriceByLevel(int car, string slot, int level, string shown)
	{
		if (Isolated(car, slot, level, shown)) return;
		Save("Car", car, "Unlocked" + car, 1, slot + car, level);
		Boot("Garage");
		Do("tap Next");
		string l = Look();
		Assert.Contains("Upgrade" + slot + "." + slot + "Price: " + shown + "\n", l);
		Assert.Equal(level == 15, l.Contains(slot + "Max: MAX"));
	}

	[Fact]
	public void Upgrade_StopsAtFifteen()
	{
		if (Isolated()) return;
		Save("Cash", 40000, "Gas0", 14);
		Boot("Garage");
		Do("tap Next", "tap UpgradeGas", "tap OK");
		Assert.Equal(40000 - 33320, Pref("Cash"));
		Assert.Equal(15, Pref("Gas0"));
		string l = Look();
		Assert.Contains("UpgradeGas.GasPrice: MAX!", l);
		Assert.Contains("GasBar bar: 1.00", l);
		Assert.Contains("tank 300", l);
		Do("tap UpgradeGas");
		Assert.Contains("FULLY UPGRADED!", Output);
		Assert.DoesNotContain("DialogBox", Look());
		Assert.Equal(15, Pref("Gas0"));
		Assert.Equal(40000 - 33320, Pref("Cash"));
	}

	[Fact]
	public void Upgrade_Vehicle6HasNoSuspension()
	{
		if (Isolated()) return;
		Save("Car", 6, "Unlocked6", 1, "Suspension6", 4, "Cash", 100000);
		Boot("Garage");
		Do("tap Next");
		Assert.Equal(-1, Pref("Suspension6"));
		string l = Look();
		Assert.Contains("SuspensionNotAvailable: Not available", l);
		Assert.DoesNotContain("EngineNotAvailable", l);
		Do("tap UpgradeSuspension");
		Assert.DoesNotContain("DialogBox", Look());
		Assert.Equal(-1, Pref("Suspension6"));
	}

	// a second tap on the chosen world offers to unlock it only when the cash covers the price
	[Theory]
	[InlineData(4999, "FundsBoxTitle: Not enough coins")]
	[InlineData(5000, "DialogBoxBody: Do you want to unlock this level?")]
	public void World_SecondTapNeedsThePrice(int cash, string shown)
	{
		if (Isolated(cash, shown)) return;
		Save("Cash", cash);
		Boot("Garage");
		Do("tap Next", "tap Next", "tap World2", "wait 1", "tap World2");
		Assert.Contains(shown, Look());
		Assert.Equal(-1, Pref("LevelUnlocked1"));
	}

	[Fact]
	public void ShortOfCash_FundsDialogOffersAdAndShop()
	{
		if (Isolated()) return;
		Save("Cash", 499);
		Boot("Garage");
		Do("tap Next", "tap UpgradeEngine");
		Assert.Contains(" FundsWatchAd ", Buttons());
		Assert.DoesNotContain("DialogBoxBody", Look());
		Do("tap FundsWatchAd");
		Assert.Equal(999, Pref("Cash"));
		Assert.DoesNotContain("FundsBox", Look());
		Do("tap OK", "tap UpgradeEngine");
		Assert.Contains("DialogBoxBody: Do you want to boost acceleration", Look());
		// with no ad ready the dialog has no watch-ad button; its shop button opens the shop
		Save("Cash", 0);
		Boot("Garage");
		Advertisement.isInitialized = false;
		Do("tap Car1", "tap Unlock");
		Assert.Contains("FundsBoxTitle: Not enough coins", Look());
		Assert.DoesNotContain("FundsWatchAd", Buttons());
		Do("tap FundsShop");
		Assert.Contains(" Coins10000 ", Buttons());
		Assert.DoesNotContain("FundsBox", Look());
	}

	// engine torque and speed, suspension limits (none on vehicle 6, same sign and a middle fork on 2), wheel grip and mass, tank
	[Theory]
	[InlineData(0, 5, 15, 3, 15, 6, 185f, 68.333f, 50f, -50f, 8f, 12f, 228f)]
	[InlineData(2, 0, 15, 0, 0, 15, 250f, 40f, 35f, 35f, 0f, 2f, 300f)]
	[InlineData(3, 15, 6, 15, 5, 0, 600f, 74f, 24f, -24f, 2.667f, 5.333f, 180f)]
	[InlineData(6, 15, 9, 1, 0, 3, 220f, 105f, 0f, 0f, 0f, 2f, 204f)]
	[InlineData(7, 2, 3, 0, 0, 0, 233.333f, 67.133f, 6.4f, -6.4f, 0f, 2f, 180f)]
	public void UpgradeManager_ValuesPerVehicle(int car, int e, int s, int w, int d, int g,
		float torque, float speed, float rear, float front, float grip, float mass, float tank)
	{
		if (Isolated(car, e, s, w, d, g, torque, speed, rear, front, grip, mass, tank)) return;
		Save("Car", car, "Engine" + car, e, "Suspension" + car, s, "Wheel" + car, w, "WheelDrive" + car, d, "Gas" + car, g);
		Boot("Garage");
		Motorcycle_Controller m = Find<Motorcycle_Controller>();
		Assert.Equal(car, m.carIdx);
		Assert.Equal(torque, m.driveTorque, 2);
		Assert.Equal(speed, m.maxDriveWheelVelocity, 2);
		Assert.Equal(rear, m.rearFork.GetComponent<HingeJoint>().limits.min, 2);
		Assert.Equal(front, m.frontFork.GetComponent<HingeJoint>().limits.min, 2);
		if (car == 2)
		{
			Assert.Equal(-rear, m.middleFork.GetComponent<HingeJoint>().limits.min, 2);
		}
		PhysicMaterial[] mats = Find<UpgradeManager>().physicMaterials;
		Assert.Same(mats[w], m.rearWheel.GetComponent<SphereCollider>().material);
		Assert.Same(mats[16], m.frontWheel.GetComponent<SphereCollider>().material);
		Assert.Equal(grip, mats[16].staticFriction, 2);
		Assert.Equal(mass, m.frontWheel.rigidbody.mass, 2);
		Assert.Equal(tank, m.fuelTank, 2);
	}

	// the private room needs a name and, at the name dialog, 100 coins; the mode button checks the match cost first
	[Theory]
	[InlineData(500, 100, "", "Name the Room!")]
	[InlineData(99, 50, "abc", "Insufficient Fund")]
	[InlineData(99, 100, "abc", "FundsBoxTitle: Not enough coins")]
	[InlineData(100, 100, "abc", "OnJoinedRoom : abc")]
	public void PrivateRoom_NeedsNameAndFee(int cash, int cost, string name, string expect)
	{
		if (Isolated(cash, cost, name, expect)) return;
		Save("isReturned", 1, "Cash", cash);
		Boot("Garage");
		Database.matchCost = cost;
		Do("tap Connect", "wait 0.2", "tap ModePvp", "type " + name, "wait 0.1", "tap Create/Join", "wait 0.2");
		Assert.Contains(expect, Output + Look());
		Assert.Equal(cash >= cost, Output.Contains("CustomizeRoom"));
		bool made = PhotonServer.rooms.Exists(r => r.name == "abc" && Equals(r.customProperties["R"], false));
		Assert.Equal(expect.StartsWith("OnJoined"), made);
	}
}
