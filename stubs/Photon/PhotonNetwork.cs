// Stands in for Photon Unity Networking's PhotonNetwork client (classic PUN); it talks to the in-process PhotonServer.
using System;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	internal static PeerState state;
	internal static Room inRoom;
	internal static PhotonPlayer local;
	internal static List<Action> inbox = new List<Action>();
	internal static bool loading;
	internal static int lastViewId;
	static PhotonHandler handler;

	public static bool autoJoinLobby = true;
	public static PeerState connectionStateDetailed { get { return state; } }
	public static bool connected { get { return state >= PeerState.ConnectedToMaster; } }
	public static ConnectionState connectionState { get { return connected ? ConnectionState.Connected : ConnectionState.Disconnected; } }
	public static PhotonPlayer player { get { return local; } }
	public static Room room { get { return inRoom; } }
	public static PhotonPlayer[] playerList { get { return inRoom == null ? new PhotonPlayer[0] : inRoom.players.ToArray(); } }
	public static bool isMasterClient { get { return inRoom != null && inRoom.players.Count > 0 && inRoom.players[0] == local; } }

	static PhotonNetwork()
	{
		Reset();
	}

	internal static void Reset()
	{
		state = PeerState.PeerCreated;
		inRoom = null;
		local = new PhotonPlayer(true);
		inbox.Clear();
		loading = false;
		lastViewId = 0;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != PeerState.PeerCreated)
			return false;
		state = PeerState.ConnectingToMasterserver;
		Post(() =>
		{
			// No server is contacted here, unlike PUN: the refuse flag alone decides whether
			// connecting succeeds, reported a frame later.
			state = PhotonServer.refuse ? PeerState.PeerCreated : PeerState.ConnectedToMaster;
			Engine.Broadcast(PhotonServer.refuse ? "OnFailedToConnectToPhoton" : "OnConnectedToMaster");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == PeerState.PeerCreated)
			return;
		PhotonServer.Leave(local);
		inRoom = null;
		inbox.Clear();
		state = PeerState.PeerCreated;
		Engine.Broadcast("OnDisconnectedFromPhoton");
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (state != PeerState.ConnectedToMaster)
			return false;
		Room r = PhotonServer.Create(roomName, isVisible, isOpen, maxPlayers, customRoomProperties);
		if (r == null)
			Fail("OnPhotonCreateRoomFailed");
		else
			Enter(r, true);
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (state != PeerState.ConnectedToMaster)
			return false;
		Room r = PhotonServer.rooms.Find(x => x.open && x.visible && !x.full && (expectedMaxPlayers == 0 || x.maxPlayers == expectedMaxPlayers) && PhotonServer.Matches(x, expectedCustomRoomProperties));
		if (r == null)
			Fail("OnPhotonRandomJoinFailed");
		else
			Enter(r, false);
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		Room r = PhotonServer.Find(roomName);
		if (r == null)
			return CreateRoom(roomName, true, true, roomOptions.maxPlayers, roomOptions.customRoomProperties, roomOptions.customRoomPropertiesForLobby);
		if (state != PeerState.ConnectedToMaster)
			return false;
		if (!r.open || r.full)
			Fail("OnPhotonJoinRoomFailed");
		else
			Enter(r, false);
		return true;
	}

	public static bool LeaveRoom()
	{
		if (inRoom == null)
			return false;
		PhotonServer.Leave(local);
		inRoom = null;
		inbox.Clear();
		state = PeerState.Leaving;
		Post(() =>
		{
			state = PeerState.ConnectedToMaster;
			Engine.Broadcast("OnLeftRoom");
			Engine.Broadcast("OnConnectedToMaster");
		});
		return true;
	}

	// Messages wait while the level loads, as PUN pauses its queue, so they reach the new scene.
	public static void LoadLevel(string levelName)
	{
		loading = true;
		Application.LoadLevel(levelName);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		PhotonServer.log.Add("instantiate " + prefabName);
		// Unlike PUN, which creates the object on every client in the room, this stub spawns it
		// only locally and logs it.
		return Spawn(prefabName, position, rotation, local, ++lastViewId);
	}

	internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner, int viewId)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
		PhotonView v = go.GetComponent<PhotonView>();
		v.owner = owner;
		v.viewID = viewId;
		return go;
	}

	internal static PhotonView View(int viewId)
	{
		foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
			if (v.viewID == viewId)
				return v;
		return null;
	}

	static void Fail(string message)
	{
		state = PeerState.Joining;
		Post(() =>
		{
			state = PeerState.ConnectedToMaster;
			Engine.Broadcast(message);
		});
	}

	static void Enter(Room r, bool created)
	{
		state = PeerState.Joining;
		PhotonServer.Join(r, local);
		Post(() =>
		{
			inRoom = r;
			state = PeerState.Joined;
			if (created)
				Engine.Broadcast("OnCreatedRoom");
			Engine.Broadcast("OnJoinedRoom");
		});
		inbox.AddRange(r.buffer);
	}

	// Server to client: runs in the handler's Update of a later frame.
	internal static void Post(Action a)
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		inbox.Add(a);
	}

	internal static void Deliver()
	{
		for (int n = inbox.Count; n > 0 && inbox.Count > 0 && !loading; n--)
		{
			Action a = inbox[0];
			inbox.RemoveAt(0);
			a();
		}
	}

	internal static void Serialize()
	{
		foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
		{
			if (v.observed == null)
				continue;
			if (v.isMine)
			{
				PhotonStream s = new PhotonStream(true, null);
				Engine.Call(v.observed, "OnPhotonSerializeView", s, new PhotonMessageInfo());
				PhotonServer.localState = s.data.ToArray();
			}
			else if (v.owner != null && v.owner == PhotonServer.remote)
				Engine.Call(v.observed, "OnPhotonSerializeView", new PhotonStream(false, PhotonServer.RemoteState()), new PhotonMessageInfo());
		}
	}
}

// The hidden object that runs the client: delivers what the server sent and sends the views' state ten times a second.
class PhotonHandler : MonoBehaviour
{
	int frames;

	void Update()
	{
		if (PhotonNetwork.loading)
		{
			PhotonNetwork.loading = false;
			return;
		}
		PhotonNetwork.Deliver();
		// Views are sent every fifth frame, so ten times a second only at 50 frames a second; PUN
		// times this by sendRateOnSerialize instead.
		if (++frames % 5 == 0 && PhotonNetwork.inRoom != null)
			PhotonNetwork.Serialize();
	}
}
