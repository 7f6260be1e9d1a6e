/*
 * Drives a physics bike or car from GameInput. Update reads the input into flags, sets engine
 * pitch and exhaust smoke, and detects flips from the body's z rotation. FixedUpdate turns those
 * flags into wheel and body torque, decides whether the vehicle is airborne from the GroundDetect
 * array, and builds an airtime coin bonus that is added to GameManager cash on landing. Start uses
 * the driver Animation found in Awake, so Awake must run first. Dead and WinState end a run, and
 * Dead branches on GameManager.loseState. Update and FixedUpdate do nothing while input is
 * inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Motorcycle_Controller : MonoBehaviour
{
    public int carIdx;

    //Cached components
    public Rigidbody body;
    public Transform frontFork;
    public Transform frontWheel;
    public Transform rearFork;
    public Transform rearWheel;
    public Transform middleFork;
    //Settings
    public enum eWheelDriveType {NONE, REAR_WD, FRONT_WD, FOUR_WD};
    /// <summary>
    /// Picks the animation name prefix: car_ clips for CAR, motorcycle_ clips otherwise, for both
    /// idle (Start) and win (WinState).
    /// </summary>
    public enum form { CAR, MOTORBIKE };
	
	/// <summary>
	/// Decides which wheels FixedUpdate drives: rear for REAR_WD, front for FRONT_WD, both for
	/// FOUR_WD. NONE gets no wheel torque or locking, though body tilt torque still applies.
	/// </summary>
	public eWheelDriveType wheelDriveType;
    public form formFactor;
    /// <summary>
    /// Applied as an angular velocity change per second, scaled by the step time. For example, 60
    /// at a 0.02 s step adds 1.2 rad/s to the wheel's x spin each fixed step.
    /// </summary>
    public float driveTorque = 60f;

    /// <summary>
    /// brakeTorque, reverseTorque and brakeConstant feed CalculateBrakeTorque, which is used only
    /// when canReverse is true.
    /// </summary>
    public float brakeTorque = 100.0f;
    public float reverseTorque = 20.0f;
    public float brakeConstant = 5.0f;

    private float maxDriveVelocitySquared;
    /// <summary>
    /// Drive torque is added only while the wheel's x angular velocity is below this value. The
    /// check comes before the push, so spin can exceed it by one step's increment.
    /// </summary>
    public float maxDriveWheelVelocity = 40f;
    /// <summary>
    /// Reverse counterpart of the cap above: reverse torque stops once x angular velocity falls to
    /// -maxReverseDriveWheelVelocity.
    /// </summary>
    public float maxReverseDriveWheelVelocity = 40f;
    /// <summary>
    /// Both rotation speeds become body torque about x as speed * 100 * step time. Negative torque
    /// tilts back (accelerate or left) and positive tilts forward (brake or right).
    /// </summary>
    public float inAirRotationSpeed = 10f;
    public float inGroundRotationSpeed;
    /// <summary>
    /// When false, braking locks the driven wheels' rotation. When true, braking applies reverse
    /// torque from CalculateBrakeTorque.
    /// </summary>
    public bool canReverse;
    public float fuelTank = 240f;

	/// <summary>
	/// Allocates five upgrade slots and looks up the driver Animation on a child named driver under
	/// the body. Start and the state methods play clips on it.
	/// </summary>
	void Awake()
	{
		upgradesLevel = new int[5];
		maxDriveVelocitySquared = maxDriveWheelVelocity * maxDriveWheelVelocity;
		driver = body.transform.FindChild("driver").GetComponent<Animation>();
	}
	
	private RaycastHit hit;
    private bool onGround;
    /// <summary>
    /// Stays false until the first grounded FixedUpdate, so a vehicle that starts in the air earns
    /// no airtime bonus before its first landing.
    /// </summary>
    private bool firstGround;
    /// <summary>
    /// Seconds accumulated while every ground detector is off the ground; reset to 0 on each
    /// landing.
    /// </summary>
    private float onAirTime;
    /// <summary>
    /// Running airtime coin value as a float, truncated to int when shown and when paid.
    /// </summary>
    private float bonus;
    /// <summary>
    /// Scales the upward push under the front wheel, which also grows with the accelerometer's y
    /// reading and the body's squared speed.
    /// </summary>
    public float wheelieStrength = 15f;
	
	/// <summary>
	/// Its local position becomes the body rigidbody's center of mass in SetCenterOfMass.
	/// </summary>
	public Transform centerOfMass;

    /// <summary>
    /// HUD text taken from GameManager.HUDBonus in Start; shows the airtime bonus and is hidden in
    /// Dead.
    /// </summary>
    private SpriteText bonusText;

    private bool groundFlag;
	
	//Driver
	public Transform characterAttachPosition ;
	public Animation driver;
	
	public ParticleSystem backflipParticle;
	public ParticleSystem frontflipParticle;
	
	/// <summary>
	/// Prefab instantiated in Start under rearFork. It is played or stopped by BrakeDust and
	/// emitted particle by particle while accelerating on the ground.
	/// </summary>
	public GameObject dust;
    private GameObject dustPS;
	/// <summary>
	/// Prefab instantiated in Start at the exhaust. It plays from the start, and Update switches
	/// its emission rate and size between the min and max values below.
	/// </summary>
	public GameObject smoke;
	public Transform exhaust;
	private GameObject smokePS;
	
	//Control
	private bool inAir = false;
	private AudioSource audioSource;
	/// <summary>
	/// Pitch rises at pitchVelocity per second while accelerating and falls at 2 per second
	/// otherwise. When isPitching is true, Update leaves the pitch alone and keeps smoke at its
	/// maximum.
	/// </summary>
	public float pitchVelocity = 1.0f;
	public float minPitch = 1f;
	public float maxPitch = 2.2f;
	public bool isPitching = true;
	private float pitch;
	
	/// <summary>
	/// Armed when the body's z angle passes through the 210–220 window, then cleared by whichever
	/// flip check fires first.
	/// </summary>
	private bool flip;
    private bool accelerate;
    private bool brake;
    private bool left;
    private bool right;
	
	/// <summary>
	/// Starts true so the first landing only clears it; bonus is still 0 then, so nothing is paid.
	/// </summary>
	private bool airFlag = true;
	
	/// <summary>
	/// Used only to decide whether acceleration kicks up dust.
	/// </summary>
	private GroundDetect rearGroundDetect;
	/// <summary>
	/// The vehicle counts as grounded when any detector reports onGround. An empty array reads as
	/// always airborne.
	/// </summary>
	public GroundDetect[] groundDetect;
	/// <summary>
	/// Public copy of the grounded result computed in FixedUpdate.
	/// </summary>
	public bool isGround;

	private float minEmitSmoke = 6f;
	private float maxEmitSmoke = 16f;
	private float minSizeSmoke = 1.5f;
	private float maxSizeSmoke = 3.0f;

    /// <summary>
    /// Stops the wheels and body from colliding with each other and hides the extra wheel colliders
    /// until a crash re-enables them. Also spawns dust and smoke effects and starts the idle
    /// animation.
    /// </summary>
    void Start()
    {
        Physics.IgnoreCollision(frontWheel.collider, body.collider);
        Physics.IgnoreCollision(rearWheel.collider, body.collider);
   
		audioSource = body.GetComponent<AudioSource>();
		ActivateWheelCollider(false);

        // Lifts Unity's default angular velocity limit on both wheels, so maxDriveWheelVelocity is
        // the cap on drive spin.
        rearWheel.GetComponent<Rigidbody>().maxAngularVelocity = Mathf.Infinity;
        frontWheel.GetComponent<Rigidbody>().maxAngularVelocity = Mathf.Infinity;

        if (wheelDriveType == eWheelDriveType.REAR_WD)
        {

        }
        else if (wheelDriveType == eWheelDriveType.FOUR_WD)
        {
            
        }

        if (wheelDriveType == eWheelDriveType.FRONT_WD)
        {

        }
        else if (wheelDriveType == eWheelDriveType.FOUR_WD)
        {

        }

        // Must run after the body is assigned; call SetCenterOfMass again if centerOfMass moves at
        // runtime.
        SetCenterOfMass();

        bonus = 0;
        bonusText = GameManager.instance.HUDBonus.GetComponent<SpriteText>();
		
		rearGroundDetect = rearWheel.GetComponent<GroundDetect>();
		
		//dust
		dustPS = Instantiate(dust) as GameObject;
		// Zero local position under rearFork keeps the dust at the rear wheel. It is stopped here
		// so it only appears through BrakeDust or single emits.
		dustPS.transform.parent = rearFork;
		dustPS.transform.localPosition = Vector3.zero;
        dustPS.particleSystem.Stop();
		
		//smokePS
		smokePS = Instantiate(smoke) as GameObject;
		smokePS.transform.parent = exhaust;
		smokePS.transform.localPosition = Vector3.zero;
		smokePS.particleSystem.Play();
		
		if(formFactor == form.CAR)
		{
			driver.Play("car_idle");
		}
		else
		{
			driver.Play("motorcycle_idle");
		}
		
		// Turns off every collider in the driver's hierarchy while riding.
		Collider[] colliderDriver  = driver.GetComponentsInChildren<Collider>();
		foreach (Collider col in colliderDriver )
		{
			col.enabled = false;
		}
    }

    public int[] upgradesLevel;
	/// <summary>
	/// Moved to the body's position each Update while input is active. Dead attaches
	/// BlobShadowFollow to it instead.
	/// </summary>
	public Transform blobShadow;
	
    void Update()
    {
		if(GameInput.instance.isInputActive)
		{
			blobShadow.position = body.position;

            // A positive ForwardBackward value means accelerate and a negative one means brake, so
            // the two are exclusive, and 0 sets neither. RightLeft sets left and right the same
            // way.
            if (GameInput.instance.ForwardBackward > 0f)
                accelerate = true;
            else
                accelerate = false;

            if (GameInput.instance.ForwardBackward < 0f)
                brake = true;
            else
                brake = false;
            left = GameInput.instance.RightLeft < 0f;
            right = GameInput.instance.RightLeft > 0f;

            if (isPitching)
			{
				smokePS.particleSystem.emissionRate = maxEmitSmoke; 
				smokePS.particleSystem.startSize = maxSizeSmoke;
			}
			else
			{
				if(accelerate)
				{
					// With pitchVelocity 1, going from 1.0 to the 2.2 cap takes 1.2 s of holding
					// accelerate.
					pitch = pitch + pitchVelocity * Time.deltaTime;
					if(pitch > maxPitch)
					{
						pitch = maxPitch;
					}
					
					smokePS.particleSystem.emissionRate = maxEmitSmoke; 
					smokePS.particleSystem.startSize = maxSizeSmoke;
				}
				else
				{
					// Decays twice as fast as the default rise and is clamped into [minPitch,
					// maxPitch], so 2.2 falls to 1.0 in 0.6 s.
					pitch = Mathf.Clamp(pitch - Time.deltaTime*2f, minPitch, maxPitch);
					
					smokePS.particleSystem.emissionRate = minEmitSmoke;
					smokePS.particleSystem.startSize = minSizeSmoke;
				}
				audioSource.pitch = pitch;
			}
			
			// eulerAngles.z lies in [0, 360). A frame with z between 210 and 220 arms the flip; a
			// later frame above 320 pays a backflip and one below 30 a frontflip. A rotation that
			// skips the 10° window between frames does not arm.
			if(body.rotation.eulerAngles.z > 210)
			{		
				if(body.rotation.eulerAngles.z < 220)
					flip = true;
			}
			
			if(body.rotation.eulerAngles.z > 320)
			{
				if(flip)
				{
                    flip = false;

                    Debug.Log("BACKFLIP");
                    GameManager.instance.backFlipParticle.Emit(1);
                    GameManager.instance.cash += 50;
                    // The HUD shows cash plus balance, so it is refreshed whenever cash changes.
                    GameManager.instance.HUDCoin.Text = "" + (GameManager.instance.cash + GameManager.instance.balance);
                    
				}
			}
			
			
			if(body.rotation.eulerAngles.z < 30)
			{
				if(flip)
				{
                    flip = false;
					 Debug.Log("FRONTFLIP");
                    GameManager.instance.frontFlipParticle.Emit(1);
                    GameManager.instance.cash += 50;
                    GameManager.instance.HUDCoin.Text = "" + (GameManager.instance.cash + GameManager.instance.balance);
					
				}
			}
		}
    }

    /// <summary>
    /// Turns continuous dust on or off. It works apart from the per-particle dust emitted in
    /// FixedUpdate.
    /// </summary>
    public void BrakeDust(bool val)
    {
        if (val)
            dustPS.particleSystem.Play();
        else
            dustPS.particleSystem.Stop();
    }

    public void SetCenterOfMass()
    {
        body.rigidbody.centerOfMass = centerOfMass.localPosition;
    }
	

    /// <summary>
    /// Stops global input, disables this controller so Update and FixedUpdate stop running, flags
    /// the death in GameManager and resets the engine pitch to 1.
    /// </summary>
    public void Disable()
    {
		GameInput.instance.isInputActive = false;
        transform.GetComponent<Motorcycle_Controller>().enabled = false;
        smokePS.particleSystem.Stop();
		
		GameManager.instance.isDead = true;
		
		audioSource.pitch = 1f;
    }

    /// <summary>
    /// Zeros velocity and raises drag to 1.5 so the vehicle settles in place.
    /// </summary>
    private void StopMovement()
    {
        body.rigidbody.velocity = Vector3.zero;
        body.rigidbody.drag = 1.5f;
        brake = true;
    }

    public void WinState()
    {
        if (formFactor == form.CAR)
        {
            driver.Play("car_win");
        }
        else
        {
            driver.Play("motorcycle_win");
        }
        StopMovement();
    }

    /// <summary>
    /// Shared shutdown for every lose state comes first: the finish GUI, input off, controller off,
    /// body capsule collider on, bonus text hidden and camera zoom. The loseState branches then
    /// decide camera, driver and ragdoll handling.
    /// </summary>
    public void Dead()
    {
		if(Application.loadedLevelName == "Tutorial")
		{
			Application.LoadLevel("Tutorial");
		}
        GameManager.instance.FinishGUI();
        GameInput.instance.isInputActive = false;
        transform.GetComponent<Motorcycle_Controller>().enabled = false;
        smokePS.particleSystem.Stop();
		
		body.GetComponent<CapsuleCollider>().enabled = true;
		smokePS.particleSystem.Stop();

        body.audio.maxDistance = 120f;

        bonusText.gameObject.SetActive(false);
		
		GameManager.instance.CameraZoom();
		
		// Driver bone that the camera and player blob shadow follow in the crash branch.
		Transform target = driver.transform.FindChild("Driver_Bip001");
		
		BlobShadowFollow blob = blobShadow.gameObject.AddComponent<BlobShadowFollow>();
		blob.target = body.transform ;

        audioSource.pitch = minPitch;
		
		// Crash: the camera follows the driver bone, the animation stops so physics can move the
		// rider, the driver is detached from the vehicle, a player shadow is spawned flat under
		// the bone, and the wheel colliders come back on.
		if(GameManager.instance.loseState == GameManager.LoseState.Crash)
		{
			CamMarker.instance.GetCameraFollow().target = target;
			driver.animation.enabled = false;
			driver.transform.parent = null;
			GameObject playerBlob = Instantiate (GameManager.instance.blobPlayer, target.position , Quaternion.identity) as GameObject;
			playerBlob.GetComponent<BlobShadowFollow>().target = target;
			 
			playerBlob.transform.eulerAngles = new Vector3 (90,0, 0);
			GameManager.instance.PlayFX("dead");
			ActivateWheelCollider(true);
		}
		
		
		// Drown: the camera stops following, the engine drops to a low 0.4 pitch, and the driver
		// is detached.
		if(GameManager.instance.loseState == GameManager.LoseState.Drown)
		{
			CamMarker.instance.GetCameraFollow().target = null;

            minPitch = .4f;
			body.audio.pitch = minPitch;
			driver.transform.parent = null;
            
		}

        // Fuel ends here, with no ragdoll: the engine audio and GameInput are stopped and the
        // vehicle is braked to rest.
        if (GameManager.instance.loseState == GameManager.LoseState.Fuel)
        {
            audioSource.Stop();
            GameInput.instance.enabled = false;
            body.rigidbody.velocity = Vector3.zero;
            body.rigidbody.drag = 1.5f;
            brake = true;
            return;
        }
		
		// Reached for every lose state except Fuel. It activates the ragdoll and rigidbodies
		// through RagdollReference.
		transform.GetComponent<RagdollReference>().ActivateRagdoll();
        transform.GetComponent<RagdollReference>().ActivateVehicleRigidbody();
		transform.GetComponent<RagdollReference>().ActivateRigidbody();
		
		// Passing false re-enables collisions between the Rider layer and Vehicle, RiderCollider
		// and itself.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Rider"),LayerMask.NameToLayer("Vehicle"),false);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Rider"),LayerMask.NameToLayer("RiderCollider"),false);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Rider"),LayerMask.NameToLayer("Rider"),false);
		
		BlobShadowFollow blob2 = blobShadow.gameObject.AddComponent<BlobShadowFollow>();
		blob2.target = body.transform ;
    }

    /// <summary>
    /// isYeah marks a jump that reached the awesome tier so landing plays the crowd sound. isUhoh
    /// and isLaugh keep those voice lines from repeating until ResetLaugh runs.
    /// </summary>
    private bool isYeah = false;
    private bool isUhoh = false;
    private bool isLaugh = false;

    /// <summary>
    /// Clears both uhoh and laugh flags, so whichever delayed call runs first re-enables both
    /// lines.
    /// </summary>
    private void ResetLaugh()
    {
        isLaugh = false;
        isUhoh = false;
    }

    /// <summary>
    /// Invoked 0.8 s after a bonus is paid; a new airtime display cancels it.
    /// </summary>
    private void HideBonus()
    {
        bonusText.gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    public Collider[] wheelColliders ;
	
	/// <summary>
	/// Activates or deactivates the GameObject of every entry in wheelColliders.
	/// </summary>
	private void ActivateWheelCollider(bool val)
	{
		foreach(Collider col in wheelColliders )
		{
			col.gameObject.SetActive(val);
		}
	}
	
    /// <summary>
    /// Turns the input flags into physics, then handles ground detection and airtime scoring, in
    /// that order each step.
    /// </summary>
    void FixedUpdate()
    {
        if(GameInput.instance.isInputActive)
        {
            if (accelerate)
            {
                if (wheelDriveType == eWheelDriveType.REAR_WD || wheelDriveType == eWheelDriveType.FOUR_WD)
                {
                    // Setting constraints replaces any freezeRotation a brake set. This unlocks x
                    // rotation again so drive torque can spin the wheel, while Y and Z rotation
                    // and position stay frozen.
                    rearWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                    if (rearWheel.rigidbody.angularVelocity.x < maxDriveWheelVelocity)
                    {
                        rearWheel.rigidbody.AddTorque(Vector3.right * driveTorque * Time.deltaTime, ForceMode.VelocityChange);
                    }
                }

                if (wheelDriveType == eWheelDriveType.FRONT_WD || wheelDriveType == eWheelDriveType.FOUR_WD)
                {
                    frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                    if (frontWheel.rigidbody.angularVelocity.x < maxDriveWheelVelocity)
                    {
                        frontWheel.rigidbody.AddTorque(Vector3.right * driveTorque * Time.deltaTime, ForceMode.VelocityChange);
                    }
                }
                // Accelerating also tilts the body backward.
                if (inAir)
                {
                    body.AddTorque(new Vector3(-inAirRotationSpeed * 100f * Time.deltaTime, 0, 0));
                }
                else
                {
                    body.AddTorque(new Vector3(-inGroundRotationSpeed * 100f * Time.deltaTime, 0, 0));
                    // Example: accelerometer y 0.5, wheelieStrength 15 and speed 10 (sqrMagnitude
                    // 100) give 0.5 * 15 * 100 / 100 = 7.5 along body up, pushed 0.5 below the
                    // front wheel.
                    body.AddForceAtPosition(body.transform.up * Mathf.Abs(Input.acceleration.y) * wheelieStrength * body.velocity.sqrMagnitude / 100, new Vector3(frontWheel.position.x, frontWheel.position.y - 0.5f, body.transform.position.z));

                    // Random.Range(0, 3) yields 0, 1 or 2, so dust is emitted on about one step in
                    // three while the rear wheel touches ground.
                    if (rearGroundDetect.onGround && Random.Range(0, 3) == 1)
                    {
                        dustPS.particleSystem.Emit(1);
                    }

               }

            }
            else if (brake)
            {
                Rigidbody r = null;

                if (wheelDriveType == eWheelDriveType.REAR_WD || wheelDriveType == eWheelDriveType.FOUR_WD)
                {
                    r = rearWheel.rigidbody;
                }
                else
                {
                    r = frontWheel.rigidbody;
                }

                // Without reverse, braking freezes all rotation of the driven wheels. The next
                // accelerate step unlocks it through constraints.
                if (!canReverse)
                {
                    if (wheelDriveType == eWheelDriveType.REAR_WD)
                    {
                        rearWheel.rigidbody.freezeRotation = true;
                    }
                    else if (wheelDriveType == eWheelDriveType.FRONT_WD)
                    {
                        frontWheel.rigidbody.freezeRotation = true;
                    }
                    else if (wheelDriveType == eWheelDriveType.FOUR_WD)
                    {
                        rearWheel.rigidbody.freezeRotation = true;
                        frontWheel.rigidbody.freezeRotation = true;
                    }
                }
                else
                {
                    // With reverse, the wheels get negative torque until their x spin reaches
                    // -maxReverseDriveWheelVelocity.
                    float t = CalculateBrakeTorque();

                    if (wheelDriveType == eWheelDriveType.REAR_WD || wheelDriveType == eWheelDriveType.FOUR_WD)
                    {
                        rearWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                        if (rearWheel.rigidbody.angularVelocity.x > -maxReverseDriveWheelVelocity)
                        {
                            rearWheel.rigidbody.AddTorque(Vector3.right * -t * Time.deltaTime, ForceMode.VelocityChange);
                        }
                    }

                    if (wheelDriveType == eWheelDriveType.FRONT_WD || wheelDriveType == eWheelDriveType.FOUR_WD)
                    {
                        frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                        if (frontWheel.rigidbody.angularVelocity.x > -maxReverseDriveWheelVelocity)
                        {
                            frontWheel.rigidbody.AddTorque(Vector3.right * -t * Time.deltaTime, ForceMode.VelocityChange);
                        }
                    }
                }
                // Braking tilts the body forward, the mirror of acceleration.
                if (inAir)
                {
                    body.AddTorque(new Vector3(inAirRotationSpeed * 100f * Time.deltaTime, 0, 0));
                }
                else
                {
                    body.AddTorque(new Vector3(inGroundRotationSpeed * 100f * Time.deltaTime, 0, 0));
                }


            }

            // Steering torque comes on top of any accelerate or brake torque in the same step.
            // Left on the ground repeats the full accelerate tilt and wheelie push, so accelerate
            // plus left doubles both.
            if (left)
            {
                if (!inAir)
                {

                    body.AddTorque(new Vector3(-inGroundRotationSpeed * 100f * Time.deltaTime, 0, 0));
                    body.AddForceAtPosition(body.transform.up * Mathf.Abs(Input.acceleration.y) * wheelieStrength * body.velocity.sqrMagnitude / 100, new Vector3(frontWheel.position.x, frontWheel.position.y - 0.5f, body.transform.position.z));
                }
                else
                {
                    Debug.Log("Torque Air : " + inAirRotationSpeed);
                    body.AddTorque(new Vector3(-inAirRotationSpeed * 100f * Time.deltaTime, 0, 0));
                }
            }
            else if (right)
            {
                if (!inAir)
                {
                    body.AddTorque(new Vector3(inGroundRotationSpeed * 100f * Time.deltaTime, 0, 0));
                }
                else
                {
                    body.AddTorque(new Vector3(inAirRotationSpeed * 100f * Time.deltaTime, 0, 0));
                }
            }

            // Local z between 50 and 90 with forward z velocity under 8 plays uhoh once, then
            // allows it again after 5 s.
            if (body.transform.localEulerAngles.z < 90)
            {
                if (body.transform.localEulerAngles.z > 50)
                {
                    if (body.rigidbody.velocity.z < 8 && !isUhoh)
                    {
                        isUhoh = true;
                        GameManager.instance.PlayFX("uhoh");
                        Invoke("ResetLaugh", 5f);
                    }
                }
            }

            // Forward z velocity over 30 plays laugh once, then allows it again after 10 s.
            if (body.rigidbody.velocity.z > 30 && !isLaugh)
            {
                isLaugh = true;
                GameManager.instance.PlayFX("laugh");
                Invoke("ResetLaugh", 10f);
            }

			bool isAir = true;
			
			foreach(GroundDetect g in groundDetect)
			{
				if(g.onGround)
				{
                    isAir = false;
				}
			}
			
			if(isAir)
			{
				isGround = false; 
			}
			else
			{
				isGround = true;
			}
			
			if (isAir)
			{
				inAir = true;
                onAirTime += 1f * Time.deltaTime;

                float firstBonus = 0f;
                float secondBonus = 0f;
                float thirdBonus = 0f;

                // No bonus in the first second of a jump or before the first landing.
                if (onAirTime > 1f && firstGround == true)
                {
                    // The first qualifying step of a jump shows the text, pops its scale from 0 to
                    // 1.5 over 0.15 s and settles to 1 over 0.08 s, and cancels a pending hide
                    // from the last landing.
                    if (airFlag == false)
                    {
                        airFlag = true;

                        bonusText.gameObject.GetComponent<MeshRenderer>().enabled = true;

                        bonusText.transform.localScale = Vector3.zero;

                        iTween.ScaleTo(bonusText.gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.15, "easetype", "easeInSine"));
                        iTween.ScaleTo(bonusText.gameObject, iTween.Hash("x", 1f, "y", 1f, "delay", 0.15, "time", 0.08, "easetype", "easeOutSine"));

                        CancelInvoke("HideBonus");
                    }

                    // Tiers are 50 per second from 1 s to 2 s (up to 50), 65 per second from 2 s
                    // to 3.5 s (up to 97.5), then 80 per second. At 4 s in the air that gives 50 +
                    // 97.5 + 40 = 187.5, shown as 187 coins.
                    if (onAirTime > 3.5f)
                    {
                        firstBonus = 50f;
                        secondBonus = 97.5f;
                        thirdBonus = (onAirTime - 3.5f) * 80f;
                    }
                    else if (onAirTime > 2f && onAirTime <= 3.5f)
                    {
                        firstBonus = 50f;
                        secondBonus = (onAirTime - 2f) * 65f;
                    }
                    else if(onAirTime <= 2f)
                    {
                        firstBonus = (onAirTime - 1f) * 50f;
                    }

                    bonus = firstBonus + secondBonus + thirdBonus;

                    // Below 2 s the text updates only once the truncated bonus reaches 1. At 1.01
                    // s the bonus is 0.5, so the text stays unchanged.
                    if (onAirTime <= 2f && (int)bonus > 0)
                    {
                        bonusText.Text = "AIRTIME\n+ " + (int)bonus + " coins";
                    }
                    else if (onAirTime > 2f && onAirTime <= 3.5f)
                    {
                        bonusText.Text = "AWESOME AIRTIME\n+ " + (int)bonus + " coins";

                        // The yeah sound plays once per jump on reaching the awesome tier, and
                        // landing then plays the crowd sound.
                        if (isYeah == false)
                        {
                            GameManager.instance.PlayFX("yeah");
                            isYeah = true;

                            Debug.Log("LAUGH");
                        }
                    }
                    else if (onAirTime > 3.5f)
                    {
                        bonusText.Text = "AMAZING AIRTIME\n+ " + (int)bonus + " coins";
                        
                    }

                }
				
			}
			else
			{
				inAir = false;
				
				firstGround = true;
               
                if (isYeah == true)
                {
                    GameManager.instance.PlayFX("crowd");
                    Debug.Log("Crowd");
                    isYeah = false;
                }

				// Pays only if the display was shown for this jump. A bonus of exactly 1 or less
				// pays nothing, and above that the value is truncated, so 1.5 pays 1.
				if(airFlag == true)
				{
                    airFlag = false;
                    if (bonus > 1f)
                    {
                        Invoke("HideBonus", 0.80f);

                        GameManager.instance.cash += (int)bonus;
                        GameManager.instance.HUDCoin.Text = "" + (GameManager.instance.cash + GameManager.instance.balance);
                    }
				}
				
				onAirTime = 0f;
				bonus = 0;
			}
        }

    }

    IEnumerator ReversingCoRtn(float secondsToReverse)
    {
        yield return new WaitForSeconds(secondsToReverse);
    }

    /// <summary>
    /// Computes t = brakeTorque * exp(-brakeConstant / v) + reverseTorque, where v is forward z
    /// velocity clamped to at least 0.0001 so the division holds. At rest or moving backward the
    /// exponential term is near 0, leaving just reverseTorque. With the defaults, v = 5 gives 100 *
    /// e^-1 + 20 ≈ 56.8, and t approaches 120 at high speed.
    /// </summary>
    private float CalculateBrakeTorque()
    {
        float fVel = body.rigidbody.velocity.z;
        fVel = Mathf.Max(fVel, 0.0001f);

        float t = brakeTorque * Mathf.Exp(-1 * brakeConstant / fVel);
        t += reverseTorque;

        return t;
    }

}
