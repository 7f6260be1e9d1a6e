/*
 * Receives Photon RPCs and forwards them to the GameManager singleton: readiness as NetworkReady,
 * a vehicle type as SetEnemyType.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class GameNetworkManager : MonoBehaviour 
{
	public static bool isConnected = false;

	void Start ()
	{
	}

	[RPC]
	private void ClientReady(){
		Debug.Log ("Network Ready : " + PhotonNetwork.player.ID);
		GameManager.instance.NetworkReady ();
	}
	[RPC]
	private void VehicleInfo (int type){
		Debug.Log ("SetEnemyType");
		GameManager.instance.SetEnemyType (type);
	}
}
