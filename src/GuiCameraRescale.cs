using UnityEngine;

/// <summary>
/// Class for rescaling the GUI camera in very wide aspect ratios.
/// </summary>
public class GuiCameraRescale : MonoBehaviour
{		
	/// <summary>
	/// Implements the singleton pattern.
	/// </summary>
	private static GuiCameraRescale s_Instance = null;
	
	/// <summary>
	/// Gets the instance of this singleton class.
	/// </summary>
	public static GuiCameraRescale Instance
	{
		get
		{
			if ( s_Instance == null )
			{
				 // Awake is called by hand so a lookup made before Unity's own Awake still
				 // rescales the cameras first.
				 GuiCameraRescale i = (GuiCameraRescale)FindObjectOfType( typeof( GuiCameraRescale ) );
				 if ( i != null )
				 {
					 i.Awake();
				 }
				
				s_Instance = i;
								 
				 if ( s_Instance == null && Application.isEditor )
				 {
					 Debug.LogError( "Could not locate a GUICameraRescale object. You have to have exactly one GUICameraRescale in the scene." );
				 }
			}
			
			return s_Instance;
		}
	}
	
	private bool isRescaled = false;
	
	/// <summary>
	/// The width of the normal display resolution.
	/// </summary>
	public float normalWidth = 1152f;
	
	/// <summary>
	/// The normal aspect ratio.
	/// </summary>
	private float normalAspectRatio = 1.5f;
	
	/// <summary>
	/// Executed when script attached gets enabled.
	/// </summary>
	void OnEnable()
	{
	}
	
	/// <summary>
	/// Executed at creation.
	/// </summary>
	void Awake()
	{
		if( !isRescaled ) Rescale();
	}
	
	/// <summary>
	/// Executed at start.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// Executed at every frame.
	/// </summary>
	void Update()
	{
	}
	
	public void Rescale()
	{
		if( !isRescaled ) 
		{			
		    EZCameraSettings[] guiCameraList = UIManager.instance.uiCameras;
			
			foreach( EZCameraSettings child in guiCameraList )
			{
				Camera childCamera = child.camera;
				
				// Only orthographic cameras narrower than 1.5 are changed; wider screens keep
				// their authored size.
				if( childCamera.aspect < normalAspectRatio && childCamera.isOrthoGraphic ) 
				{
					// Adjust the orthographic size based on the ratio between the normal aspect and current aspect
					// We could also use the normal height instead of the normal width in the fraction below. It depends on which
					// kind of a juice we want in our strawberry(cake). 
					childCamera.orthographicSize = normalWidth / (childCamera.aspect * 2f);
				}
			}
		}
		
		// Set even when nothing was rescaled, so later calls from Awake or GuiScreenReposition do
		// nothing.
		isRescaled = true;
	}
}
