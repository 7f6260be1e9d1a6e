// Jobs 1-3 and 30: the logo and title splashes, the test-build time-out and the Android play-session bridge.
using UnityEngine;
using Xunit;

public class StartTests : T1Test
{
	[Fact]
	public void Job01_LogoSplash()
	{
		if (Isolated()) return;
		Boot();
		Assert.Contains("Social: Facebook ready", Output);
		Assert.Contains("Analytics: tracking started", Output);
		Assert.Contains("OnBillingConnected: Billing set up", Output);
		Do("wait 1.5");
		// The black cover fades to under 5% opacity within 1.5 seconds.
		Assert.True(Obj("BlackScreen").renderer.material.color.a < 0.05f);
		Do("wait 2.5");
		Assert.StartsWith("== Splash", Look());
		Assert.Contains("Banner: loaded", Output);
		// once the ads were removed the banner never starts
		Save("AdRemoved", 1);
		Boot();
		// Only output logged after this mark is searched for the banner.
		int mark = Output.Length;
		Do("wait 4");
		Assert.StartsWith("== Splash", Look());
		Assert.True(Database.adRemoved);
		Assert.DoesNotContain("Banner", Output.Substring(mark));
	}

	[Fact]
	public void Job02_TitleSplash()
	{
		if (Isolated()) return;
		Save("isReturned", 1);
		Boot("Splash");
		// Tapping the title with isReturned set goes to the tutorial, which sets ShowTut and
		// clears isReturned.
		Do("tap Title");
		Assert.StartsWith("== Tutorial", Look());
		Assert.Equal(1, Pref("ShowTut"));
		Assert.Equal(0, Pref("isReturned"));
		Boot("Splash");
		// The splash is still up at 4.8 seconds and gone by 5.2.
		Do("wait 4.8");
		Assert.StartsWith("== Splash", Look());
		Do("wait 0.4");
		Assert.StartsWith("== Garage", Look());
	}

	[Fact]
	public void Job03_TimeOut()
	{
		if (Isolated()) return;
		Save("ShowTut", 1);
		Boot();
		// Still in the garage at 590 seconds with no time-out, and timed out by 601.
		Do("wait 590");
		Assert.StartsWith("== Garage", Look());
		Assert.DoesNotContain("timed out", Look());
		Do("wait 11");
		Assert.Contains("TimeOutText: This test build has timed out", Look());
		// a release build switches the time-out off
		Database.isTestBuild = false;
		// The host is booted again after the flag change, so no time-out object is created.
		GameHost.Boot();
		Assert.Null(Obj("TimeOut"));
		Do("wait 601");
		Assert.DoesNotContain("timed out", Look());
	}

	[Fact]
	public void Job30_AndroidBridge()
	{
		if (Isolated()) return;
		// Both bridge calls return 0 and log the method they call.
		Assert.Equal(0, AndroidBridge.TrackPlaySession());
		Assert.Contains(".Bridge.TrackPlaySession()", Output);
		Assert.Equal(0, AndroidBridge.StopTrackPlaySession());
		Assert.Contains(".Bridge.StopTrackPlaySession()", Output);
		Assert.Contains("StopTrackPlaySession : 0", Output);
	}
}
