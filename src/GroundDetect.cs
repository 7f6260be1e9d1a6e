/*
 * Uses Unity's collision callbacks to keep onGround true while this body touches colliders tagged
 * Untagged.
 */
using UnityEngine;

public class GroundDetect : MonoBehaviour {

	public bool onGround;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter (Collision collision) {
		
		if (collision.transform.tag == "Untagged") {
			onGround = true;
		
		}
	
	}

	void OnCollisionStay (Collision collision) {
		if (collision.transform.tag == "Untagged") {
			onGround = true;
		}
	}

	
	/// <summary>
	/// Leaving one untagged collider clears the flag even if another is still touching; the next
	/// OnCollisionStay sets it again.
	/// </summary>
	void OnCollisionExit (Collision collision) {

		if (collision.transform.tag == "Untagged") {
			onGround = false;

		}
	}

}
