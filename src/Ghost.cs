/*
 * Records the player's bike as sampled poses and replays a saved run as a ghost rival. While
 * recording, FixedUpdate samples the body position, rotation and rear-wheel angle every twelfth
 * physics step into parallel lists, and SaveData writes them with BinaryFormatter to a per-level
 * file. LoadGhost reads that file or the bundled TextAsset, StartPlay starts the clock, and Update
 * interpolates between the two samples around the elapsed time. In multiplayer, Update instead
 * eases toward an observed remote transform, and KillGhost turns the ghost into a ragdoll.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Ghost : MonoBehaviour {

	/// <summary>
	/// Single live instance; Awake destroys the game object of any later copy, so other scripts
	/// reach the ghost through this field.
	/// </summary>
	public static Ghost instance;
	
	[System.Serializable]
	public class GhostingData{
		public int vehicleType;
		
		public List<float> bodyPosX = new List<float>();
		public List<float> bodyPosY = new List<float>();
		
		public List<float> bodyRotX = new List<float>();
		public List<float> bodyRotY = new List<float>();
		public List<float> bodyRotZ = new List<float>();
		public List<float> bodyRotW = new List<float>();
		
		public List<float> wheelRotZ = new List<float>();
		
		public List<float> time = new List<float>();
	}
	
	private GhostingData ghostingData = new GhostingData();
	private GhostingData loadedGhostingData = new GhostingData();
	
	private Motorcycle_Controller car;
	/// <summary>
	/// Recording rate in physics steps; with a 0.02 s fixed step, one sample every 12 steps is one
	/// per 0.24 s.
	/// </summary>
	private int sampling = 12;
	private int dataIndex;
	private bool ghostStart;
	
	private bool isRecording;
	private float timestamp;
	private int counter;
	private float startTime;
	private float playStartTime;
	public Transform driver;
	
	private int countUpdate;
	
	private float timeSampling = 0.1f;
	
	public TextAsset ghostData;
	
	public ParticleSystem smokePS;
	
	private Transform rearWheel;
	private Transform frontWheel;
	
	private int ghostVehicleType;
	
	private bool isDead;
	private bool againstGhost;

	Transform clientTransform;
	bool isMultiplayer;
	Vector3 targetPos;

	Vector2 deathPoint = new Vector2(Mathf.Infinity, Mathf.Infinity);
	
	// Use this for initialization
	void Awake()
	{
		if(instance != null && instance != this) {
			Destroy(this.gameObject);
		}else{
			instance = this;
		}

	} 
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log("DATAPATH : " + Application.persistentDataPath);
		
		rearWheel = transform.FindChild("rear_wheel");
		frontWheel = transform.FindChild("front_wheel");
		driver = transform.FindChild("driver");
		// Cached once here; Update plays the recording only when this is set, whatever flag is
		// passed to LoadGhost.
		againstGhost = GameManager.instance.againstGhost;
	}
	
	public Animation GetGhostDriver()
	{
		return driver.animation;
	}
	
	public int GetGhostType()
	{
		return ghostVehicleType;
	}
	
	public bool IsGhostDead()
	{
		return isDead;
	}
	
	public float GhostDistance()
	{
		// World z of the last sample, i.e. how far the loaded run got; fails on an empty
		// recording.
		return loadedGhostingData.bodyPosX[loadedGhostingData.bodyPosX.Count-1];
	}
	
	public void SetVehicle(Motorcycle_Controller mc)
	{
		car = mc;
		ghostingData.vehicleType = car.carIdx;
	}
	
	public void StartRecord()
	{
		isRecording = true;
		startTime = Time.time;
	}
	
	void ActivateRagdoll()
	{
		driver.animation.enabled = false;
		driver.transform.parent = null;
		transform.GetComponent<RagdollReference>().ActivateRagdoll();
		transform.GetComponent<RagdollReference>().ActivateRigidbody();
		transform.GetComponent<RagdollReference>().ActivateVehicleRigidbody();
		smokePS.Stop();
		
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Rider"), LayerMask.NameToLayer("Vehicle"),false);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Rider"), LayerMask.NameToLayer("RiderCollider"),false);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Rider"), LayerMask.NameToLayer("Rider"),false);
	}
	
	public void SaveData()
	{	
		BinaryFormatter bf = new BinaryFormatter();
		// One file per level index, overwritten on each save; LoadGhost(true) reads the same path.
		FileStream fs = File.Create(Application.persistentDataPath + "/ghost" + GameManager.instance.levelIdx + ".txt");
		
		bf.Serialize(fs, ghostingData);
		fs.Close();
	}
	
	void RecordData()
	{
		// The first sample resets the clock, so time[0] is always 0 whatever StartRecord set.
		if(ghostingData.time.Count == 0) startTime = Time.time;
		
		ghostingData.bodyPosX.Add(car.body.transform.position.z);
		ghostingData.bodyPosY.Add(car.body.transform.position.y);
		
		ghostingData.bodyRotX.Add(car.body.transform.rotation.x);
		ghostingData.bodyRotY.Add(car.body.transform.rotation.y);
		ghostingData.bodyRotZ.Add(car.body.transform.rotation.z);
		ghostingData.bodyRotW.Add(car.body.transform.rotation.w);
		
		// Only the rear wheel's angle is kept; playback applies it to both wheels.
		ghostingData.wheelRotZ.Add(car.rearWheel.eulerAngles.z);
		
		float t = Time.time - startTime;
		
		ghostingData.time.Add(t);
	}
	
	public void LoadGhost(bool againstGhost)
	{	
		BinaryFormatter bf = new BinaryFormatter();
		
		if(againstGhost)
		{
			Debug.Log("VERSUS SELF");
			FileStream fs = File.Open(Application.persistentDataPath + "/ghost" + GameManager.instance.levelIdx + ".txt", FileMode.Open);
			loadedGhostingData = bf.Deserialize(fs) as GhostingData;
			fs.Close();
		}else{
			Debug.Log("VERSUS CPU");
			MemoryStream ms = new MemoryStream(ghostData.bytes);
			loadedGhostingData = bf.Deserialize(ms) as GhostingData;
			Debug.Log("Ghost Loaded : " + ghostData.name);
		}
		
		ghostVehicleType = loadedGhostingData.vehicleType;
		
		Debug.Log("SIZE DATA : " + loadedGhostingData.time.Count);
		// Indexes by the time count, which assumes every list has that length; an empty recording
		// throws here.
		Debug.Log("Ghost END : " + loadedGhostingData.bodyPosX[loadedGhostingData.time.Count-1]);

	}
	
	public void StartPlay()
	{
		startTime = Time.time;
		playStartTime = Time.time;
		ghostStart = true;
	}
	
	public void KillGhost()
	{
		Debug.Log("IS BATTLE : " + Database.isBattle);
		if(Database.isBattle)
		{
			Debug.Log("GHOST KILLED");
		
			ghostStart = false;
			ActivateRagdoll();
			isDead = true;
			GameManager.instance.KnobDead();
		}
	}
	
	public void StopRecord()
	{
		// Takes one last sample so the run ends at the exact stop moment rather than at the
		// previous twelfth step.
		RecordData();
		isRecording = false;
	}
	
	void PlayUpdate()
	{
		float t = Time.time - playStartTime;
		float lerp = 0;
		int index = -1;
		
		// Linear scan for the last sample whose time is not after t. Example: times 0, 0.24, 0.48
		// and t = 0.3 give index 1.
		for(int i=0;i<loadedGhostingData.time.Count;i++)
		{
			if(t >= loadedGhostingData.time[i])
			{
				index = i;
			}else{
				break;
			}
		}
		
		// Past the final sample there is nothing to interpolate toward, so the run counts as
		// finished.
		if(index == loadedGhostingData.time.Count-1)
		{
			GameManager.instance.CheckLose();
			KillGhost();
		}else{
			float dt = loadedGhostingData.time[index+1] - loadedGhostingData.time[index];
			
			// Fraction between the two samples; continuing the example, (0.3 - 0.24) / 0.24 =
			// 0.25.
			lerp = (t - loadedGhostingData.time[index])/dt;
			
			float posY = Mathf.Lerp(loadedGhostingData.bodyPosY[index],loadedGhostingData.bodyPosY[index+1],lerp);
			float posX = Mathf.Lerp(loadedGhostingData.bodyPosX[index],loadedGhostingData.bodyPosX[index+1],lerp);
			
			float rotX = Mathf.Lerp(loadedGhostingData.bodyRotX[index],loadedGhostingData.bodyRotX[index+1],lerp);
			float rotY = Mathf.Lerp(loadedGhostingData.bodyRotY[index],loadedGhostingData.bodyRotY[index+1],lerp);
			float rotZ = Mathf.Lerp(loadedGhostingData.bodyRotZ[index],loadedGhostingData.bodyRotZ[index+1],lerp);
			float rotW = Mathf.Lerp(loadedGhostingData.bodyRotW[index],loadedGhostingData.bodyRotW[index+1],lerp);
			
			// x is fixed at -4; the recorded z comes back from bodyPosX and the height from
			// bodyPosY.
			gameObject.transform.position = new Vector3(-4,posY,posX);
			gameObject.transform.rotation = new Quaternion(rotX,rotY,rotZ,rotW);
			
			float rotWheelZ = Mathf.Lerp(loadedGhostingData.wheelRotZ[index],loadedGhostingData.wheelRotZ[index+1],lerp);
			rearWheel.eulerAngles = new Vector3(rearWheel.eulerAngles.x,rearWheel.eulerAngles.y,rotWheelZ);
			frontWheel.eulerAngles = new Vector3(frontWheel.eulerAngles.x,frontWheel.eulerAngles.y,rotWheelZ);
		}
			
	}

	// MULTIPLAYER
	public void SetObserver(Transform obs)
	{
		Debug.Log("SET OBSERVER");

		clientTransform = obs;
		obs.parent = transform;
		isMultiplayer = true;
	}
	public void SetDeathPoint(float pointX, float pointY)
	{
		Debug.Log("SET DeathPoint");
		deathPoint = new Vector2(pointX,pointY);
	}
	
	void FixedUpdate()
	{
		// The first FixedUpdate samples at once because counter starts at 0; the reset keeps the
		// counter small.
		if(counter % sampling == 0)
		{
			counter = 0;
			
			if(isRecording)
			{
				RecordData();
			}
		}
		
		counter++;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(ghostStart && againstGhost) 
		{
			PlayUpdate();

			
		}
		if (isMultiplayer && !isDead && clientTransform!=null) {
			
			// Moves deltaTime*5 of the remaining gap each frame, e.g. 1/12 at 60 fps, so the ghost
			// trails the remote player smoothly.
			float lerp = Time.deltaTime*5;
			targetPos = new Vector3(-4, clientTransform.position.y, clientTransform.position.z);
			transform.position = Vector3.Lerp(transform.position, targetPos, lerp);
			transform.rotation = Quaternion.Lerp(transform.rotation, clientTransform.rotation, lerp);
			
		}

	}
}
