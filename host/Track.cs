// Host: each world's track pieces (plain floor blocks, lower steps to fly off, coins, fuel cans, water),
// the blocker behind the track, and the Resources prefabs the race loads (World 5 bark and bridge, Photon objects).
using System.Collections.Generic;
using UnityEngine;

public static class Track
{
	public const string BarkPath = "Prefabs/_InGame/_Terrains/_World_05/05_bark";
	public const string BridgePath = "Prefabs/_InGame/_Track/_obstacles/bridge";

	// Piece order per world (index 5: the tutorial). S start (water behind it), F flat, G fuel can, D<n> the next
	// piece starts n m lower, L logs over water, B bridge over water, T the tutorial's course.
	static readonly string[][] Plans = {
		new string[] { "S", "F", "D2", "G", "D3", "F", "D2", "F", "G", "D4", "F", "D3", "F", "D2", "G", "D3" },
		new string[] { "S", "D2", "F", "D3", "G", "D5", "F", "D2", "F", "G", "D3", "F", "D6", "F", "G", "D2" },
		new string[] { "S", "F", "D3", "G", "D6", "F", "D2", "F", "D20", "G", "F", "D3", "F", "D2", "G", "D4" },
		new string[] { "S", "D3", "F", "G", "D6", "F", "D3", "F", "D60", "G", "F", "D4", "F", "D3", "G", "D2" },
		new string[] { "S", "F", "D2", "L", "G", "D3", "B", "F", "D2", "L", "G", "D4", "B", "F", "D3", "G" },
		new string[] { "T", "F", "D2", "G", "F", "D3", "F", "G" }
	};
	static GameObject[][] prefabs = new GameObject[6][];
	static Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

	// GameManager.modul: the pieces in track order, prefabs shared by name.
	public static GameObject[] Modul(int world)
	{
		if (prefabs[world] == null || prefabs[world][0] == null)
		{
			string[] plan = Plans[world];
			prefabs[world] = new GameObject[plan.Length];
			for (int i = 0; i < plan.Length; i++)
				prefabs[world][i] = Piece((world == 5 ? "Tutorial" : "World" + (world + 1)) + "_" + plan[i], plan[i]);
		}
		return prefabs[world];
	}

	// ObjectPool.objectPrefabs: each distinct piece once, then "TrackBlocking".
	public static GameObject[] PoolPrefabs(int world)
	{
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject p in Modul(world))
			if (!list.Contains(p))
				list.Add(p);
		list.Add(Prefab("TrackBlocking", () => Floor("TrackBlocking", null, -1, 0, 10).transform.parent.gameObject));
		return list.ToArray();
	}

	// Registers the paths Resources.Load and PhotonNetwork.Instantiate ask for.
	public static void RegisterResources()
	{
		Resources.Register(BarkPath, Prefab("05_bark", () => Skin(Layered(Build.Box("05_bark", null, Vector3.zero, new Vector3(12, 1, 2.05f)), "Bark").transform, new Vector3(0, 0.5f, 0), 2.05f)));
		Resources.Register(BridgePath, Prefab("bridge", () => Skin(Build.Box("bridge", null, Vector3.zero, new Vector3(12, 1, 20)).transform, new Vector3(0, 0.5f, 0), 20)));
		Resources.Register("NetworkManager", Prefab("NetworkManager", () =>
		{
			GameObject go = Build.Obj("NetworkManager", null, Vector3.zero);
			Build.Add<PhotonView>(go);
			Build.Add<GameNetworkManager>(go);
			return go;
		}));
		Resources.Register("NetworkObserver", Prefab("NetworkObserver", () =>
		{
			GameObject go = Build.Obj("NetworkObserver", null, Vector3.zero);
			PhotonView view = Build.Add<PhotonView>(go);
			view.observed = Build.Add<NetworkMovement>(go);
			return go;
		}));
	}

	static GameObject Prefab(string key, System.Func<GameObject> make)
	{
		GameObject p;
		if (!made.TryGetValue(key, out p) || p == null)
			made[key] = p = Engine.MakePrefab(make());
		return p;
	}

	static GameObject Layered(GameObject go, string layer)
	{
		go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	// A floor block from z0 to z1 whose top is at y = top; deep enough to be a wall below any ledge. Its ground stays
	// "Untagged" for GroundDetect; a thin trigger skin on top is the "Terrain" GroundDetection's rays look for.
	static GameObject Floor(string name, Transform piece, float z0, float z1, float top)
	{
		if (piece == null)
			piece = Build.Obj(name, null, Vector3.zero).transform;
		Skin(piece, new Vector3(0, top, (z0 + z1) / 2), z1 - z0);
		return Build.Box("floor", piece, new Vector3(0, top - 40, (z0 + z1) / 2), new Vector3(12, 80, z1 - z0));
	}

	static GameObject Skin(Transform parent, Vector3 top, float len)
	{
		Trigger("terrain", parent, top + new Vector3(0, 0.01f, 0), new Vector3(12, 0.02f, len)).tag = "Terrain";
		return parent.gameObject;
	}

	static GameObject Trigger(string name, Transform piece, Vector3 pos, Vector3 size)
	{
		GameObject go = Build.Box(name, piece, pos, size);
		go.GetComponent<Collider>().isTrigger = true;
		return go;
	}

	static void Water(Transform piece, float z0, float z1, float bottom)
	{
		Floor("pit", piece, z0, z1, bottom);
		Layered(Trigger("water", piece, new Vector3(0, bottom + 2.1f, (z0 + z1) / 2), new Vector3(12, 4.2f, z1 - z0)), "Water");
	}

	static GameObject Coin(ObjectReference o, float z, float y, int value)
	{
		GameObject c = Build.Obj("coin" + value, o.transform, new Vector3(0, y, z));
		Layered(c, "Coin").tag = "Coin" + value;
		Build.Add<SphereCollider>(c).isTrigger = true;
		Build.Add<MeshRenderer>(c);
		o.coins.Add(c);
		return c;
	}

	static void Coins(ObjectReference o, float z)
	{
		for (int i = 0; i < 4; i++)
			Coin(o, z + i * 2.5f, 1.1f, 1);
		Coin(o, z + 10, 1.1f, 5);
	}

	static void Gas(ObjectReference o, float z, float y)
	{
		GameObject g = Build.Obj("item_gas", o.transform, new Vector3(0, y, z));
		Layered(g, "Gas").tag = "Gas";
		SphereCollider s = Build.Add<SphereCollider>(g);
		s.isTrigger = true;
		s.radius = 0.6f;
		Build.Add<MeshRenderer>(g);
		o.gas = g.transform;
	}

	static GameObject Piece(string name, string kind)
	{
		GameObject go;
		if (made.TryGetValue(name, out go) && go != null)
			return go;
		go = Build.Obj(name, null, Vector3.zero);
		Transform t = go.transform;
		ObjectReference o = Build.Add<ObjectReference>(go);
		float len = 40, end = 0;
		switch (kind[0])
		{
			case 'S':
				// reversing off the back of the start falls into water
				Floor(name, t, -8, len, 0);
				Water(t, -20, -8, -5);
				Floor(name, t, -22, -20, 10);
				Coins(o, 15);
				break;
			case 'L':
				Floor(name, t, 0, 12, 0);
				Water(t, 12, 28, -6);
				for (float z = 13; z < 28; z += 2)
					o.barks.Add(Build.Obj("bark", t, new Vector3(0, -0.5f, z)).transform);
				Floor(name, t, 28, len, 0);
				Coins(o, 29);
				break;
			case 'B':
				Floor(name, t, 0, 10, 0);
				Water(t, 10, 30, -6);
				o.bridge = Build.Obj("bridge", t, new Vector3(0, -0.5f, 20)).transform;
				Floor(name, t, 30, len, 0);
				Coins(o, 14);
				break;
			case 'T':
				// forward to the reverse trigger, back over the fuel can behind the start, forward off the ledge through the airtime trigger
				// the ledge is high: after OK the bike falls for longer than the fade to the garage takes
				len = 260;
				end = -14;
				Floor(name, t, -42, -40, 10);
				Floor(name, t, -40, 60, 0);
				Gas(o, 1, 1.1f);
				Trigger("go_backward_tutorial_trigger", t, new Vector3(0, 2, 30), new Vector3(12, 8, 2));
				Floor(name, t, 60, len, end);
				Trigger("go_airtime_tutorial_trigger", t, new Vector3(0, 1.2f, 65), new Vector3(12, 2, 6));
				Trigger("go_finish_tutorial_trigger", t, new Vector3(0, end + 4, 200), new Vector3(12, 8, 2));
				break;
			default:
				Floor(name, t, 0, len, 0);
				Coins(o, 8);
				if (kind[0] == 'G')
					Gas(o, 26, 1.1f);
				if (kind[0] == 'D')
				{
					// the next piece starts lower: a big coin waits just past the edge
					end = -float.Parse(kind.Substring(1));
					Coin(o, len + 4, 1f, 10);
				}
				break;
		}
		o.modulEnd = Build.Obj("modul_end", t, new Vector3(0, end, len)).transform;
		made[name] = go;
		return Engine.MakePrefab(go);
	}
}
