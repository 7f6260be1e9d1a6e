// Host: the ten vehicle prefabs (car index 0-9; 5 and 6 are motorbikes) and the ghost prefabs EnemyManager spawns.
using UnityEngine;

public static class Vehicles
{
	static GameObject[] cars = new GameObject[10], ghosts = new GameObject[10];
	static GameObject dust, smoke, blob;

	public static bool IsBike(int idx)
	{
		return idx == 5 || idx == 6;
	}

	// Prefabs live until Engine.Reset destroys them; a destroyed prefab compares equal to null, so it is rebuilt.
	public static GameObject Car(int idx)
	{
		if (cars[idx] == null)
			cars[idx] = Engine.MakePrefab(MakeCar(idx));
		return cars[idx];
	}

	public static GameObject Ghost(int idx)
	{
		if (ghosts[idx] == null)
			ghosts[idx] = Engine.MakePrefab(MakeGhost(idx));
		return ghosts[idx];
	}

	// The rider's shadow that Motorcycle_Controller.Dead drops under the ragdoll (GameManager.blobPlayer).
	public static GameObject BlobPlayer()
	{
		if (blob == null)
		{
			blob = Build.Obj("blob_player", null, Vector3.zero);
			Build.Add<MeshRenderer>(blob);
			Build.Add<BlobShadowFollow>(blob);
			Engine.MakePrefab(blob);
		}
		return blob;
	}

	public static PhysicMaterial[] Materials()
	{
		PhysicMaterial[] m = new PhysicMaterial[17];
		for (int i = 0; i < 17; i++)
		{
			m[i] = new PhysicMaterial();
			m[i].staticFriction = 1f + i * 0.1f;
		}
		return m;
	}

	static GameObject Particles(ref GameObject cache, string name)
	{
		if (cache == null)
		{
			cache = Build.Obj(name, null, Vector3.zero);
			Build.Add<ParticleSystem>(cache);
			Engine.MakePrefab(cache);
		}
		return cache;
	}

	static int Layer(GameObject go, string layer)
	{
		return go.layer = LayerMask.NameToLayer(layer);
	}

	static float Radius(int idx)
	{
		return IsBike(idx) ? 0.45f : 0.55f;
	}

	// Body axes: the body is turned Euler(0,-90,0), so its local x points along the track (world z) and a pitch
	// shows in euler z, as the flip checks read it. Wheels rest on y = 0 when the root is at the origin.
	static GameObject MakeCar(int idx)
	{
		bool bike = IsBike(idx);
		float r = Radius(idx), half = bike ? 0.95f : 1.2f;
		GameObject root = Build.Obj("vehicle" + idx, null, Vector3.zero);
		Motorcycle_Controller mc = Build.Add<Motorcycle_Controller>(root);
		Build.Add<Player>(root);
		RagdollReference rag = Build.Add<RagdollReference>(root);

		GameObject body = Build.Obj("body", root.transform, Vector3.zero);
		body.transform.localEulerAngles = new Vector3(0, -90, 0);
		Layer(body, "Vehicle");
		mc.body = Build.Add<Rigidbody>(body);
		mc.body.mass = 20f;
		mc.body.drag = 0.5f;
		CapsuleCollider cap = Build.Add<CapsuleCollider>(body);
		cap.center = new Vector3(0, r + 0.55f, 0);
		cap.radius = 0.45f;
		cap.height = 0.9f;
		cap.direction = 1;
		AudioSource engine = Build.Sound(body, bike ? "bike_engine" : "car_engine", 1f);
		engine.loop = true;
		engine.playOnAwake = true;
		Build.Add<VehicleContact>(body);
		Build.Add<MeshRenderer>(body);

		GameObject driver = Driver(body.transform, r, rag);
		rag.vehicleRigidbodies = new Rigidbody[] { mc.body };

		// the rider's crash collider sticks out above the body: upside down it touches the ground first
		GameObject riderCol = Build.Box("rider_collider", body.transform, new Vector3(-0.2f, r + 1.55f, 0), new Vector3(0.6f, 0.6f, 0.6f));
		Layer(riderCol, "RiderCollider");
		Build.Add<VehicleContact>(riderCol).rider = true;

		mc.rearFork = Fork("rear_fork", body.transform, -half, r);
		mc.frontFork = Fork("front_fork", body.transform, half, r);
		if (idx == 2)
			mc.middleFork = Fork("middle_fork", body.transform, 0, r);
		mc.rearWheel = Wheel("rear_wheel", mc.rearFork, r);
		mc.frontWheel = Wheel("front_wheel", mc.frontFork, r);
		mc.groundDetect = new GroundDetect[] { mc.rearWheel.GetComponent<GroundDetect>(), mc.frontWheel.GetComponent<GroundDetect>() };

		// the box that takes the wheels' place once the vehicle is wrecked (off until then)
		GameObject wreck = Build.Box("wheels_collider", body.transform, new Vector3(0, r, 0), new Vector3(0.8f, 2 * r, 2 * half + 2 * r));
		Layer(wreck, "Vehicle");
		mc.wheelColliders = new Collider[] { wreck.GetComponent<Collider>() };

		mc.centerOfMass = Build.Obj("center_of_mass", body.transform, new Vector3(0, r + 0.2f, 0)).transform;
		mc.exhaust = Build.Obj("exhaust", body.transform, new Vector3(-half - 0.3f, r + 0.2f, 0)).transform;
		mc.dust = Particles(ref dust, "dust");
		mc.smoke = Particles(ref smoke, "smoke");
		GameObject shadow = Build.Obj("blob_shadow", root.transform, Vector3.zero);
		Build.Add<MeshRenderer>(shadow);
		mc.blobShadow = shadow.transform;

		mc.carIdx = idx;
		mc.formFactor = bike ? Motorcycle_Controller.form.MOTORBIKE : Motorcycle_Controller.form.CAR;
		mc.wheelDriveType = idx == 3 || idx == 4 || idx == 9 ? Motorcycle_Controller.eWheelDriveType.FOUR_WD : Motorcycle_Controller.eWheelDriveType.REAR_WD;
		mc.canReverse = true;
		mc.inAirRotationSpeed = bike ? 12f : 10f;
		mc.inGroundRotationSpeed = 2f;
		mc.brakeTorque = 100f;
		mc.reverseTorque = 20f;
		mc.brakeConstant = 5f;
		mc.maxReverseDriveWheelVelocity = 20f;
		mc.wheelieStrength = 15f;
		mc.pitchVelocity = 1f;
		mc.minPitch = 1f;
		mc.maxPitch = 2.2f;
		return root;
	}

	static Transform Fork(string name, Transform body, float x, float r)
	{
		GameObject fork = Build.Obj(name, body, new Vector3(x, r, 0));
		Build.Add<Rigidbody>(fork).mass = 1f;
		Build.Add<HingeJoint>(fork);
		return fork.transform;
	}

	static Transform Wheel(string name, Transform parent, float r)
	{
		GameObject w = Build.Obj(name, parent, Vector3.zero);
		Layer(w, "Wheel");
		Build.Add<SphereCollider>(w).radius = r;
		Build.Add<Rigidbody>(w).mass = 2f;
		Build.Add<GroundDetect>(w);
		Build.Add<GroundDetection>(w);
		Build.Add<MeshRenderer>(w);
		return w.transform;
	}

	// A ghost is the body's look without physics: its root plays the recorded body, so it is laid out like the body.
	// Its Rigidbodies are kinematic until the ragdoll lets them fall.
	static GameObject MakeGhost(int idx)
	{
		float r = Radius(idx), half = IsBike(idx) ? 0.95f : 1.2f;
		GameObject root = Build.Obj("ghost" + idx, null, Vector3.zero);
		Ghost g = Build.Add<Ghost>(root);
		RagdollReference rag = Build.Add<RagdollReference>(root);
		Rigidbody rb = Build.Add<Rigidbody>(root);
		rb.isKinematic = true;
		rb.mass = 20f;
		Build.Add<MeshRenderer>(root);
		foreach (string w in new string[] { "rear_wheel", "front_wheel" })
		{
			GameObject wheel = Build.Obj(w, root.transform, new Vector3(w == "rear_wheel" ? -half : half, r, 0));
			Layer(wheel, "Wheel");
			Build.Add<SphereCollider>(wheel).radius = r;
			Build.Add<MeshRenderer>(wheel);
		}
		GameObject driver = Driver(root.transform, r, rag);
		rag.colliders[0].enabled = false;
		rag.vehicleRigidbodies = new Rigidbody[] { rb };
		g.driver = driver.transform;
		g.smokePS = Build.Add<ParticleSystem>(Build.Obj("smoke", root.transform, new Vector3(-half - 0.3f, r + 0.2f, 0)));
		return root;
	}

	// the driver: Animation, the bone the camera follows after a crash, and its ragdoll collider
	static GameObject Driver(Transform parent, float r, RagdollReference rag)
	{
		GameObject driver = Build.Obj("driver", parent, new Vector3(-0.2f, r + 0.8f, 0));
		Build.Add<Animation>(driver);
		GameObject bone = Build.Obj("Driver_Bip001", driver.transform, new Vector3(0, 0.3f, 0));
		Layer(bone, "Rider");
		BoxCollider col = Build.Add<BoxCollider>(bone);
		col.size = new Vector3(0.5f, 0.9f, 0.5f);
		col.isTrigger = true;
		Build.Add<Rigidbody>(bone).isKinematic = true;
		rag.colliders = new Collider[] { col };
		return driver;
	}
}
