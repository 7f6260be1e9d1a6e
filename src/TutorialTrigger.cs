/*
 * Passes trigger entries from the player's body to the Tutorial set in tuts, choosing the phase
 * method by the name of the entered collider.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

	public Tutorial tuts;


	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider collision) {

		Debug.Log("Tuts : "+collision.name);

		if (collision.name == "go_backward_tutorial_trigger")
		{
			// Only the reverse trigger is destroyed, so only that one fires at most once.
			Destroy(collision.gameObject);
			Debug.Log("REVERSE");
			tuts.PhaseReverse();
		}

		if(collision.name == "item_gas")
		{
			Debug.Log("JUMP");
			tuts.PhaseJump();
		}


		if(collision.name == "go_airtime_tutorial_trigger")
		{
			Debug.Log("TILT");
			tuts.PhaseTiltFront();

		}

		if(collision.name == "go_finish_tutorial_trigger")
		{
			Debug.Log("FINISH");
			tuts.PhaseFinish();

		}
	}

}
