// The online race (JOBS.md 24) against the other player that the Photon server stand-in plays, and its win and lose decisions.
using UnityEngine;
using Xunit;

public class OnlineTests : RaceTest
{
	// From the garage: 1000 coins, online, then the quick race.
	void Lobby()
	{
		Boot("Garage");
		PlayerPrefs.SetInt("Cash", 1000);
		Engine.LoadLevel("Garage");
		Do("wait 1", "tap Next", "wait 1", "tap Next", "wait 1", "tap Next", "wait 1", "tap Connect", "wait 1", "tap ModeMultiplayer", "wait 1");
	}

	// The quick race, where this player opened the room: the other one joins, sends his vehicle and is ready.
	void Start(int vehicle = 6)
	{
		Lobby();
		Do("remote join", "remote rpc VehicleInfo " + vehicle, "remote rpc ClientReady", "remote spawn NetworkObserver", "wait 4");
	}

	[Fact]
	public void Job24_OnlineRace()
	{
		if (Isolated()) return;
		Lobby();
		Assert.Equal("World1", Application.loadedLevelName);
		Assert.True(gl.multiPlayerCam.activeSelf);
		Assert.Contains("rpc VehicleInfo 0", PhotonServer.log);
		Do("remote join", "remote rpc VehicleInfo 6", "remote rpc ClientReady", "wait 0.1");
		Assert.False(PhotonNetwork.room.open);
		Assert.False(PhotonNetwork.room.visible);
		Assert.False(gl.multiPlayerCam.activeSelf);
		Assert.Equal("ghost6(Clone)", Ghost.instance.name);
		Assert.Equal(900, gm.balance);
		Assert.DoesNotContain("RoomName", Look());
		// his moves show on the Ghost; he crashes ahead: a challenge, passing him wins
		Do("remote spawn NetworkObserver", "remote move 30 0", "wait 4");
		Assert.Equal(30f, Ghost.instance.transform.position.z, 0);
		Do("remote dead", "wait 0.5");
		Assert.Equal("Beat your enemy at 30m!", gl.levelCompleted.beatChallenge.GetComponent<SpriteText>().Text);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, gl.retryBt.controlState);
		Assert.False(gm.isFinish);
		DriveTo(32);
		Assert.True(gm.isFinish);
		Assert.True(gl.confettiManager.confettiRain.isPlaying);
		Do("wait 8");
		Assert.True(gl.endVisual[2].activeSelf);
		Assert.Equal("Reward : 300coins", gl.rewardFin.Text);
		Assert.Equal(900 + gm.cash, Pref("Cash"));
		Assert.True(gm.cash >= 300);
	}

	// the saved coins go into the race less the fee
	[Fact]
	public void Online_APrivateRoomShowsItsName()
	{
		if (Isolated()) return;
		Boot("Garage");
		PlayerPrefs.SetInt("Cash", 500);
		Engine.LoadLevel("Garage");
		Do("tap Next", "tap Next", "tap Next", "tap Connect", "wait 1", "remote room World1 duel", "tap ModePvp", "type duel", "tap Create/Join", "wait 4");
		Assert.Equal(400, gm.balance);
		Assert.Equal("World1", Application.loadedLevelName);
		Assert.Contains("rpc ClientReady", PhotonServer.log);
		Assert.Contains("RoomName: duel", Look());
		Assert.True(PhotonNetwork.room.open);
	}

	// his crash or his leaving while behind me
	[Theory]
	[InlineData("remote dead")]
	[InlineData("remote leave")]
	public void Beating_HisEndBehindMeWinsAtOnce(string end)
	{
		if (Isolated(end)) return;
		Start();
		Do("remote move 3 0");
		DriveTo(20);
		Do(end, "wait 0.1");
		Assert.True(gm.isFinish);
		Assert.DoesNotContain("BeatChallenge", Output);
		Assert.True(Ghost.instance.IsGhostDead());
		Do("wait 0.4");
		Assert.Equal(0.1f, Time.timeScale, 2);
		Do("wait 6");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gl.endVisual[2].activeSelf);
	}

	[Fact]
	public void Lose_CrashingFirstPaysTheLoserReward()
	{
		if (Isolated()) return;
		Start();
		Do("remote move 40 0", "hold MoveReverseButton 4", "wait 5");
		Assert.Equal(GameManager.LoseState.Drown, gm.loseState);
		Assert.True(gl.endVisual[3].activeSelf);
		Assert.Equal("Reward : 50coins", gl.rewardFin.Text);
		Assert.Equal(900 + 50 + 0, Pref("Cash"));
		Assert.True((bool)PhotonServer.localState[2]);
	}

	[Fact]
	public void BeatChallenge_HisLeavingAheadOfMeIsAChallenge()
	{
		if (Isolated()) return;
		Start();
		Do("remote move 60 0", "wait 1", "remote leave", "wait 0.1");
		Assert.True(gl.dialogDisconnected.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.InRange(Get<float>(gm, "challengeTarget"), 59, 60);
		Assert.Equal("Beat your enemy at " + (int)Get<float>(gm, "challengeTarget") + "m!", gl.levelCompleted.beatChallenge.GetComponent<SpriteText>().Text);
		Do("tap DialogDisconnectedOK");
		Assert.Equal(1f, Time.timeScale);
		DriveTo(40);
		Assert.False(gm.isFinish);
		DriveTo(62);
		Assert.True(gm.isFinish);
	}
}
