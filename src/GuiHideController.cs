using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class for hiding GUI functionality.
/// </summary>
public class GuiHideController : MonoBehaviour
{
	/// <summary>
	/// Type of the hide effect.
	/// </summary>
	public enum eHideType
	{
		UNKNOWN = 0,
		INSTANT,
		EASEINEXPO,
		EASEOUTEXPO,
		EASEINOUTEXPO
	}
	
	/// <summary>
	/// Direction of where to hide the menu.
	/// </summary>
	public enum eHideDirection
	{
		NONE = 0,
		CLOSEST_RECTSIDE,
		CLOSEST_CORNER,
		LEFT,
		TOP_LEFT,
		TOP,
		TOP_RIGHT,
		RIGHT,
		BOTTOM_RIGHT,
		BOTTOM,
		BOTTOM_LEFT
	}
	
	/// <summary>
	/// Reference to the GuiRepositioning script.
	/// </summary>
	private GuiScreenReposition guiReposition = null;
	
	/// <summary>
	/// True if GUI is moving to hide.
	/// </summary>
	private bool isMovingToHide = false;
	
	/// <summary>
	/// True if the script is waiting to invoke a method after showing/hiding.
	/// </summary>
	private bool isWaitingToInvokeMethod = false;
	
	/// <summary>
	/// True if GUI is hidden.
	/// </summary>
	private bool isHidden = false;
	
	/// <summary>
	/// Time when hiding was started.
	/// </summary>
	private float hidingTime = 0.0f;
	
	/// <summary>
	/// The maximum time for one hide to complete, if it takes longer, it is cancelled.
	/// </summary>
	private float hidingTimeout = 1.1f;
	
	/// <summary>
	/// True if script has been initialized.
	/// </summary>
	private bool isInitialized = false;
	
	/// <summary>
	/// True to hide the menu at the start.
	/// </summary>
	public bool hideAtStart = false;
	
	/// <summary>
	/// True if the hiding of the menu has been initialized.
	/// </summary>
	private bool hideAtStartDone = false;
	
	/// <summary>
	/// Where to hide the GUI.
	/// </summary>
	public Vector3 hidePosition;
	
	/// <summary>
	/// Original position of the GUI that is saved in the inspector.
	/// Here GUI is considered to be visible.
	/// </summary>
	public Vector3 showPosition;
	
	/// <summary>
	/// How the GUI is hidden.
	/// </summary>
	public eHideType hideType;
		
	/// <summary>
	/// Where the GUI is hidden to.
	/// </summary>
	public eHideDirection hideDirection;
	
	/// <summary>
	/// Method to invoke after this it hidden.
	/// </summary>
	public MonoBehaviour invokeAfterHideScript;
	
	/// <summary>
	/// Method to invoke after this is shown.
	/// </summary>
	public MonoBehaviour invokeAfterShowScript;
	
	/// <summary>
	/// The name of the method to invoke after close.
	/// </summary>
	public string methodToInvokeAfterHide;
	
	/// <summary>
	/// The name of the method to invoke after show.
	/// </summary>
	public string methodToInvokeAfterShow;
	
	/// <summary>
	/// How long to wait before invoking after hide.
	/// </summary>
	public float delayToInvokeAfterHide;
	
	/// <summary>
	/// How long to wait before invoking after show.
	/// </summary>
	public float delayToInvokeAfterShow;
	
	/// <summary>
	/// Container for all of the named instances of the GuiController script.
	/// </summary>
	private static Dictionary<string, GuiHideController> hideGuiDict = new Dictionary<string, GuiHideController>();
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GuiHideController"/> is hide.
	/// </summary>
	public bool Hide
	{
		get { return isHidden; }
		set
		{
			if( isInitialized )
			{
				// Requests made while a tween is running are dropped, not queued.
				if( isHidden != value && !isMovingToHide )
				{
					HideGui( value );
					
					isHidden = value;
					
					// Instant hides never set the moving flag, so Update never reaches InvokeAfter
					// for them; their callbacks are invoked here instead.
					if( hideType != eHideType.INSTANT ) isMovingToHide = true;
					
					isWaitingToInvokeMethod = true;
					if( hideType == eHideType.INSTANT ) InvokeAfter();
					
					// Reset so the timeout in Update counts from this request.
					hidingTime = 0.0f;							
				}
			}
			else {
				Debug.LogError("The hiding and showing positions are not initialized! Cannot set hide value!");	
			}
		}
	}
	
	/// <summary>
	/// Hides or shows the GUI with the given name.
	/// </summary>
	/// <param name='gameObjectName'>
	/// Game object name.
	/// </param>
	/// <param name='state'>
	/// Is the GUI hidden or shown.
	/// </param>
	public static void HideGui( string gameObjectName, bool state )
	{
		// Throws KeyNotFoundException when no controller was registered under that object name.
		hideGuiDict[gameObjectName].Hide = state;
	}
	
	public static void HideImmediately( string gameObjectName, bool state ) {
		hideGuiDict[gameObjectName].HideImmediately(state);
		}
		
	/// <summary>
	/// Gets a value indicating whether this instance is currently moving to hide.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is moving to hide; otherwise, <c>false</c>.
	/// </value>
	public bool IsMovingToHide
	{
		get { return isMovingToHide; }
	}

	/// <summary>
	/// Called when created.
	/// </summary>
	void Awake()
	{
		guiReposition = GetComponent<GuiScreenReposition>();
		// Keys are game object names, so two controllers on objects with the same name make Add
		// throw.
		hideGuiDict.Add( this.gameObject.name, this );
	}
	
	/// <summary>
	/// Called at start.
	/// </summary>
	void Start ()
	{
		// Show position is captured before the hide position, which may itself depend on the
		// reposition script's layout.
		SetShowPosition();
		SetHidePosition();
		isInitialized = true;
	}
	
	/// <summary>
	/// Called every frame.
	/// </summary>
	void Update ()
	{
		if( hideAtStart && !hideAtStartDone )
		{
			// Done in the first Update rather than Start, after isInitialized is set, so
			// HideImmediately does not log an error.
			HideImmediately( true );
			hideAtStartDone = true;
		}
		
		if( isMovingToHide )
		{		
			hidingTime += Time.deltaTime;
			
			// The move is treated as finished after a fixed 1.1 s whatever the tween length; the
			// callback waits until then.
			if( hidingTime > hidingTimeout )
			{
				isMovingToHide = false;				
				
				if( isWaitingToInvokeMethod )
				{
					InvokeAfter();
				}
			}
		}
	}
	
	/// <summary>
	/// Called when destroyed.
	/// </summary>
	void OnDestroy()
	{
		// Removes only this controller, so the others stay reachable by name.
		hideGuiDict.Remove( this.gameObject.name );
	}
	
	/// <summary>
	/// Sets the original position of the GUI based on a reposition script.
	/// </summary>
	private void SetShowPosition()
	{		
		if( guiReposition == null || !guiReposition.isRelativeToScreen )
		{
			showPosition = transform.position;	
		}
		else {
			showPosition = guiReposition.GetPosition();
		}
	}
	
	/// <summary>
	/// Calculates the hide position based on the rendering camera.
	/// </summary>
	private void SetHidePosition()
	{
		if( guiReposition == null )
		{
			// Without a reposition script the menu is pushed off by a full screen resolution in x
			// and y.
			hidePosition = new Vector3(transform.position.x + Screen.currentResolution.width, transform.position.y + Screen.currentResolution.height, transform.position.z);
		}
		else {
			hidePosition = guiReposition.GetHidePosition(hideDirection);
		}
	}
	
	/// <summary>
	/// Hides or shows the GUI with the given state.
	/// </summary>
	/// <param name='state'>
	/// True if the GUI is hidden.
	/// </param>
	private void HideGui( bool state )
	{
		// INSTANT and UNKNOWN leave this empty; INSTANT never uses it, and UNKNOWN starts a tween
		// with an empty ease type.
		string easeType = string.Empty;
		
		// Set the hiding type
		switch( hideType )
		{
			case eHideType.EASEINEXPO:
				easeType = "easeInExpo";
				break;
			case eHideType.EASEOUTEXPO:
				easeType = "easeOutExpo";
				break;
			case eHideType.EASEINOUTEXPO:
				easeType = "easeInOutExpo";
				break;
		}
		
		// Don't hide the GUI if it's already moving
		if( !isMovingToHide )
		{
			// If hide effect is instant, hide it now
			if( hideType == eHideType.INSTANT )
			{
				HideImmediately( state );
			}
			else if( state )
			{
				// The tween only moves the object; isHidden was already set by the Hide setter.
				iTween.MoveTo( gameObject, iTween.Hash("position", hidePosition, "easeType", easeType, "loopType", "none" ) );
			}
			else
			{
				iTween.MoveTo( gameObject, iTween.Hash("position", showPosition, "easeType", easeType, "loopType", "none" ) );
			}
		}
	}
	
	public void HideImmediately( bool state )
	{
		if( isInitialized )
		{			
			// Runs only after Start has stored both positions; before that it only logs an error.
			if( state ) transform.position = hidePosition;
			else transform.position = showPosition;
			
			isHidden = state;
			// Cancels any pending timeout, so no callback fires for a move that was cut short this
			// way.
			isMovingToHide = false;
		}
		else {
			Debug.LogError("The hiding and showing positions are not initialized! Cannot set hide value!");	
		}
	}
	
	/// <summary>
	/// Invokes the method after designated amount of time.
	/// </summary>
	private void InvokeAfter()
	{
		if( isWaitingToInvokeMethod )
		{
			// The GUI is hidden, send the callback to the specified script
			if( isHidden )
			{
				if( invokeAfterHideScript != null )
				{
					// The callback uses Unity's named Invoke, so the method name must match a
					// method on that script.
					invokeAfterHideScript.Invoke( methodToInvokeAfterHide, delayToInvokeAfterHide );
				}	
			}		
			else
			{
				if( invokeAfterShowScript != null )
				{
					invokeAfterShowScript.Invoke( methodToInvokeAfterShow, delayToInvokeAfterShow );
				}		
			}
			
			// Invoke only once
			isWaitingToInvokeMethod = false;
		}
	}
}
