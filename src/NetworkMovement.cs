using UnityEngine;

public class NetworkMovement : Photon.MonoBehaviour {

	//MULTIPLAYER
	private Vector3 correctPlayerPos = Vector3.zero; // We lerp towards this
	private Quaternion correctPlayerRot = Quaternion.identity; // We lerp towards this

	bool isDead;
	// Use this for initialization
	void Start () {
		// Only remote copies drive the ghost. The local player's own copy never becomes the
		// observer.
		if(!photonView.isMine){
			Ghost.instance.SetObserver(transform);
			Debug.Log("GHOST SET OBS : ");
		}
	}

	public void SetDead(){
		isDead = true;
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The write order (position, rotation, isDead) must match the read order below.
		if (stream.isWriting) {
			// We own this player: send the others our data
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			stream.SendNext(isDead);
		
		}
		else {
			// Network player, receive data
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
			// Shifted by 4 on x so the remote player's copy sits in a separate lane.
			correctPlayerPos = new Vector3(correctPlayerPos.x-4, correctPlayerPos.y, correctPlayerPos.z);
			if((bool)stream.ReceiveNext() && !isDead){
				Debug.Log("isDead Stream");
				Ghost.instance.KillGhost();
				// Whoever got further along z wins when the remote player dies.
				if(GameManager.instance.playerCar.position.z<correctPlayerPos.z){
					GameManager.instance.BeatChallenge(correctPlayerPos.z);
				}
				else
					GameManager.instance.Beating();
				// Removing this component stops any further stream handling, so the death result
				// is only applied once.
				Destroy(GetComponent<NetworkMovement>());
				Debug.Log("EnemyDeathPoint : " + correctPlayerPos.z);
			}

		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!photonView.isMine){
			
			// A factor of 1 snaps straight to the latest received values.
			transform.position = Vector3.Lerp(transform.position, correctPlayerPos, 1);
			transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, 1);
			
		}
	}
}
