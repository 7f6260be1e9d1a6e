// The parts the race scenes are made of (JOBS.md 26, 28, 29): cameras, effects and ground detection.
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : RaceTest
{
	[Fact]
	public void Job26_Cameras()
	{
		if (Isolated()) return;
		Race(RaceMode.Battle);
		CamMarker cm = CamMarker.instance;
		Assert.True(cm.mainCamera.enabled);
		Assert.False(cm.introCamera.enabled);
		Assert.True(gl.topGUI.gameObject.activeSelf);
		Material sky = new Material(Shader.Find("Skybox"));
		cm.SetSkybox(sky);
		Assert.Same(sky, cm.mainCamera.GetComponent<Skybox>().material);
		// the cinematic sweeps while time stands still, then the race starts
		Transform cine = gm.cinematic.transform;
		Do("wait 1.6");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, cine.localPosition.x);
		Assert.InRange(cine.localPosition.y, 0.6f, 2.4f);
		Assert.Equal(180f, cine.localEulerAngles.y, 1);
		Do("wait 1");
		Assert.Equal(-4f, cine.localPosition.x);
		Assert.False(gl.buttonController.moveForwardButton.controlIsEnabled);
		Do("wait 1.2");
		Assert.False(cine.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gl.buttonController.moveForwardButton.controlIsEnabled);
		// SmoothFollow keeps the marker `distance` behind the body, looking at it; the main camera pulls out with speed
		DriveTo(60);
		SmoothFollow sf = cm.GetCameraFollow();
		Vector3 look = mc.body.position + new Vector3(0, sf.targetHeight, 0);
		Vector3 d = look - cm.transform.position;
		Assert.Equal(sf.distance, new Vector3(d.x, 0, d.z).magnitude, 2);
		Assert.True((cm.transform.forward - d.normalized).magnitude < 0.02f);
		Assert.True(cm.mainCamera.transform.localPosition.x > 20);
		// CameraFollow tracks its target along z within its margin, x kept, y clamped
		CameraFollow cf = (CameraFollow)Object.FindObjectOfType(typeof(CameraFollow));
		cf.target = mc.body.transform;
		cf.maxXAndY = new Vector2(100000, 2);
		Do("wait 0.5");
		Assert.InRange(cf.transform.position.z - Z, -cf.xMargin - 1, cf.xMargin + 1);
		Assert.True(cf.transform.position.y <= 2);
	}

	[Fact]
	public void Job28_Effects()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		// FadeFromBlack clears the black screen; ThrottlePitch sweeps the engine's pitch once, then goes
		Renderer black = gl.blackScreen.renderer;
		AudioSource engine = mc.body.audio;
		Assert.True(black.material.color.a > 0.9f);
		Do("wait 0.48");
		Assert.True(engine.pitch > 2.9f);
		Do("wait 0.8");
		Assert.Equal(0f, black.material.color.a, 2);
		Assert.Equal(1f, engine.pitch);
		Assert.False(mc.isPitching);
		Assert.Null(Object.FindObjectOfType(typeof(ThrottlePitch)));
		// RotateForever turns the coins, ScrollingUVs moves the sky, CombineChildren merged the hills
		Transform coin = Pieces()[0].coins[0].transform;
		float a = coin.localEulerAngles.y;
		ScrollingUVs uv = (ScrollingUVs)Object.FindObjectOfType(typeof(ScrollingUVs));
		Vector2 o = uv.renderer.material.GetTextureOffset(uv.textureName);
		Do("wait 1");
		Assert.Equal(90f, Turn(a, coin.localEulerAngles.y), 1);
		Assert.Equal(uv.uvAnimationRate.x, uv.renderer.material.GetTextureOffset(uv.textureName).x - o.x, 3);
		CombineChildren cc = (CombineChildren)Object.FindObjectOfType(typeof(CombineChildren));
		Mesh merged = cc.GetComponent<MeshFilter>().mesh;
		MeshFilter[] parts = cc.GetComponentsInChildren<MeshFilter>().Where(f => f.gameObject != cc.gameObject).ToArray();
		Assert.Equal(parts.Sum(f => f.sharedMesh.vertices.Length), merged.vertices.Length);
		Assert.True(cc.renderer.enabled);
		Assert.All(parts, f => Assert.False(f.renderer.enabled));
		// Blinking: the fuel warning blinks
		gm.gas = 10;
		Do("wait 0.1");
		bool on = gl.fuelLow.renderer.enabled;
		Do("wait 0.5");
		Assert.NotEqual(on, gl.fuelLow.renderer.enabled);
		// ConfettiParticle: fireworks alternate between its two bursts, somewhere on screen, until stopped
		ConfettiParticle cp = gl.confettiManager;
		cp.PlayFireworks();
		Do("wait 0.6");
		Assert.True(cp.confettiExplosion1.isPlaying && cp.confettiExplosion2.isPlaying);
		Assert.InRange(cp.confettiExplosion1.transform.localPosition.x, -Screen.width * 0.4f, Screen.width * 0.4f);
		cp.StopExplosions();
		Assert.False(cp.confettiExplosion1.isPlaying || cp.confettiExplosion2.isPlaying);
		// BlobShadowFollow: once the race is over the shadow follows the body
		Do("wait 2");
		Assert.True(gm.isDead);
		mc.body.transform.position += new Vector3(0, 5, 3);
		Do("wait 0.1");
		Assert.Equal(mc.body.transform, mc.blobShadow.GetComponent<BlobShadowFollow>().target);
		Assert.Equal(mc.body.position, mc.blobShadow.position);
	}

	[Fact]
	public void Job29_GroundDetection()
	{
		if (Isolated()) return;
		Race(RaceMode.Single);
		Do("wait 2");
		GroundDetection[] wheels = mc.GetComponentsInChildren<GroundDetection>();
		foreach (GroundDetection w in wheels)
			w.Create(gm.player);
		Do("wait 0.1");
		Assert.All(mc.groundDetect, g => Assert.True(g.onGround));
		Assert.True(mc.isGround);
		Assert.True(GroundDetection.IsAllWheelOnTerrain(gm.player));
		mc.body.transform.position += new Vector3(0, 10, 0);
		Do("wait 0.1");
		Assert.All(mc.groundDetect, g => Assert.False(g.onGround));
		Assert.False(mc.isGround);
		Assert.False(GroundDetection.IsAllWheelOnTerrain(gm.player));
		Assert.False(wheels[0].IsOnTerrain);
		Do("wait 3");
		Assert.True(mc.isGround);
		Assert.True(GroundDetection.IsAllWheelOnTerrain(gm.player));
	}
}
