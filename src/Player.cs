using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Not used in this class.
	/// </summary>
	private Vector3 hidePosition = new Vector3(1000, 1000, 1000);
	public Motorcycle_Controller bikeControl;
	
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
	private static Player s_Instance = null;

	/// <summary>
	/// Gets the instance of this singleton class.
	/// </summary>
	public static Player instance
	{
		 get
		 {
			 if( s_Instance == null )
			 {
				 Player i = ( Player ) FindObjectOfType( typeof( Player ) );
				 if( i != null )
				 {
					i.Awake();
				 }

				s_Instance = i;

				if( ( s_Instance == null ) && Application.isEditor )
				{
					Debug.LogError( "Could not locate a Player object. You have to have exactly one Player in the scene." );
				}
			 }

			 return s_Instance;
		 }
	 }

	 /// <summary>
	 /// Determines weither the instance object has already exists.
	 /// </summary>
	 /// <returns><c>true</c>, if exists was instantied, <c>false</c> otherwise.</returns>
	 public static bool Exists()
	 {
		 if( s_Instance == null )
		 {
			 Player i = ( Player ) FindObjectOfType( typeof( Player ) );
			 if( i != null )
			 {
				i.Awake();
			 }

			s_Instance = i;
		 }

		 return s_Instance != null;
	}

	/// <summary>
	/// Executed when this instance is getting destroyed.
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
			Debug.LogError( "You can only have one instance of this singleton object in existence." );
		}
		else
		{
			s_Instance = this;
		}
		
		// Ignore collision between rider and body
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Rider"), LayerMask.NameToLayer("Vehicle"), true);
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Rider"), LayerMask.NameToLayer("RiderCollider"), true);
		
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Vehicle"), LayerMask.NameToLayer("Vehicle"), true);
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Vehicle"), LayerMask.NameToLayer("RiderCollider"), true);
		// Wheels ignore pickups, so coins and gas are only collected by the other colliders.
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Wheel"), LayerMask.NameToLayer("Coin"), true);
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Wheel"), LayerMask.NameToLayer("Gas"), true);
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Wheel"), LayerMask.NameToLayer("Vehicle"), true);
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Wheel"), LayerMask.NameToLayer("Wheel"), true);
		Physics.IgnoreLayerCollision( LayerMask.NameToLayer("Rider"), LayerMask.NameToLayer("GUI"), true);
		
		
		
	}

	/// <summary>
	/// Run after Awake.
	/// </summary>
	private void Start()
	{
		if( m_started )
			return;

		m_started = true;
		
		bikeControl = GetComponent<Motorcycle_Controller>();
		// Needs CamMarker to exist and a Motorcycle_Controller on this object; the camera starts
		// following the bike body only from here.
		CamMarker.instance.GetCameraFollow().target = bikeControl.body.transform;
		CamMarker.instance.GetCameraFollow().enabled = true;
	}

	/// <summary>
	/// Run once per frame.
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// Run once per fixed frame.
	/// </summary>
	void FixedUpdate()
	{
	}
	
	/// <summary>
	/// Called when init phase is complete.
	/// </summary>
	/// <param name='phaseNo'>
	/// Phase no.
	/// </param>
	public void OnInitPhase( int phaseNo )
	{
	}

	/// <summary>
	/// Executed when the player hits an object.
	/// </summary>
	/// <param name='hit'>
	/// Game object hit.
	/// </param>
	void OnCollisionEnter( Collision hit )
	{
		Debug.Log( "Collision Bike hitting = " + hit.gameObject.name + " velocity = " + hit.relativeVelocity );
	}
}
