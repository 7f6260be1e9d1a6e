/*
 * Runs the scripted tutorial as phases from Start to Finish. Each phase changes the hint text,
 * which of the throttle and brake buttons is enabled and pulsing, and the time scale. Start
 * schedules PhaseThrottle; after that, a TutorialTrigger on the player's body calls PhaseReverse,
 * PhaseJump, PhaseTiltFront and PhaseFinish as the bike enters named triggers. The pointer and
 * button delegates check the current phase, either to resume time after a paused prompt or to set
 * axis, which Update turns into body rotation during the tilt phases. Done, Okay and GoGarage end
 * the run with an OK button, a fade and a return to the main scene.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public GameObject[] disabledUI;
	public GameObject throttleBt;
	public GameObject brakeBt;
	public GameObject airtimeText;
	public GameObject buttonOK;
	public GameObject arrow;
	public SpriteText tutsText;
	public GameObject inAirText;

	/// <summary>
	/// Tilt rate in degrees per second that Update applies in the tilt phases: 100 while throttle
	/// is tapped, -100 while brake is tapped, 0 after any release.
	/// </summary>
	private float axis;

	private Motorcycle_Controller car;

	private float angleDefault;

	private bool didTiltFront;
	private bool didTiltBack;

	/// <summary>
	/// The delegates and Update branch on this, so each Phase method sets it before input for its
	/// step arrives.
	/// </summary>
	private TutorialPhase phase;
	private enum TutorialPhase
	{
		Start,
		Throttle,
		Reverse,
		Jump,
		TiltFront,
		TiltBack,
		Finish
	}

	// Use this for initialization
	void Start () {


		// TUTS PHASE START
		GameManager.instance.isTutorial = true;
		GameManager.instance.GUIList.levelCompleted.gameObject.SetActive(false);
		PlayerPrefs.SetInt("isReturned",0);

		foreach(GameObject go in disabledUI)
		{	
			// Zero scale hides these objects without deactivating them.
			go.transform.localScale = Vector3.zero;
		}

		airtimeText.transform.position = new Vector3(0,1000,0);

		throttleBt.GetComponent<UIButton>().AddValueChangedDelegate(new EZValueChangedDelegate(this.ButtonDelegate));
		brakeBt.GetComponent<UIButton>().AddValueChangedDelegate(new EZValueChangedDelegate(this.ButtonDelegate));
		throttleBt.GetComponent<UIButton>().AddInputDelegate(new EZInputDelegate(this.InputDelegate));
		brakeBt.GetComponent<UIButton>().AddInputDelegate(new EZInputDelegate(this.InputDelegate));

		brakeBt.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

		// Invoke counts scaled time; PhaseThrottle then pauses the game for the first prompt.
		Invoke("PhaseThrottle",1.2f);

		inAirText.renderer.enabled = false;
		buttonOK.SetActive(false);

		tutsText.Text = "Hold Throttle Button to move forward";
		phase = TutorialPhase.Start;

		arrow.transform.Translate(50,0,0);
		// These tweens use ignoretimescale so they keep animating while Time.timeScale is 0 during
		// the paused prompts.
		iTween.MoveTo(arrow, iTween.Hash("x",0,"time",0.8f,"islocal",true,"looptype","pingpong","easetype","easeInSine","ignoretimescale",true));
		arrow.transform.localScale = new Vector3(1.1f,0.9f,1);
		iTween.ScaleTo(arrow, iTween.Hash("x",0.9f,"y",1.1f ,"time",0.8f, "islocal",true, "looptype","pingpong","easetype","easeInSine","ignoretimescale",true));
	

		iTween.ScaleTo(inAirText, iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f,"looptype","pingpong","easetype","easeInOutQuad","ignoretimescale",true));

	}

	void InputDelegate(ref POINTER_INFO ptr)
	{

		// In either tilt phase, a throttle tap starts rotation at +100. The first such tap also
		// moves on to TiltBack; didTiltFront makes that happen only once.
		if(phase == TutorialPhase.TiltFront || phase == TutorialPhase.TiltBack)
		{
			if(ptr.targetObj.name == "MoveForwardButton" && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				iTween.Stop(throttleBt);

				if(!didTiltFront)
				{
					didTiltFront = true;
					PhaseTiltBack();
				}

				axis = 100;
			}
		}

		if(ptr.targetObj.name == "MoveForwardButton")
		{
			// Any kind of release stops rotation and clears the shared forward/backward input.
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE)
			{
				axis = 0;
				GameInput.instance.ForwardBackward = 0;

			}
		}


		// Brake
		if(phase == TutorialPhase.TiltBack)
		{
			// Only in TiltBack does a brake tap rotate the other way; the first one schedules Done
			// after 2 s of scaled time.
			if(ptr.targetObj.name == "MoveReverseButton" && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				iTween.Stop(brakeBt);

				if(!didTiltBack)
				{
					didTiltBack = true;
					Invoke("Done",2f);
				}

				axis = -100;
			}
		}

		if(ptr.targetObj.name == "MoveReverseButton")
		{
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE)
			{
				axis = 0;
				GameInput.instance.ForwardBackward = 0;
			}
		}



	}

	void ButtonDelegate(IUIObject obj)
	{

		// Pressing throttle at the paused Throttle prompt resumes time and swaps the hint; the
		// phase stays Throttle until a trigger calls PhaseReverse.
		if(phase == TutorialPhase.Throttle && (obj.gameObject == throttleBt))
		{
			Time.timeScale = 1;
			iTween.Stop(throttleBt);
			iTween.ScaleTo(throttleBt, iTween.Hash("x",1,"y",1f,"time",0.2f));

			if(phase == TutorialPhase.Throttle)
			{
				tutsText.Text = "Jump over the ramp in front";
				AnimateText();
			}
		}

		// Same for the brake at the paused Reverse prompt, without changing the text.
		if(phase == TutorialPhase.Reverse && (obj.gameObject == brakeBt))
		{
			Time.timeScale = 1;
			iTween.Stop(brakeBt);
			iTween.ScaleTo(brakeBt, iTween.Hash("x",1,"y",1f,"time",0.2f));

		}



	}


	private void AnimateText()
	{
		audio.Play();

		iTween.ScaleTo(tutsText.gameObject,iTween.Hash("x",1.05f,"y",1.05f,"time",0.3f,"ignoretimescale",false));
		// NormalizeText then tweens back to scale 1 after a further 0.3 s delay.
		Invoke("NormalizeText",0.3f);
	}

	private void NormalizeText()
	{
		iTween.ScaleTo(tutsText.gameObject,iTween.Hash("x",1,"y",1,"time",0.3f,"delay",0.3f,"ignoretimescale",false));
		tutsText.color = Color.white;
	}

	public void PhaseThrottle()
	{
		// This component lets trigger colliders along the track call the later Phase methods on
		// this object.
		TutorialTrigger trigger = GameManager.instance.player.transform.FindChild("body").gameObject.AddComponent<TutorialTrigger>();
		trigger.tuts = this;

		Debug.Log("Throttle");

		// Pauses until the player presses throttle; ButtonDelegate sets the time scale back to 1.
		Time.timeScale = 0;
		throttleBt.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		brakeBt.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

		car = GameManager.instance.player.GetComponent<Motorcycle_Controller>();
		car.inAirRotationSpeed = 1;

		phase = TutorialPhase.Throttle;

		iTween.ScaleTo(throttleBt, iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f,"looptype","pingpong","easetype","easeInOutQuad","ignoretimescale",true));


	}

	public void PhaseReverse()
	{
		Debug.Log("Reverse");
		phase = TutorialPhase.Reverse;
		Time.timeScale = 0;
		throttleBt.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		brakeBt.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);

		iTween.ScaleTo(brakeBt, iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f,"looptype","pingpong","easetype","easeInOutQuad","ignoretimescale",true));

		// Mirroring the arrow's root makes it point the other way; PhaseJump sets the scale back
		// to 1.
		arrow.transform.root.localScale = new Vector3(-1,1,1);
		tutsText.Text = "Hold Brake Button to go backward";

		AnimateText();
	}

	public void PhaseJump()
	{
		phase = TutorialPhase.Jump;
		arrow.transform.root.localScale = new Vector3(1,1,1);
		throttleBt.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);

		tutsText.Text = "Now go jump over another ramp in front";

		AnimateText();
	}

	public void PhaseTiltFront()
	{

		inAirText.renderer.enabled = true;
		tutsText.Text = "Hold Throttle Button to tilt backward";
		AnimateText();

		car.inAirRotationSpeed = 80;
		// Freezes the body in place and stops the controller. Every child rigidbody becomes
		// kinematic except the two forks, so Update can turn the body by hand while the forks stay
		// under physics.
		car.body.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

		car.enabled = false;

		arrow.renderer.enabled = false;



		Rigidbody[] rigidbodies = car.body.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in rigidbodies) {
			rb.isKinematic = true;
		}

		car.frontFork.rigidbody.isKinematic = false;
		car.rearFork.rigidbody.isKinematic = false;

		phase = TutorialPhase.TiltFront;
		// Time must run again for Update's deltaTime-scaled rotation and for the later Invoke of
		// Done.
		Time.timeScale = 1;
		angleDefault = car.body.transform.localEulerAngles.z;

		iTween.ScaleTo(throttleBt, iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f,"looptype","pingpong","easetype","easeInOutQuad","ignoretimescale",true));
	}

	public void PhaseTiltBack()
	{
		tutsText.Text = "Hold Brake Button to tilt forward";

		AnimateText();


		phase = TutorialPhase.TiltBack;
		iTween.ScaleTo(brakeBt, iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f,"looptype","pingpong","easetype","easeInOutQuad","ignoretimescale",true));
	}

	private void Done()
	{
		audio.Play();
		Debug.Log("Done");

		buttonOK.SetActive(true);

		inAirText.GetComponent<SpriteText>().Text = "Congratulation!";
		iTween.Stop(inAirText);
		inAirText.transform.localScale = Vector3.one;

		tutsText.Text = "Good job! You are ready to rock!";

		iTween.ScaleTo(buttonOK, iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f,"looptype","pingpong","easetype","easeInOutQuad","ignoretimescale",true));

	}

	private void Okay()
	{
		audio.Play();
		Destroy(buttonOK);
		Destroy(tutsText.gameObject);
		Destroy(inAirText);

		Rigidbody[] rigidbodies = car.body.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in rigidbodies) {
			rb.isKinematic = false;
		}

		// Reverses the tilt setup: all body rigidbodies get physics back, with new constraints.
		car.body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

		phase = TutorialPhase.Finish;



		GameManager.instance.GUIList.blackScreen.GetComponent<FadeFromBlack>().FadeOut();
		// The delay gives FadeOut time to run before GameManager changes scene.
		Invoke("GoGarage", 1.2f);
	}

	private void GoGarage()
	{
		Time.timeScale = 1;
		Debug.Log("GoGarage");
		GameManager.instance.GotoMain();

	}

	public void PhaseFinish()
	{
		PlayerPrefs.SetInt("isReturned",0);
		Application.LoadLevel("Garage");

	}

	// Update is called once per frame
	void Update () {
	
		if(phase == TutorialPhase.TiltFront || phase == TutorialPhase.TiltBack)
		{
			// Example: axis 100 over a 0.02 s frame adds 2 degrees to the body's local z angle; a
			// negative axis turns it back.
			float delta = axis * Time.deltaTime;
			car.body.transform.localEulerAngles = new Vector3(car.body.transform.localEulerAngles.x,car.body.transform.localEulerAngles.y,car.body.transform.localEulerAngles.z + delta);
		}
			
	}
}
