/*
 * Runs a two-shot intro. StrafeUp plays a sound, sets a local start pose, and over one second
 * raises the camera and tilts it down. iTween's oncomplete then calls ChangeTarget, which repeats
 * this from a second spot. Done starts the game, sets the time scale to 1 and deactivates this
 * object.
 */
using UnityEngine;

public class CinematicCam : MonoBehaviour {

	void Start () {
		
	}
	
	public void StrafeUp () {
		GameManager.instance.PlayFX("countdown");
		transform.localPosition = new Vector3( 0, 0.5f, 3 );
		transform.localEulerAngles = new Vector3( 0, 180, 0 );
		// ignoretimescale lets both tweens play whatever the current time scale is, even before
		// Done sets it to 1.
		iTween.MoveTo(this.gameObject, iTween.Hash("y", 2.5f, "time", 1f, "easetype", "easeOutQuad", "oncomplete", "ChangeTarget", "oncompletetarget", this.gameObject, "islocal", true, "ignoretimescale", true));
		iTween.RotateTo(this.gameObject, iTween.Hash("x", 20f, "time", 1f, "easetype", "easeOutQuad", "islocal", true, "ignoretimescale", true));
	}
	
	void ChangeTarget () {
		GameManager.instance.PlayFX("countdown");
		transform.localPosition = new Vector3( -4, 0.5f, 3 );
		iTween.MoveTo(this.gameObject, iTween.Hash("y", 2.5f, "time", 1f, "easetype", "easeOutQuad", "oncomplete", "Done", "oncompletetarget", this.gameObject, "islocal", true, "ignoretimescale", true));
		
		transform.localEulerAngles = new Vector3( 0, 180, 0 );
		iTween.RotateTo(this.gameObject, iTween.Hash("x", 20f, "time", 1f, "easetype", "easeOutQuad", "islocal", true, "ignoretimescale", true));
		Debug.Log("Change");
	}
	
	void Done () {
		GameManager.instance.StartGame();
		Time.timeScale = 1;
		this.gameObject.SetActive(false);
	}
}
