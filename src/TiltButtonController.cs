/*
 * Links the front and back tilt buttons with GameInput.RightLeft. With GUI input on, the button
 * states set RightLeft to 1, -1 or 0; with it off, RightLeft is mirrored onto the buttons so their
 * look matches. Resize scales both buttons, their positions and the screen anchor from the values
 * captured in Start.
 */
using UnityEngine;

public class TiltButtonController : MonoBehaviour , IToggledGui{

	public UIButton tiltFrontButton;
	public UIButton tiltBackButton;
	
	private GuiScreenReposition scrReposition;
	
	
	private float maxWidth;
	private float maxHeight;	
	
	private Vector3 maxLocalPosFront;
	private Vector3 maxLocalPosBack;
	private Vector3 maxScreenReposition;
	
	// Use this for initialization
	void Awake () {
		// Read in Awake so Start can record its base anchor, which means this object must carry a
		// GuiScreenReposition.
		scrReposition = GetComponent<GuiScreenReposition>();
	}
	
	void Start () {
		maxWidth = tiltFrontButton.width;
		maxHeight = tiltFrontButton.height;
		maxLocalPosFront = tiltFrontButton.transform.localPosition;
		maxLocalPosBack = tiltBackButton.transform.localPosition;
		// Baselines at scale 1. Resize multiplies these, so sizes and positions don't compound
		// across calls.
		maxScreenReposition = scrReposition.screenRelativePosition;
	}
	
	// Update is called once per frame
	void Update () {
        if( GameInput.instance.useGUIasInput )
        {
            // The front button wins when both are active, and any state other than active gives 0.
            if( tiltFrontButton.controlState == UIButton.CONTROL_STATE.ACTIVE ) {
                GameInput.instance.RightLeft = 1.0f;
            }
            else if( tiltBackButton.controlState == UIButton.CONTROL_STATE.ACTIVE ) {
                GameInput.instance.RightLeft = -1.0f;
            }
            else {
                GameInput.instance.RightLeft = 0.0f;
            }
        }
        else
        {
            // Input from another source is mirrored onto the buttons so their look matches it.
            if( GameInput.instance.RightLeft > 0.0f )
            {
                tiltFrontButton.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
                tiltBackButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
            }
            else if( GameInput.instance.RightLeft < 0.0f )
            {
                tiltBackButton.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
                tiltFrontButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
            }
            else
            {
                tiltFrontButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
                tiltBackButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
            }
        }
	}
	
	public void OnButtonTiltFront (){
        if( GameInput.instance.useGUIasInput )
        {
        }
	}
 
	public void OnButtonTiltBack(){
        if( GameInput.instance.useGUIasInput )
        {
        }
	}
	
	public void Resize (float size){
        tiltFrontButton.SetSize( maxWidth * size, maxHeight * size );
        tiltBackButton.SetSize( maxWidth * size, maxHeight * size );

        // Positions scale about the parent's origin, so at size 0.5 a button at (200, -100) moves
        // to (100, -50).
        tiltFrontButton.transform.localPosition = maxLocalPosFront * size;
        tiltBackButton.transform.localPosition = maxLocalPosBack * size;
        scrReposition.screenRelativePosition = (maxScreenReposition * size);
        scrReposition.Reposition();
	}
    
    public void SetVisible( bool state )
    {
        tiltFrontButton.Hide( !state );
        tiltBackButton.Hide( !state );
    }

    public bool IsVisible()
    {
        return !tiltFrontButton.IsHidden();
    }

    public void SetEnable( bool state )
    {
		tiltBackButton.controlIsEnabled = state;
		tiltFrontButton.controlIsEnabled = state;
    }
}
