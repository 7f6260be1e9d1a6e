// The race's rules: the coin pitch walk, airtime tiers and flips, fuel and level thresholds, ghost saves, rivals, losing.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs a race scene, mostly waits two seconds, then sets state directly and steps
/// Engine.Frame to watch one rule at a time.
/// </summary>
public class RaceRuleTests : RaceTest
{
	[Fact]
	public void CoinPitch_WalksThePentatonicTableUpAndDownThenStartsOver()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		float[] t = Database.coin_pitch;
		// Thirteen coins walk the table up from 0 to 5, down to 0 and up again. Each step moves
		// one index and turns at both ends, so no pitch plays twice in a row.
		float[] walk = { t[0], t[1], t[2], t[3], t[4], t[5], t[4], t[3], t[2], t[1], t[0], t[1], t[2] };
		for (int i = 0; i < walk.Length; i++)
		{
			gm.PlayCoin();
			// Coin sounds rotate over five sources, so coin i plays on CoinAudioSource i % 5; for
			// example, i = 12 plays on source 2.
			AudioSource a = GameObject.Find("CoinAudioSource" + i % 5).audio;
			Assert.Equal(walk[i], a.pitch);
			Assert.True(a.isPlaying);
		}
		// After a 0.9 s pause the walk goes on. The 13 coins ended at t[2] going up, so the next
		// is t[3], on source 13 % 5 = 3.
		Do("wait 0.9");
		gm.PlayCoin();
		Assert.Equal(t[3], GameObject.Find("CoinAudioSource3").audio.pitch);
		// A 1.1 s pause restarts the walk at t[0], so the reset gap lies between 0.9 and 1.1
		// seconds.
		Do("wait 1.1");
		gm.PlayCoin();
		Assert.Equal(t[0], GameObject.Find("CoinAudioSource4").audio.pitch);
	}

	static string Airtime(float t)
	{
		// This is the bonus for t seconds in the air, continuous at each tier edge. t = 1.5 gives
		// 25, t = 3 gives 50 + 65 = 115, and t = 4 gives 147.5 + 40 = 187.5. Both branches give 50
		// at t = 2 and 147.5 at t = 3.5.
		float b = t > 3.5f ? 50f + 97.5f + (t - 3.5f) * 80f : t > 2f ? 50f + (t - 2f) * 65f : (t - 1f) * 50f;
		// The coin count is truncated, so t = 4 reads "AMAZING AIRTIME\n+ 187 coins".
		return (t > 3.5f ? "AMAZING AIRTIME" : t > 2f ? "AWESOME AIRTIME" : "AIRTIME") + "\n+ " + (int)b + " coins";
	}

	// Lifts the vehicle, lets it fall and land; checks the bonus text on the way down. Returns the coins paid.
	int Fall(float height, System.Collections.Generic.HashSet<string> tiers)
	{
		int cash = gm.cash;
		float air = 0, bonus = 0;
		mc.body.transform.position += new Vector3(0, height, 0);
		// The lifted body starts its fall from rest.
		mc.body.velocity = Vector3.zero;
		do
		{
			Engine.Frame();
			air = Get<float>(mc, "onAirTime");
			// From just over one second, the HUD must show Airtime's text for the current airtime.
			// bonus keeps the latest value so the payment can be checked after landing.
			if (air > 1.05f)
			{
				bonus = Get<float>(mc, "bonus");
				Assert.Equal(Airtime(air), gl.HUDBonus.GetComponent<SpriteText>().Text);
				tiers.Add(Airtime(air).Split('\n')[0]);
			}
		}
		while (air > 0 || !mc.isGround);
		// The landing pays the last airborne bonus, truncated: a final 187.5 adds 187.
		Assert.Equal(cash + (int)bonus, gm.cash);
		// The coin label shows gm.cash plus gm.balance as a plain number.
		Assert.Equal("" + (gm.cash + gm.balance), gl.coinText.Text);
		return gm.cash - cash;
	}

	[Fact]
	public void Airtime_ThreeTiersPaidOnLandingNothingUnderASecond()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		System.Collections.Generic.HashSet<string> tiers = new System.Collections.Generic.HashSet<string>();
		// A 3-unit drop stays under a second in the air, so it pays nothing and never reaches the
		// HUD checks.
		Assert.Equal(0, Fall(3, tiers));
		Assert.Empty(tiers);
		// A 60-unit drop shows all three tier names on the way down and pays more than 150, and
		// the vehicle doesn't die.
		Assert.True(Fall(60, tiers) > 150);
		Assert.Equal(3, tiers.Count);
		Assert.False(gm.isDead);
	}

	void Pitch(float z)
	{
		mc.body.angularVelocity = Vector3.zero;
		// Sets yaw 270 and the given z angle with no spin, then runs one frame so the flip rule
		// sees that angle.
		mc.body.transform.rotation = Quaternion.Euler(0, 270, z);
		Engine.Frame();
	}

	[Fact]
	public void Flips_PassingUpsideDownThenLevelPaysFiftyEachWay()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		// Lifted 200 units so the body stays in the air through every angle step.
		mc.body.transform.position += new Vector3(0, 200, 0);
		Pitch(200);
		Pitch(330);
		Pitch(20);
		// The first pass through 200, 330 and 20 pays nothing.
		Assert.Equal(0, gm.cash);
		Pitch(215);
		Pitch(330);
		// Upside down at 215 and then back to 330 pays 50 and fires the backflip particle once.
		Assert.Equal(50, gm.cash);
		Assert.Equal(1, gl.backflipParticle.emitted);
		// 340 alone, without passing upside down, pays nothing.
		Pitch(340);
		Assert.Equal(50, gm.cash);
		Pitch(218);
		Pitch(20);
		// Upside down at 218 and then 20 pays another 50 as a frontflip, for 100 in all.
		Assert.Equal(100, gm.cash);
		Assert.Equal(1, gl.frontflipParticle.emitted);
		Assert.Equal("100", gl.coinText.Text);
	}

	[Fact]
	public void Fuel_LowUnderAQuarterEmptyEndsTheRace()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		// A quarter plus 0.15: this frame burns 0.15 (the bar reads exactly 0.25 after it), and
		// the warning stays off at exactly a quarter.
		gm.gas = gm.maxGas / 4 + 0.15f;
		Engine.Frame();
		Assert.False(gl.fuelLow.gameObject.activeSelf);
		Assert.Equal(0.25f, gl.gasBar.Value, 3);
		Engine.Frame();
		// The next frame takes the gas below a quarter: the warning shows with its sound, and the
		// red bar is at alpha 0.75.
		Assert.True(gl.fuelLow.gameObject.activeSelf);
		Assert.True(gl.fuelLow.audio.isPlaying);
		Assert.Equal(0.75f, gl.gasBarRed.Color.a, 2);
		// filled, then low again: the warning blinks again
		Do("wait 1");
		gm.gas = gm.maxGas;
		Engine.Frame();
		Assert.False(gl.fuelLow.gameObject.activeSelf);
		gm.gas = gm.maxGas / 5;
		Engine.Frame();
		// Split gives one more piece than the number of "Blink : FuelLow" lines, so the difference
		// between the two counts is the blinks in between, 3 to 5 in two seconds.
		int blinks = Output.Split("Blink : FuelLow").Length;
		Do("wait 2");
		Assert.InRange(Output.Split("Blink : FuelLow").Length - blinks, 3, 5);
		// With 0.15 left, one frame empties the tank without ending the race. The next frame, at
		// zero, ends it as a Fuel loss and hides the warning.
		gm.gas = 0.15f;
		Engine.Frame();
		Assert.False(gm.isDead);
		Engine.Frame();
		Assert.True(gm.isDead);
		Assert.Equal(GameManager.LoseState.Fuel, gm.loseState);
		Assert.False(gl.fuelLow.gameObject.activeSelf);
	}

	[Fact]
	public void Levels_OneBannerEvery500mOneStepAFrame()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		// Just under 500 the target reads 500; reaching exactly 500 completes level 1 and moves
		// the target to 1000.
		gm.distancePlayer = 499.9f;
		Engine.Frame();
		Assert.Equal("/ 500m", gl.maxDistanceText.Text);
		gm.distancePlayer = 500f;
		Engine.Frame();
		Assert.Equal("/ 1000m", gl.maxDistanceText.Text);
		Assert.Equal("Level 1 Completed!", gl.levelCompleted.levelComplete.GetComponent<SpriteText>().Text);
		// A Single race has no rival, so the position status stays hidden.
		Assert.False(gl.levelCompleted.status.gameObject.activeSelf);
		// Jumping to 1600 crosses 1000 and 1500, but each frame completes only one level. The
		// first frame shows level 2 with the next at 1500, and two more frames bring level 3 and
		// the 2000 target.
		gm.distancePlayer = 1600f;
		Engine.Frame();
		Assert.Equal("Next Level : 1500m", gl.levelCompleted.nextLevel.GetComponent<SpriteText>().Text);
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("/ 2000m", gl.maxDistanceText.Text);
		Assert.Equal("Level 3 Completed!", gl.levelCompleted.levelComplete.GetComponent<SpriteText>().Text);
		// The banners pay nothing without a rival.
		Assert.Equal(0, gm.cash);
	}

	[Fact]
	public void Levels_AgainstARivalTheBannerPaysForThePosition()
	{
		if (Isolated()) return;
		Race(RaceMode.Battle);
		Do("wait 10");
		Assert.True(Ghost.instance.transform.position.z > Z);
		gm.distancePlayer = 500f;
		Engine.Frame();
		// Being behind the rival at the 500 banner pays 10 coins for 2nd.
		Assert.Equal("2nd Position (+10 Coins)", gl.levelCompleted.status.Text);
		Assert.Equal(10, gm.cash);
		// Five past the rival, the 1000 banner pays 100 for 1st.
		DriveTo(Ghost.instance.GhostDistance() + 5);
		int cash = gm.cash;
		gm.distancePlayer = 1000f;
		Engine.Frame();
		Assert.Equal("1st Position (+100 Coins)", gl.levelCompleted.status.Text);
		Assert.Equal(cash + 100, gm.cash);
		Assert.Equal("" + (gm.cash + gm.balance), gl.coinText.Text);
	}

	string GhostFile(int level)
	{
		// Ghost runs are files named ghost<level>.txt in the persistent data folder; World1 uses
		// level 0.
		return Path.Combine(Application.persistentDataPath, "ghost" + level + ".txt");
	}

	[Fact]
	public void Ghost_ANewBestIsSavedAndRacedOnItsVehicle()
	{
		if (Isolated()) return;
		Race(RaceMode.Single, "World1", "Car=5");
		Do("wait 2", "hold MoveForwardButton 2", "wait 50");
		Assert.Equal(GameManager.LoseState.Fuel, gm.loseState);
		float end = Z;
		Assert.True(File.Exists(GhostFile(0)));
		// The new best writes the ghost file and records vehicle 5 as the ghost's vehicle.
		Assert.Equal(5, Pref("VehicleGhost0"));
		Race(RaceMode.Ghost);
		Assert.Contains("VERSUS SELF", Output);
		Assert.Equal("ghost5(Clone)", Ghost.instance.name);
		Assert.Equal(5, Ghost.instance.GetGhostType());
		// The Ghost race replays that run on vehicle 5, and the ghost's distance matches where the
		// run ended, to one decimal.
		Assert.Equal(end, Ghost.instance.GhostDistance(), 1);
	}

	[Fact]
	public void Ghost_NoNewBestNoSave()
	{
		if (Isolated()) return;
		// A saved best of 400 is not beaten here, so no ghost file is written and Distance0 stays
		// 400.
		Race(RaceMode.Single, "World1", "Distance0=400");
		Do("wait 2", "hold MoveForwardButton 2", "wait 50");
		Assert.Equal(GameManager.LoseState.Fuel, gm.loseState);
		Assert.False(File.Exists(GhostFile(0)));
		Assert.Equal(400, Pref("Distance0"));
		// no saved run, no vehicle for one: Ghost mode is a solo race
		Assert.Equal(-99, Pref("VehicleGhost0"));
		Race(RaceMode.Ghost);
		Do("wait 2");
		// The ghost is scaled to zero, so it doesn't show.
		Assert.Equal(Vector3.zero, Ghost.instance.transform.localScale);
	}

	[Fact]
	public void Rivals_AfterTheLastThePlayerRacesHisOwnGhost()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		// A recorded rival run is copied in as World1's ghost file before the Battle race.
		File.Copy(Path.Combine(System.AppContext.BaseDirectory, "data", "world1_rival0.ghost"), GhostFile(0));
		// With GhostEnemy0 at 8, the Battle race is expected to race the player's own ghost on its
		// saved vehicle 5.
		Race(RaceMode.Battle, "World1", "GhostEnemy0=8", "VehicleGhost0=5");
		Assert.Contains("Versus Best Ghosting", Output);
		Assert.Contains("VERSUS SELF", Output);
		Assert.Equal("ghost5(Clone)", Ghost.instance.name);
		Do("wait 5");
		DriveTo(Ghost.instance.GhostDistance() + 5);
		Assert.True(Ghost.instance.IsGhostDead());
		Do("wait 50");
		Assert.Contains("SAVE SELF GHOST!", Output);
		// Beating it saves the run as the new self ghost with vehicle index 0, while GhostEnemy0
		// stays 8.
		Assert.Equal(0, Pref("VehicleGhost0"));
		Assert.Equal(8, Pref("GhostEnemy0"));
	}

	[Fact]
	public void CheckLose_TheRivalReachingItsEndFirstIsALoss()
	{
		if (Isolated()) return;
		Race(RaceMode.Battle, "World1", "Gas0=15");
		// Waits in one-second steps, at most 60, until the rival's ghost reaches its end, with
		// Gas0 set to 15.
		for (int i = 0; i < 60 && !Ghost.instance.IsGhostDead(); i++)
			Do("wait 1");
		Assert.Contains("Lose : True", Output);
		// Passing the ghost after it has finished doesn't undo the loss.
		DriveTo(Ghost.instance.GhostDistance() + 5);
		Do("wait 80");
		Assert.True(gm.isDead);
		// The distance is saved as the truncated distancePlayer, the rival and ghost vehicle keys
		// are set to -99, and no ghost file is written.
		Assert.Equal((int)gm.distancePlayer, Pref("Distance0"));
		Assert.Equal(-99, Pref("GhostEnemy0"));
		Assert.Equal(-99, Pref("VehicleGhost0"));
		Assert.False(File.Exists(GhostFile(0)));
	}
}
