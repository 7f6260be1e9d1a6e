// Stands in for the Photon Unity Networking (classic) data types: states, targets, players, rooms, views, streams, property tables.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PeerState { PeerCreated, Disconnected, ConnectingToMasterserver, ConnectedToMaster, Joining, Joined, Leaving }

public enum ConnectionState { Disconnected, Connected }

public enum PhotonTargets { All, Others, OthersBuffered, AllViaServer }

public class PhotonPlayer
{
	public int ID = -1;
	public readonly bool isLocal;

	public PhotonPlayer(bool isLocal)
	{
		this.isLocal = isLocal;
	}

	public override string ToString()
	{
		return "#" + ID + (isLocal ? " (local)" : "");
	}
}

public class RoomInfo
{
	public string name;
	public ExitGames.Client.Photon.Hashtable customProperties;
	public bool open = true, visible = true;
	public int maxPlayers;
}

// The room object is the server's own: the client sees the same one through PhotonNetwork.room.
public class Room : RoomInfo
{
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal List<Action> buffer = new List<Action>();
	internal int lastId;

	internal bool full { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }
}

public class RoomOptions
{
	public int maxPlayers;
	public ExitGames.Client.Photon.Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonMessageInfo
{
}

public class PhotonStream
{
	internal readonly List<object> data;
	int read;
	public bool isWriting { get; private set; }

	public PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		data = new List<object>(incoming ?? new object[0]);
	}

	public void SendNext(object obj)
	{
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		return data[read++];
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

// Network identity of an object made by PhotonNetwork.Instantiate; the prefab sets `observed`.
public class PhotonView : Photon.MonoBehaviour
{
	public Component observed;
	public int viewID;
	public PhotonPlayer owner;

	/// <summary>
	/// A view with no owner is never mine here, whereas in PUN the master client controls such
	/// scene views.
	/// </summary>
	public bool isMine { get { return owner != null && owner.isLocal; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonServer.log.Add(("rpc " + methodName + " " + string.Join(" ", parameters)).TrimEnd());
		// Only All and AllViaServer run the method here; Others and OthersBuffered are just
		// logged, as there is no other client.
		if (target == PhotonTargets.All)
			Run(methodName, parameters);
		else if (target == PhotonTargets.AllViaServer)
			PhotonNetwork.Post(() => { if (this != null) Run(methodName, parameters); });
	}

	internal void Run(string method, object[] args)
	{
		foreach (UnityEngine.MonoBehaviour b in GetComponents<UnityEngine.MonoBehaviour>())
			Engine.Call(b, method, args);
	}
}

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}
	}
}
