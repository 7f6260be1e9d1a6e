/*
 * In multiplayer it shows the current room's name, then hides the label when the room's "R"
 * property is true.
 */
using UnityEngine;

public class RoomNameDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(GameManager.instance.racemode == RaceMode.Multiplayer){
			GetComponent<SpriteText>().Text = ""+PhotonNetwork.room.name;
			if((bool)PhotonNetwork.room.customProperties["R"]){
				gameObject.SetActive(false);
				Debug.Log("Hide Name");
			}
		}
	}

}
