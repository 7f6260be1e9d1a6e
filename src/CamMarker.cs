using UnityEngine;

public class CamMarker : MonoBehaviour
{

/// <summary>
    /// Reference to the main game camera.
	/// </summary>
	public Camera mainCamera;

    /// <summary>
    /// Reference to intro camera.
	/// </summary>
	public Camera introCamera;

	private SmoothFollow smoothFollowComp;

	private Skybox skyboxComp;

    /// <summary>
    /// Have starting method been executed.
	/// </summary>
	protected bool m_started;

    /// <summary>
    /// Have awake method been executed.
	/// </summary>
	protected bool m_awake;

	/// <summary>
	/// Implements the singleton pattern.
	/// </summary>
	private static CamMarker s_Instance = null;

    /// <summary>
    /// Gets the instance of the CamMarker object.
	/// </summary>
	public static CamMarker instance
	{
		 get
		 {
			 if( s_Instance == null )
			 {
				 CamMarker i = ( CamMarker ) FindObjectOfType( typeof( CamMarker ) );
				 if( i != null )
				 {
					// Awake is forced so a lookup before Unity's Awake still sets up the camera
					// references; m_awake stops a second run.
					i.Awake();
				 }

				s_Instance = i;

				if( ( s_Instance == null ) && Application.isEditor )
				{
					Debug.LogError( "Could not locate a CamMarker object. You have to have exactly one CamMarker in the scene." );
				}
			 }

			 return s_Instance;
		 }
	 }

	 /// <summary>
	 /// Determines weither a CamMarker singleton already exists.
	 /// </summary>
	 /// <returns><c>true</c>, if exists was instantied, <c>false</c> otherwise.</returns>
	 public static bool Exists()
	 {
		 if( s_Instance == null )
		 {
			 CamMarker i = ( CamMarker ) FindObjectOfType( typeof( CamMarker ) );
			 if( i != null )
			 {
				i.Awake();
			 }

			s_Instance = i;
		 }

		 return s_Instance != null;
	}

	/// <summary>
	/// Deletes the singleton instance.
	/// </summary>
    public void OnDestroy()
	{
		s_Instance = null;
    }

	/// <summary>
	/// Run once at very beginning. Do the Singleton thing.
	/// </summary>
	private void Awake()
	{
		if( m_awake )
			return;

		m_awake = true;

		// Make sure game is instantiated only once
		if( s_Instance != null )
		{
			// A duplicate keeps running but is not registered; the first instance stays the
			// singleton.
			Debug.LogError( "You can only have one instance of this singleton object in existence." );
		}
		else
		{
			s_Instance = this;
		}
		
		smoothFollowComp = GetComponent<SmoothFollow>();

	    // mainCamera must be assigned in the inspector before Awake, or this throws.
	    skyboxComp = mainCamera.GetComponent<Skybox>();
		
	}

	/// <summary>
	/// Run after Awake.
	/// </summary>
	private void Start()
	{
		if( m_started )
			return;

		m_started = true;
		
		// The race begins on the intro camera with the top and bottom GUIs deactivated.
		UseIntroCamera();
	}
	
	public void UseIntroCamera()
	{
		mainCamera.enabled = false;
		introCamera.enabled = true;
		GameManager.instance.GUIList.topGUI.gameObject.SetActive(false);
		GameManager.instance.GUIList.bottomGUI.gameObject.SetActive(false);
	}
	
	public void UseMainCamera()
	{
		introCamera.enabled = false;
		mainCamera.enabled = true;
		// The race HUD is only active while the main camera is in use.
		GameManager.instance.GUIList.topGUI.gameObject.SetActive(true);
		GameManager.instance.GUIList.bottomGUI.gameObject.SetActive(true);
	}
	
	public SmoothFollow GetCameraFollow()
	{
		return smoothFollowComp;
	}
	
	public void SetSkybox(Material skyMat) {
		skyboxComp.material = skyMat;
	}
		
	// Update is called once per frame
	void Update()
	{
	}
}
