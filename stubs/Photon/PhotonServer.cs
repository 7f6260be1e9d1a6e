// Stands in for the Photon server (rooms, matchmaking, relaying) in this process, and plays the other online player,
// who is driven only from outside: the host's `remote` commands and tests.
using System;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
	public static readonly List<Room> rooms = new List<Room>();
	public static PhotonPlayer remote;
	public static bool refuse;
	public static object[] localState;
	public static readonly List<string> log = new List<string>();
	static Vector3 remotePosition;
	static bool remoteDead;
	static Dictionary<string, int> remoteViews = new Dictionary<string, int>();
	static int roomCount;

	public static void Reset()
	{
		rooms.Clear();
		remote = null;
		refuse = false;
		localState = null;
		log.Clear();
		remoteViews.Clear();
		remotePosition = Vector3.zero;
		remoteDead = false;
		roomCount = 0;
		PhotonNetwork.Reset();
	}

	public static Room RemoteRoom
	{
		get { return remote == null ? null : rooms.Find(r => r.players.Contains(remote)); }
	}

	static Room LocalRoom
	{
		get { return rooms.Find(r => r.players.Contains(PhotonNetwork.local)); }
	}

	// Opens a room and puts the other player in it: a quick-race room ("L" = level, "R" = true, named by the server)
	// when name is null, else a private room of that name ("R" = false). level is GarageManager's index (0 = World1).
	public static bool RemoteCreateRoom(int level, string name = null)
	{
		Room r = Create(name, true, true, 2, new Hashtable() { { "L", level }, { "R", name == null } });
		if (r == null)
			return false;
		RemoteLeave();
		Join(r, remote = new PhotonPlayer(false));
		return true;
	}

	// The other player joins the room the local player is in.
	public static bool RemoteJoin()
	{
		Room r = LocalRoom;
		if (r == null || !r.open || r.full || r == RemoteRoom)
			return false;
		RemoteLeave();
		Join(r, remote = new PhotonPlayer(false));
		PhotonPlayer p = remote;
		PhotonNetwork.Post(() => Engine.Broadcast("OnPhotonPlayerConnected", p));
		return true;
	}

	// PhotonNetwork.Instantiate on the other player's side: the local player gets a copy owned by him.
	public static bool RemoteSpawn(string prefab)
	{
		Room r = RemoteRoom;
		if (r == null)
			return false;
		int id = remoteViews[prefab] = ++PhotonNetwork.lastViewId;
		PhotonPlayer p = remote;
		Send(r, () => PhotonNetwork.Spawn(prefab, remotePosition, Quaternion.identity, p, id));
		return true;
	}

	// An RPC from the other player's "NetworkManager" view (spawned first if he has none), buffered in the room
	// like the game's OthersBuffered. Arguments are passed as given (VehicleInfo takes an int).
	public static bool RemoteRpc(string method, params object[] args)
	{
		if (RemoteRoom == null)
			return false;
		if (!remoteViews.ContainsKey("NetworkManager"))
			RemoteSpawn("NetworkManager");
		int id = remoteViews["NetworkManager"];
		Send(RemoteRoom, () =>
		{
			PhotonView v = PhotonNetwork.View(id);
			if (v != null)
				v.Run(method, args);
		});
		return true;
	}

	// The other player's state, sent ten times a second to his observed views in the order NetworkMovement
	// reads it: position (x 0), rotation (identity), dead.
	public static void RemoteMove(float z, float y)
	{
		remotePosition = new Vector3(0f, y, z);
	}

	public static void RemoteDead()
	{
		remoteDead = true;
	}

	internal static object[] RemoteState()
	{
		return new object[] { remotePosition, Quaternion.identity, remoteDead };
	}

	// The other player leaves his room; the local player, if there, gets OnPhotonPlayerDisconnected and loses his objects.
	public static bool RemoteLeave()
	{
		Room r = RemoteRoom;
		if (r == null)
			return false;
		PhotonPlayer p = remote;
		Leave(p);
		r.buffer.Clear();
		if (r == LocalRoom)
			PhotonNetwork.Post(() =>
			{
				Engine.Broadcast("OnPhotonPlayerDisconnected", p);
				foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
					if (v.owner == p)
						UnityEngine.Object.Destroy(v.gameObject);
			});
		remote = null;
		remoteViews.Clear();
		remotePosition = Vector3.zero;
		remoteDead = false;
		return true;
	}

	// The server drops the local client (lost connection).
	public static void Drop()
	{
		PhotonNetwork.Post(PhotonNetwork.Disconnect);
	}

	static void Send(Room r, Action a)
	{
		r.buffer.Add(a);
		if (r == LocalRoom)
			PhotonNetwork.Post(a);
	}

	internal static Room Find(string name)
	{
		return rooms.Find(r => r.name == name);
	}

	internal static Room Create(string name, bool visible, bool open, int maxPlayers, Hashtable props)
	{
		if (name != null && Find(name) != null)
			return null;
		Room r = new Room() { name = name ?? "room" + (++roomCount), visible = visible, open = open, maxPlayers = maxPlayers, customProperties = props ?? new Hashtable() };
		rooms.Add(r);
		return r;
	}

	internal static void Join(Room r, PhotonPlayer p)
	{
		p.ID = ++r.lastId;
		r.players.Add(p);
	}

	internal static void Leave(PhotonPlayer p)
	{
		Room r = rooms.Find(x => x.players.Contains(p));
		if (r == null)
			return;
		r.players.Remove(p);
		if (r.players.Count == 0)
			rooms.Remove(r);
	}

	internal static bool Matches(Room r, Hashtable expected)
	{
		foreach (KeyValuePair<object, object> kv in expected)
			if (!Equals(r.customProperties[kv.Key], kv.Value))
				return false;
		return true;
	}
}
