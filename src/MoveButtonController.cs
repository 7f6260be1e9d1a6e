/*
 * Links the forward and reverse touch buttons with GameInput and the driver animation. With GUI
 * input on, Update turns the button states into ForwardBackward; otherwise it mirrors
 * ForwardBackward onto the buttons. The input delegate cross-fades the driver animation, starts
 * the brake sound and dust when reverse is pressed, and switches to the reverse animation once the
 * game reports backward motion on the ground. SetDriver must be called before a button is pressed.
 */
using UnityEngine;

public class MoveButtonController : MonoBehaviour , IToggledGui{

	public UIButton moveForwardButton;
	public UIButton moveReverseButton;
	private GuiScreenReposition scrReposition;

	
	private float maxWidth;
	private float maxHeight;
	
	private Vector3 maxLocalPosForward;
	private Vector3 maxLocalPosReverse;
	private Vector3 maxScreenReposition;
	
	private Animation driverAnim;
	/// <summary>
	/// Set once the reverse animation starts, so that animation is cross-faded only once per press;
	/// it is cleared on release.
	/// </summary>
	private bool isBackward = false;
	private bool isBrake = false;
	
	private Motorcycle_Controller mc;
	
	/// <summary>
	/// Clip names for a car. Start swaps them for the motorcycle clips when the player's controller
	/// has the motorbike form.
	/// </summary>
	private string idle = "car_idle";
	private string run = "car_run";
	private string reverse = "car_reverse";
	// Use this for initialization
	void Awake () {

	}
	
	void Start () {
		maxWidth = moveForwardButton.width;
		maxHeight = moveForwardButton.height;
		maxLocalPosForward = moveForwardButton.transform.localPosition;
		maxLocalPosReverse = moveReverseButton.transform.localPosition;
		
		moveForwardButton.AddInputDelegate(InputDelegate);
		moveReverseButton.AddInputDelegate(InputDelegate);
		
		mc= GameManager.instance.player.GetComponent<Motorcycle_Controller>();
		
		if(mc.formFactor == Motorcycle_Controller.form.MOTORBIKE){
			idle = "motorcycle_idle";
			run = "motorcycle_run";
			reverse = "motorcycle_reverse";
		}
	}
	
	public void SetDriver(Animation driver){
		driverAnim = driver;
	}
	
	void InputDelegate(ref POINTER_INFO ptr){
		// While the player is dead, button events change neither the animation nor the brake
		// state.
		if(GameManager.instance.isDead)
			return;
	
		// The two buttons are told apart by GameObject name, so renaming either object in the
		// scene stops its handling here.
		if(ptr.targetObj.gameObject.name == "MoveForwardButton"){
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS){
				driverAnim.CrossFade(run);
			}
			
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
				driverAnim.CrossFade(idle);
			}
		}
		
		if(ptr.targetObj.gameObject.name == "MoveReverseButton"){
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS){
				// The brake sound and dust start only on the ground, but isBrake is set either
				// way.
				if(mc.isGround){
					GameManager.instance.brakeAudio.volume = 1.0f;
					GameManager.instance.brakeAudio.Play();
					mc.BrakeDust(true);
				}
				
				// Stays set until release or until reversing begins; while true the brake sound is
				// not faded in Update.
				isBrake = true;
				
			}
			
			// Release, release-off and tap all end the reverse press, and the return skips the
			// reverse check below.
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
				Debug.Log("STOP MUNDUR");
				driverAnim.CrossFade(idle);
				isBackward = false;
				isBrake = false;
				mc.BrakeDust(false);
				return;
			}
			
			// Events after the press also reach this check, so reversing starts once, while the
			// button is held and the game reports backward motion on the ground.
			if(GameManager.instance.isBackward && !isBackward && moveReverseButton.controlState == UIButton.CONTROL_STATE.ACTIVE && GameManager.instance.GetIsGround()){
				Debug.Log("ANIM MUNDUR");
				isBackward = true;
				driverAnim.CrossFade(reverse);
				isBrake = false;
				GameManager.instance.player.GetComponent<Motorcycle_Controller>().BrakeDust(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameInput.instance.useGUIasInput)
        {
            if( moveForwardButton.controlState == UIButton.CONTROL_STATE.ACTIVE ) {
                GameInput.instance.ForwardBackward = 1.0f;
            }
 
            if( moveReverseButton.controlState == UIButton.CONTROL_STATE.ACTIVE ) {
                GameInput.instance.ForwardBackward = -1.0f;
            }
            
            // Reverse wins when both buttons are active because it is written last. The value
            // returns to 0 only when both buttons are normal, so any other state keeps the last
            // value.
            if( moveReverseButton.controlState == UIButton.CONTROL_STATE.NORMAL	
				&& moveForwardButton.controlState == UIButton.CONTROL_STATE.NORMAL ) {
                GameInput.instance.ForwardBackward = 0.0f;
            }
        }
        else
        {
            if( GameInput.instance.ForwardBackward > 0.0f )
            {
                moveForwardButton.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
                moveReverseButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
            }
            else if( GameInput.instance.ForwardBackward < 0.0f )
            {
                moveReverseButton.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
                moveForwardButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
            }
            else
            {
                moveForwardButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
                moveReverseButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
            }
        }
				
		if(!isBrake){
			// The brake sound fades at one volume unit per second, so from full volume it is
			// silent after about a second.
			GameManager.instance.brakeAudio.volume -= 1.0f * Time.deltaTime;
		}
	}
	
	public void OnButtonMoveReverse (){
        if( GameInput.instance.useGUIasInput )
        {
        }
	}
 
	public void OnButtonMoveForward(){
        if( GameInput.instance.useGUIasInput )
        {
        }
	}
	
	public void Resize (float size){
        moveForwardButton.SetSize( maxWidth * size, maxHeight * size );
        moveReverseButton.SetSize( maxWidth * size, maxHeight * size );
	}
    
    public void SetVisible( bool state )
    {
		moveForwardButton.Hide( !state );
		moveReverseButton.Hide( !state );
    }

    public bool IsVisible()
    {
        return !moveForwardButton.IsHidden();
    }

    public void SetEnable( bool state )
    {
		moveForwardButton.controlIsEnabled = state;
		moveReverseButton.controlIsEnabled = state;
    }
}
