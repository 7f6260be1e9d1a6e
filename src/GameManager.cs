/*
 * Runs one play session of a driving game as a scene-wide singleton. Start wires the HUD
 * references from GuiList and sets up pooled audio. It then either starts the run directly or
 * first sets up a Photon room, after which OnInitGameCompleted spawns the first track piece, the
 * player's vehicle and, depending on race mode, an enemy, a recorded ghost or a networked
 * opponent. Each frame, Update streams track pieces from the object pool, moves the camera with
 * speed, tracks distance, drains fuel and compares the player with the ghost to drive the distance
 * bars and taunts. Losing, running dry or beating the opponent leads to FinishGUI, which records a
 * new best distance and hides the HUD; FinishDelay then stores ghost progress and coins and
 * animates the result panel. Shared flags such as isDead and isFinish link these stages, and
 * Update stops its gameplay work once either is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour { 
    /// <summary>
    /// Set by Awake on the first manager to wake and cleared in OnDestroy; the instance getter and
    /// Exists fall back to a scene search whenever it is null.
    /// </summary>
    private static GameManager s_Instance = null;
    /// <summary>
    /// Finds the manager in the scene on first use. Calling its Awake here registers it even if
    /// Unity has not woken it yet, and m_awake keeps the later engine call from running Awake
    /// twice. It returns null when the scene has no manager, and logs an error only in the editor.
    /// </summary>
    public static GameManager instance {
		get {
			if( s_Instance == null ) {
				GameManager p_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                if (p_instance != null) {
                    p_instance.Awake();
                }
				s_Instance = p_instance;
				
				if( s_Instance == null && Application.isEditor ) {
					Debug.LogError( "Could not locate a Player object. You have to have exactly one Player in the scene." );
				}
			}
			
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Uses the same lookup as the instance getter but logs nothing, so callers can test for a
	/// manager without triggering the editor error.
	/// </summary>
	public static bool Exists() {
		if( s_Instance == null ) {
			GameManager p_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            if (p_instance != null) {
                p_instance.Awake();
            }
			s_Instance = p_instance;
		}
		
		return s_Instance != null;
	}

    public bool recordGhost;
    public bool againstGhost;
    public VehicleType selectEnemy;
    /// <summary>
    /// Records why the run ended: Lose stores it and FinishDelay picks the end animation from it.
    /// Only Crash, Drown and Fuel have cases in that switch, so Win and Lose show nothing through
    /// it.
    /// </summary>
    public enum LoseState { Crash = 0, Drown = 1, Fuel = 2, Win = 3, Lose = 4 }
    public LoseState loseState;

    public GameObject player;
    public GameObject[] cars;
    public int levelIdx;
    public float maxGas                          = 240f;
    public float levelDistance                   = 5000f;
    
    public GuiList          GUIList;
    public SpriteText       HUDCoin;
    public UIProgressBar    HUDGas;
    private UIProgressBar   HUDGasRed;
    private SpriteText      distanceText;
    private SpriteText      maxDistanceText;
    private SpriteText      bestDistanceText;
    private SpriteText      nextFuelText;
    public GameObject       HUDBonus;

    public ParticleSystem      backFlipParticle;
    public ParticleSystem      frontFlipParticle;

    public ParticleSystem[]    coin1;
    public ParticleSystem[]    coin5;
    public ParticleSystem[]    coin10;
    public ParticleSystem[]    jerryCan;
    public ParticleSystem[]    explosionPS;
    public ParticleSystem      diamondParticle;
    public Transform        waterSplash;
    public AudioClip        coinClip;
    /// <summary>
    /// Five GameObjects, each with an AudioSource holding coinClip. InitCoinAudio creates them and
    /// PlayCoin plays them in turn through coinAudioIdx, so quick pickups overlap instead of
    /// restarting a single source.
    /// </summary>
    private List<GameObject>   coinAudioSource;
    private int                coinAudioIdx                  = 0;
    private float              coinPitch                     = 1.0f;

    public AudioSource         brakeAudio;
    public AudioClip           brakeClip;
    private GameObject         brakeGO;

    private Transform       cameraMain;
    public CinematicCam     cinematic;
    public GameObject       modulBuffer;
    /// <summary>
    /// Armed whenever player and ghost are within 3 units along z. A taunt can only fire on the
    /// first frame after they separate again, and that frame disarms it.
    /// </summary>
    private bool            teaseTreshold = true;
    public Transform        playerCar;
    public GameObject[]     modul;
    public GameObject       trackBlocking;
    private GameObject      knobPlayer;
    private GameObject      knobEnemy;

    /// <summary>
    /// Track pieces in the scene, oldest first. SpawnLevel appends to the end and, once enough
    /// pieces have spawned, returns the first one to the pool.
    /// </summary>
    private List<GameObject>   activeModul;
    private List<GameObject>   deletedModul;
    /// <summary>
    /// One more than the number of pieces placed by SpawnLevel; it selects the next prefab and
    /// decides when trimming starts.
    /// </summary>
    private int                modulCounter                  = 1;
    
    private Motorcycle_Controller     mc;
    private Transform               ghostTransform;
    private Animation               ghostDriver;
    private int                     ghostType;
    /// <summary>
    /// Where the loaded ghost's run ended along z. It stays float.MaxValue when no ghost is loaded,
    /// so the d &gt; ghostDistance check in Update never holds in that case.
    /// </summary>
    private float                   ghostDistance = float.MaxValue;
    
    private int                idxCar                       = 0;
	
	public int                 cash                         = 0;
	public int                 balance                      = 0;
	             
    public float               gas                          = 0;
    private float              lastCoinTime                 = 0;
    private bool               noteRising                   = true;
	
    private UISlider           distanceBarPlayer;
    private UISlider           distanceBarEnemy;
    /// <summary>
    /// Furthest z reached. It is never lowered, because Update keeps the larger of this value and
    /// the current position.
    /// </summary>
    public float               distancePlayer               = 0;
	public bool 			   isBackward					= false;
    public bool                isDead                       = false;
    public bool                isFinish                     = false;
    public GameObject          blobPlayer;
    
    private bool               enableContinue               = false;

    /// <summary>
    /// Fuel pickup transforms on the active pieces. SpawnLevel adds each new piece's pickup and
    /// drops the one on the piece it pools; RemoveFuel drops collected ones.
    /// </summary>
    private List<Transform>    availableFuel;
    private Transform          nextFuel;

    /// <summary>
    /// Number of 500-unit milestones passed; the next one is at 500 + level * 500.
    /// </summary>
    private int                level                        = 0;
    private float              playerTeaseCooldown          = 0f;
    private float              enemyTeaseCooldown           = 0f;
    private int                bestDistance                 = 0;
	
    private Transform          bottomGUI;
    private Transform          topGUI;
    private LevelCompleteView  levelCompletedView;
    private UIStateToggleBtn   toggleVibrate;
    private UIStateToggleBtn   toggleSound;
    private UIButton           pauseBt;
    private GameObject         pauseParent;
    

    private int                pentatonicIdx                = 0;
    private float              cameraTweenDeviation         = 32f;      // for camera tweening.
    
    public bool                hasStart                     = false;
    private int                showTuts                     = 0;
    public bool                isTutorial                   = false;
    private bool               isEnemyGhost                 = true;
    private int                ghostEnemy                   = 0;
    /// <summary>
    /// Set by CheckLose when the player is behind ghostDistance. It blocks saving the run as a new
    /// ghost and blocks counting a win against the ghost.
    /// </summary>
    private bool               isLose                       = false;
    private bool               isCinematic                  = true;
    private float              startTime                    = 0;
    
    // MULTIPLAYER SETTINGS
    public RaceMode            racemode;
    /// <summary>
    /// The z position the player must pass after the opponent leaves while ahead; Update calls
    /// Beating once playerCar.position.z exceeds it.
    /// </summary>
    private float              challengeTarget              = 0f;
    private bool               multiplayerWin               = false;
    public GameObject          watchBt;
    public GameObject          dialogBox;
    public ConfettiParticle    confettiManager;

    private PhotonView         networkManager;
    private bool               isChallenged                 = false;
    public bool                slowMo                       = true;
    private bool               slowMoFlag                  = false;
    private bool               slowDirection                = false;
    private int                beatcoin                     = 0;

    /// <summary>
    /// Decided in FinishGUI and acted on in FinishDelay, which writes the vehicle index and saves
    /// the ghost data after a new best distance.
    /// </summary>
    private bool               saveGhost                    = false;
    /// <summary>
    /// Set in FinishGUI when the player beat the ghost. FinishDelay then either advances the enemy
    /// index or stores the player's car as the self-ghost vehicle.
    /// </summary>
    private bool               saveGhostPointer             = false;
    private GameObject         networkObserver;
    #region Initialization code

	protected bool m_started = false;
	/// <summary>
	/// Guards Awake, which the instance getter or Exists can run before Unity calls it.
	/// </summary>
	protected bool m_awake = false;

    /// <summary>
    /// Clears the static reference so a manager in the next loaded scene can register itself, and
    /// removes the separate coin and brake audio objects made in Start.
    /// </summary>
    public void OnDestroy()
    {
        s_Instance = null;
        DestroyAudio();
    }
	
	/// <summary>
	/// This function is called when the object becomes enabled and active.
	/// </summary>
	void Awake() {
		if(m_awake){return;}  // don't want awake to ever be double called!
		m_awake = true;
		
		if( s_Instance != null ) {
			Debug.LogError( "You can only have one instance of this singleton object in existence." );
		}
		else {
			s_Instance = this;
		}
        racemode = Database.racemode;
    }

    public void OnGUI()
    {
        if (PhotonNetwork.connected && racemode == RaceMode.Multiplayer)
        {
        }
    }

    /// <summary>
    /// Prepares the session and then branches. Single-player modes go straight to
    /// OnInitGameCompleted, while multiplayer first sets up the network through MultiplayerMode and
    /// waits for NetworkReady.
    /// </summary>
    void Start() {       
        startTime = Time.time;
        GameInput.instance.useGUIasInput = Database.useGUIInput;
        AndroidGoogleAnalytics.instance.SendEvent("Gameplay", "PlayCount", "Count");
        Database.notAdPlace = true;
        Database.HideAds();   
        // Copies the HUD references out of GUIList. It must come before the uses of pauseBt,
        // bestDistanceText and the other HUD fields below, which are null until then.
        SerializeGUI();

        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Water"), LayerMask.NameToLayer("Bark"));
        GUIList.loadingScreen.SetActive(false);
        pauseBt.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        pauseParent.SetActive(false);
        InitCoinAudio();
        InitBrakeAudio();
        // Best distance is kept per level under a key built from levelIdx; for example, levelIdx 3
        // reads Distance3, with 0 as the default.
        bestDistance = PlayerPrefs.GetInt("Distance" + levelIdx, 0);
        bestDistanceText.Text = bestDistance + "m";
        // level is 0 here, so the target shows as / 500m; Update raises it by 500 at each
        // milestone.
        maxDistanceText.Text = "/ " + ((level + 1) * 500) + "m";
        GUIList.fuelLow.gameObject.SetActive(false);
        balance = PlayerPrefs.GetInt("Cash", 0);
        HUDCoin.Text = string.Empty + balance;
        HUDGas.Value = 1.0f;
        HUDGasRed.Color = new Color(1f, 1f, 1f, 0f);

        audio.volume = 0.8f;
        // Restores the saved master volume, using 1 when none is stored, and shows the sound
        // toggle as off when the volume was muted.
        AudioListener.volume = PlayerPrefs.GetFloat("SoundVolume", 1f);
        if (AudioListener.volume == 0)
            toggleSound.SetToggleState("SoundOff");

        toggleVibrate.SetValueChangedDelegate(ToggleDelegate);
        toggleSound.SetValueChangedDelegate(ToggleDelegate);

        foreach (Transform g in GUIList.finishObjects)
            g.localScale = Vector3.zero;

        foreach (GameObject g in GUIList.endVisual)
            g.SetActive(false);

        cameraMain = CamMarker.instance.mainCamera.transform;
        Debug.Log("CameraMain : " + cameraMain);
        GUIList.finishBG.gameObject.SetActive(false);

        activeModul = new List<GameObject>();
        deletedModul = new List<GameObject>();
        availableFuel = new List<Transform>();

        // Replaces the prefab reference with a live instance; OnInitGameCompleted and SpawnLevel
        // then move it to the end of the newest piece.
        modulBuffer = Instantiate(modulBuffer, Vector3.zero, Quaternion.identity) as GameObject;

        idxCar = PlayerPrefs.GetInt("Car", 0);
        // The tutorial always uses car 0 and hides the best-distance display.
        if (Application.loadedLevelName == "Tutorial")
        {
            idxCar = 0;
            bestDistanceText.transform.parent.gameObject.SetActive(false);
        }
        GUIList.trophy.SetActive(false);
        // Hides the watch-ads button by setting its x and y scale to zero; PopButton later grows
        // it back to 1.
        watchBt.transform.localScale = new Vector3(0, 0, watchBt.transform.localScale.z);
        Debug.Log("RaceMode : " + racemode);
        if (racemode != RaceMode.Multiplayer)
        {
            OnInitGameCompleted();
        }
        else
        {
            MultiplayerMode();
        }
    }

    /// <summary>
    /// Builds the run: the first track piece at the origin, the player's vehicle at the
    /// vehicle_spawn object, and the opponent for the race mode. It then queues Intro for 1.5
    /// seconds later and spawns the second piece. In multiplayer it relies on ghostType already
    /// being set through SetEnemyType; otherwise the opponent loads as type 0.
    /// </summary>
    void OnInitGameCompleted()
    {
        hasStart = true;
        Invoke("Intro", 1.5f);
        CamMarker.instance.UseMainCamera();

        GUIList.multiPlayerCam.SetActive(false);
        Debug.Log("OnInitGameCompleted");
        // Piece 0 is used only here, as the opening piece; SpawnLevel cycles through indices 1
        // onward.
        GameObject go = ObjectPool.instance.GetObjectForType(modul[0].name, true);
        go.transform.position = Vector3.zero;
        go.transform.rotation = Quaternion.identity;
        modulBuffer.transform.position = go.GetComponent<ObjectReference>().modulEnd.position;

        activeModul.Add(go);

        Transform vehicleSpawn = GameObject.Find("vehicle_spawn").transform;
        player = Instantiate(cars[idxCar], vehicleSpawn.position, Quaternion.identity) as GameObject;
        mc = player.GetComponent<Motorcycle_Controller>();
        // Upgrades load before fuelTank is read into maxGas, and the tank starts full.
        gameObject.GetComponent<UpgradeManager>().autoLoadUpgrade(mc);
        playerCar = mc.body.transform;
        maxGas = mc.fuelTank;
        gas = maxGas;
        if (racemode == RaceMode.Multiplayer)
        {
            Debug.Log("Multi - Load Vehicle & Set Observer");
            EnemyManager.instance.LoadVehicle((VehicleType)ghostType, vehicleSpawn.position);
            // The network observer is parented to the vehicle body so it follows the player's car.
            networkObserver = PhotonNetwork.Instantiate("NetworkObserver", playerCar.position, playerCar.rotation, 0);
            networkObserver.transform.parent = playerCar;

            // The match cost comes off the shown balance now. FinishDelay later saves cash +
            // balance, so the fee stays deducted in the stored total.
            balance -= Database.matchCost;
            HUDCoin.Text = string.Empty + balance;

            againstGhost = true;

            ghostTransform = Ghost.instance.driver.FindChild("Driver_Bip001");
            ghostDriver = Ghost.instance.GetGhostDriver();
            Ghost.instance.SetVehicle(mc);
            Ghost.instance.StartRecord();
            Invoke("AnimateKnob", .5f);
        }

        // Battle is on in every mode except Single and the tutorial. The intro cinematic follows
        // it, except in the tutorial.
        if (Application.loadedLevelName == "Tutorial" || racemode == RaceMode.Single)
            Database.isBattle = false;
        else
            Database.isBattle = true;

        Debug.Log("IsBattle : " + Database.isBattle);
        isCinematic = Database.isBattle;
        if (Application.loadedLevelName == "Tutorial")
            isCinematic = false;
        // Single-player opponent setup. selfGhost holds the VehicleGhost value, which is the car
        // index of a saved ghost or -1 if none; ghostEnemy counts the enemies beaten on this
        // level.
        if (Application.loadedLevelName != "Garage" && racemode != RaceMode.Multiplayer)
        {
            int vehicleGhost = PlayerPrefs.GetInt("SelfGhost" + levelIdx, 0);
            int selfGhost = PlayerPrefs.GetInt("VehicleGhost" + levelIdx, -1);
            ghostEnemy = PlayerPrefs.GetInt("GhostEnemy" + levelIdx, 0);

            bool isRecordLoaded = false;

            Debug.Log("GhostExist : " + selfGhost);
            Debug.Log("GhostEnemy : " + ghostEnemy);

            // FinishDelay raises GhostEnemy by one per win while it is below 8. A value of 8
            // therefore means every enemy is beaten, and a saved own ghost becomes the opponent.
            if (selfGhost > -1 && ghostEnemy > 7)
            {
                isEnemyGhost = false;
                isRecordLoaded = true;
                Debug.Log("Versus Best Ghosting");
            }

            againstGhost = Database.isBattle; // main or fight

            bool isLoad = true;
            // Ghost mode without any saved ghost becomes a plain run, with no battle, no cinematic
            // and nothing loaded.
            if (selfGhost < 0 && racemode == RaceMode.Ghost)
            {
                Database.againstGhost = false;
                againstGhost = false;
                isCinematic = false;
                Database.isBattle = false;
                isLoad = false;
            }

            if (againstGhost)
            {

                if (racemode == RaceMode.Battle)
                {
                    Database.againstGhost = false;
                    Database.isBattle = true;
                    selectEnemy = EnemyManager.instance.enemies[ghostEnemy].vehicle;
                    Debug.Log("MELAWAN ENEMY!");
                }
                else if (racemode == RaceMode.Ghost)
                {
                    selectEnemy = (VehicleType)selfGhost;
                    isEnemyGhost = false;
                    Debug.Log("MELAWAN SELF GHOST!");
                }

                Debug.Log("SELECT ENEMY : " + selectEnemy);

                levelCompletedView.isMultiPlayer = true;
            }



            EnemyManager.instance.LoadEnemy(selectEnemy, vehicleSpawn.position, ghostEnemy);
            Ghost.instance.SetVehicle(mc);
            Ghost.instance.StartRecord();
            Ghost.instance.StartPlay();

            // Loads the recorded run; LoadGhost gets true when the player's own ghost is the
            // opponent. ghostDistance then holds the point where that run ended.
            if (racemode != RaceMode.Single && isLoad)
            {
                Ghost.instance.LoadGhost(!isEnemyGhost);
                ghostTransform = Ghost.instance.driver.FindChild("Driver_Bip001");
                ghostDriver = Ghost.instance.GetGhostDriver();
                ghostType = Ghost.instance.GetGhostType();
                ghostDistance = Ghost.instance.GhostDistance();
                Invoke("AnimateKnob", .5f);
            }
            else
            {
                // With no ghost to race, the ghost object is shrunk to zero and both distance bars
                // are hidden.
                Ghost.instance.gameObject.transform.localScale = Vector3.zero;
                distanceBarEnemy.gameObject.SetActive(false);
                distanceBarPlayer.gameObject.SetActive(false);
            }

        }

        if (isCinematic)
        {
            cinematic.gameObject.SetActive(true);
        }
        else
        {
            PlayFX("countdown");
        }

        if (Application.loadedLevelName == "Tutorial")
        {
            distanceBarEnemy.gameObject.SetActive(false);
            distanceBarPlayer.gameObject.SetActive(false);
        }

        GUIList.buttonController.SetDriver(mc.driver);
        
        // Places the second piece, and modulCounter goes from 1 to 2.
        SpawnLevel();
        GUIList.throttlePitch.Pitching(mc.body.audio, mc.body.audio.pitch);
    }

    /// <summary>
    /// Begins play: shows the intro animation and countdown, re-enables the pause button that Start
    /// disabled, and starts the manager's own audio. Intro calls it directly when there is no
    /// cinematic.
    /// </summary>
    public void StartGame()
    {        
        hasStart = true;
        levelCompletedView.LevelCompleted(level, true);
        GUIList.introGo.SetActive(true);
        GUIList.introGo.GetComponent<Animator>().enabled = true;
        GUIList.introGo.renderer.enabled = true;
        PlayFX("countdownstart");
        pauseBt.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        GamePlayButtonsController.instance.ActivateButton();
        audio.Play();

    }

    /// <summary>
    /// Creates the shared network manager and announces this player's car to the others, buffered
    /// so that later joiners also receive it. A non-master client also sends ClientReady to
    /// everyone via the server. The pause button is hidden for the match.
    /// </summary>
    void MultiplayerMode()
    {
        Debug.Log("MultiplayerMode");
        GameObject go = PhotonNetwork.Instantiate("NetworkManager", Vector3.zero, Quaternion.identity, 0);
        networkManager = go.GetComponent<PhotonView>();
        networkManager.RPC("VehicleInfo", PhotonTargets.OthersBuffered, idxCar);
        pauseBt.gameObject.SetActive(false);
        if (!PhotonNetwork.isMasterClient)
        {
            Debug.Log("Player Client said OK : " + PhotonNetwork.player.ID);
            networkManager.RPC("ClientReady", PhotonTargets.AllViaServer);
        }
    }

    /// <summary>
    /// Starts the match; the master client first closes and hides the room so no one else can join.
    /// </summary>
    public void NetworkReady()
    {
        if(PhotonNetwork.isMasterClient)
        {
            Debug.Log("CloseRoom");
            PhotonNetwork.room.open = false;
            PhotonNetwork.room.visible = false;
        }
        OnInitGameCompleted();
    }

    /// <summary>
    /// When the player is still short of distance, shows the challenge and sets the target that
    /// Update checks each frame. Either way, pause comes back and retry is disabled.
    /// </summary>
    public void BeatChallenge(float distance)
    {
        if (distancePlayer < distance)
        {
            Debug.Log("BeatChallenge");
            levelCompletedView.ShowChallenge((int)distance);
            isChallenged = true;
            challengeTarget = distance;
        }
        
        pauseBt.gameObject.SetActive(true);
        GUIList.retryBt.SetControlState(UIButton.CONTROL_STATE.DISABLED);
    }

    /// <summary>
    /// Marks a multiplayer win and plays the celebration. Invoke delays run on scaled time: SlowMo
    /// at 0.35 sets timeScale to 0.1, so the 0.2 scaled seconds until SlowMoOff at 0.55 last about
    /// 2 real seconds. FinishGUI runs at once, so the result panel timing starts from this call.
    /// </summary>
    public void Beating()
    {
        multiplayerWin = true;
        isChallenged = false;
        slowMoFlag = true;
        slowDirection = true;
        confettiManager.PlayRain();
        PlayFX("success");
        PlayFX("claps");
        Invoke("HideTrophy", .55f);
        Invoke("SlowMo", .35f);
        Invoke("SlowMoOff", .55f);
        FinishGUI();
    }

    void SlowMo()
    {
        Time.timeScale = .1f;
    }

    void SlowMoOff()
    {
        Time.timeScale = 1;
        confettiManager.PlayFireworks();
    }

    /// <summary>
    /// Each call plays the coin sound and adds 20 coins. On the call after the tenth award it
    /// cancels its own repeat, for 200 coins in total.
    /// </summary>
    void BeatingCoins()
    {
        if (beatcoin == 10)
        {
            CancelInvoke("BeatingCoins");
            return;
        }
        PlayCoin();
        cash += 20;
        HUDCoin.Text = string.Empty + (cash + balance);
        beatcoin++;
    }

    /// <summary>
    /// Pops the trophy to 1.1 over 0.2 seconds, then shrinks it to zero, and clears slowMoFlag.
    /// </summary>
    void HideTrophy()
    {
        Debug.Log("HideTrophy");
        GameObject trophy = GUIList.trophy;
        iTween.ScaleTo(trophy, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.1f, "time", 0.2, "easetype", "easeOutQuad"));
        iTween.ScaleTo(trophy, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "delay", 0.2, "time", 0.15, "easetype", "easeInQuad"));
        slowMoFlag = false;
    }

    void WinMultiplayer()
    {

    }

    public void SetEnemyType(int type)
    {
        ghostType = type;
    }

    /// <summary>
    /// With a cinematic, time is frozen at 0 and the camera strafe starts; without one, the run
    /// starts at once.
    /// </summary>
    public void Intro()
    {
        if (isCinematic)
        {
            Time.timeScale = 0f;
            cinematic.gameObject.SetActive(true);
            cinematic.StrafeUp();
        }
        else
        {
            StartGame();
        }
        Debug.Log("isCINEMATIC : " + isCinematic);
    }

    private void InitBrakeAudio()
    {
        brakeGO = new GameObject("BrakeAudio");
        brakeAudio = brakeGO.AddComponent<AudioSource>();
        brakeAudio.loop = false;
        brakeAudio.playOnAwake = false;
        brakeAudio.clip = brakeClip;
    }

    /// <summary>
    /// Creates five sources, matching the wrap at 5 in PlayCoin and the loop in DestroyAudio; the
    /// count must stay in step across all three.
    /// </summary>
    private void InitCoinAudio()
    {
        coinAudioSource = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            GameObject go = new GameObject("CoinAudioSource" + i);
            AudioSource src = go.AddComponent<AudioSource>();
            src.loop = false;
            src.playOnAwake = false;
            src.clip = coinClip;
            coinAudioSource.Add(go);
        }
    }

    private void DestroyAudio()
    {
        for (int i = 0; i < 5; i++)
        {
            Object.Destroy(coinAudioSource[i]);
        }

        Object.Destroy(brakeGO);
    }

    /// <summary>
    /// Copies every HUD and effect reference from GUIList, which overwrites any inspector values on
    /// the public fields among them.
    /// </summary>
    private void SerializeGUI()
    {
        HUDGas                  = GUIList.gasBar;
        HUDGasRed               = GUIList.gasBarRed;
        HUDCoin                 = GUIList.coinText;
        HUDBonus                = GUIList.HUDBonus;
        distanceText            = GUIList.distanceText;
        maxDistanceText         = GUIList.maxDistanceText;
        bestDistanceText        = GUIList.bestDistanceText;
        backFlipParticle        = GUIList.backflipParticle;
        frontFlipParticle       = GUIList.frontflipParticle;
        nextFuelText            = GUIList.nextFuelText;
        diamondParticle         = GUIList.diamondPS;
        explosionPS             = GUIList.explosion;
        coin1                   = GUIList.coin1;
        coin5                   = GUIList.coin5;
        coin10                  = GUIList.coin10;
        jerryCan                = GUIList.jerryCan;
        bottomGUI               = GUIList.bottomGUI;
        topGUI                  = GUIList.topGUI;
        levelCompletedView      = GUIList.levelCompleted;
        toggleSound             = GUIList.toggleSound;
        toggleVibrate           = GUIList.toggleVibrate;
        pauseBt                 = GUIList.pauseBt;
        pauseParent             = GUIList.pauseParent;
        watchBt                 = GUIList.watchAds;
        dialogBox               = GUIList.dialogBox;
        confettiManager         = GUIList.confettiManager;
        distanceBarPlayer       = GUIList.distanceBarPlayer;
        distanceBarEnemy        = GUIList.distanceBarEnemy;
    }
	#endregion
	#region UI based stuff, toggle management
    /// <summary>
    /// Dispatches on the toggled object's name, reads the new state from the toggle and saves it.
    /// Sound is stored as master volume 1 or 0; vibration is stored as IsVibrate 1 or 0 and
    /// mirrored in Database.isVibrate.
    /// </summary>
    void ToggleDelegate(IUIObject obj)
    {
        if (obj.name == "ToggleSound")
        {
            if (toggleSound.StateName == "SoundOn")
            {
                AudioListener.volume = 1f;
            }
            else
            {
                AudioListener.volume = 0f;
            }

            PlayerPrefs.SetFloat("SoundVolume", AudioListener.volume);
        }

        if (obj.name == "ToggleVibrate")
        {
            if (toggleVibrate.StateName == "VibrateOn")
            {
                PlayerPrefs.SetInt("IsVibrate", 1);
                Database.isVibrate = true;
            }
            else
            {
                PlayerPrefs.SetInt("IsVibrate", 0);
                Database.isVibrate = false;
            }
        }
    }
    #endregion
    #region ingame stuff. : Spawning, fuelManagement, Handling Coins, GameOver etc.
    /// <summary>
    /// Attaches the next pooled track piece at the end of the newest one and updates fuel tracking.
    /// From the third call on, it also pools the oldest piece, so three pieces stay active.
    /// </summary>
    private void SpawnLevel()
    {
        Transform last = activeModul[activeModul.Count - 1].GetComponent<ObjectReference>().modulEnd;
        Vector3 despawnPos = last.position;

        // After the last piece, the run goes on with the pieces after the first.
        GameObject next = modul[1 + (modulCounter - 1) % (modul.Length - 1)];
        Debug.Log("Nama : " + next.name);
        GameObject go = ObjectPool.instance.GetObjectForType(next.name, false);
        go.transform.position = despawnPos;
        go.transform.rotation = Quaternion.identity;
        ObjectReference oRef = go.GetComponent<ObjectReference>();
        oRef.InitObjects();

        activeModul.Add(go);
        modulCounter++;

        modulBuffer.transform.position = oRef.modulEnd.position;

        // The new piece's fuel pickup, if it has one, joins the list, and nextFuel becomes the
        // pickup nearest the body, whether behind or ahead. Update later narrows this to pickups
        // ahead.
        Transform gas = activeModul[activeModul.Count - 1].GetComponent<ObjectReference>().gas;
        if (gas != null)
        {
            availableFuel.Add(gas);
            float minDistance = 1000000f;
            foreach (Transform g in availableFuel)
            {
                float distance = Vector3.Distance(g.position, mc.body.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nextFuel = g;
                }
            }
        }

        // modulCounter is 2, 3 and 4 after the first three calls, so trimming begins on the third
        // call: four pieces drop to three and stay there.
        if (activeModul.Count > 0 && modulCounter > 3)
        {
            // Only the first Gas-tagged child is removed from availableFuel, so the list does not
            // keep a transform from a piece that is going back to the pool.
            foreach (Transform t1 in activeModul[0].GetComponentsInChildren<Transform>())
                if (t1.tag == "Gas")
                {
                    availableFuel.Remove(t1);
                    Debug.Log("GAS REMOVED");
                    break;
                }
            activeModul[0].GetComponent<ObjectReference>().CleanUp();
            ObjectPool.instance.PoolObject(activeModul[0]);
            activeModul.RemoveAt(0);

            // The blocker moves to the start of what is now the oldest piece. When the pool
            // returns nothing, the previously fetched blocker is reused.
            GameObject blocking = ObjectPool.instance.GetObjectForType("TrackBlocking", true);
            if (blocking != null)
            {
                trackBlocking = blocking;
            }
            trackBlocking.transform.position = activeModul[0].transform.position;
            trackBlocking.transform.rotation = Quaternion.identity;
        }


    }

    public void RemoveFuel(Transform ptr)
    {
        availableFuel.Remove(ptr);
    }

    /// <summary>
    /// Coins picked up within one second of each other walk a pitch table up and down. The first
    /// plays index 0, the following ones 1, 2, 3, 4, 5, then 4, 3, 2, 1, 0, and then the walk
    /// starts again from 1. Database.coin_pitch therefore needs at least six entries. A gap of a
    /// second or more resets to index 0.
    /// </summary>
    public void PlayCoin()
    {
        float delta = Time.time - lastCoinTime;

        if (delta < 1.0f)
        {
            coinPitch += (1.0f / 4.0f);
            coinPitch = Database.coin_pitch[pentatonicIdx];
            if (noteRising)
                pentatonicIdx++;
            else
                pentatonicIdx--;

            if (pentatonicIdx == 5)
                noteRising = false;
            if (pentatonicIdx == -1)
            {
                noteRising = true;
                pentatonicIdx = 1;
            }
        }
        else
        {
            coinPitch = 1.0f;
            coinPitch = Database.coin_pitch[0];
            pentatonicIdx = 1;
            noteRising = true;
        }

        // Sources are used in turn, 0 to 4 and then back to 0.
        coinAudioSource[coinAudioIdx].audio.pitch = coinPitch;
        coinAudioSource[coinAudioIdx].audio.Play();

        lastCoinTime = Time.time;
        coinAudioIdx++;

        if (coinAudioIdx == 5)
            coinAudioIdx = 0;
    }

    /// <summary>
    /// Shows the loading screen first and loads 0.05 seconds later, giving the screen a chance to
    /// draw before the blocking Application.LoadLevel.
    /// </summary>
    public void GotoMain()
    {
        GUIList.loadingScreen.SetActive(true);
        Invoke("LoadLevel", .05f);
    }

    /// <summary>
    /// Leaves the Photon room before loading the garage scene.
    /// </summary>
    private void LoadLevel()
    {
        LeaveRoom();
        Application.LoadLevel("Garage");
    }

    void LeaveRoom()
    {
        Debug.Log("Leave Room");
        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// Sets up the two distance-bar knobs once, tilted 10 degrees in opposite directions. The
    /// player's knob sits in front at z -2, and the enemy knob no longer takes clicks. RotateKnob
    /// then starts after 1 second and repeats every second.
    /// </summary>
    void AnimateKnob()
    {
        if (knobPlayer == null)
        {
            knobPlayer = distanceBarPlayer.GetKnob().gameObject;
            knobEnemy = distanceBarEnemy.GetKnob().gameObject;
            knobPlayer.transform.localPosition = new Vector3(0, 0, -2f);
            knobPlayer.transform.localEulerAngles = new Vector3(0, 0, 10);

            knobEnemy.transform.localPosition = new Vector3(0, 0, -1f);
            knobEnemy.transform.localEulerAngles = new Vector3(0, 0, -10f);
            knobEnemy.collider.enabled = false;
        }

        InvokeRepeating("RotateKnob", 1, 1);
    }

    /// <summary>
    /// Flips the player knob's tilt and gives the enemy knob the opposite of the new value. From 10
    /// and -10 they swing to -10 and 10, then back, each second.
    /// </summary>
    void RotateKnob()
    {
        if (knobPlayer != null)
        {
            knobPlayer.transform.localEulerAngles = new Vector3(0, 0, -knobPlayer.transform.localEulerAngles.z);
            knobEnemy.transform.localEulerAngles = new Vector3(0, 0, -knobPlayer.transform.localEulerAngles.z);
        }
    }

    public void KnobDead()
    {
        knobEnemy.GetComponent<UIScrollKnob>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        Debug.Log("KNOBDEAD");
    }

    /// <summary>
    /// Grows the button to 1.3 over 0.25 seconds, then settles it at 1 over 0.12 seconds, and plays
    /// the pop sound.
    /// </summary>
    private void PopButton(GameObject btn)
    {
        iTween.ScaleTo(btn, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.25, "easetype", "easeInSine"));
        iTween.ScaleTo(btn, iTween.Hash("x", 1f, "y", 1f, "time", .12, "delay", 0.25, "easetype", "easeOutSine"));
        PopSound();
    }

    /// <summary>
    /// Pops the watch-ads button only when the finish panel is up and the run is over. It also
    /// blocks leaving through Finish until something sets enableContinue again.
    /// </summary>
    public void ActivateWatchAds()
    {
        if (GUIList.finishBG.gameObject.activeInHierarchy && isFinish)
            PopButton(watchBt);
        enableContinue = false;
    }

    /// <summary>
    /// Ends the run once; isFinish guards against repeat calls. It reports play time in
    /// milliseconds (83.2 seconds since Start gives 83200), stops the ghost recording, hides the
    /// HUD and fills in the finish texts. Saving and the panel follow 4.5 seconds later in
    /// FinishDelay, and leaving becomes possible at 5 seconds.
    /// </summary>
    public void FinishGUI()
    {
        if (isFinish)
            return;

        long playTime = (long)((Time.time - startTime) * 1000f);
        Debug.Log("PlayTime : " + playTime);
        AndroidGoogleAnalytics.instance.SendTiming("Gameplay", playTime, "PlayingTime");
        Database.notAdPlace = false;
        Database.ShowAds();
        // stop ghost recording;
        Ghost.instance.StopRecord();
        if (PhotonNetwork.connected && racemode == RaceMode.Multiplayer && isDead)
            networkObserver.GetComponent<NetworkMovement>().SetDead();

        foreach (GameObject go in activeModul)
        {
            go.GetComponent<ObjectReference>().ActivateCoinCollider();
        }

        HideGui();
        if (isDead)
        {
            mc.body.audio.Stop();
            audio.Stop();
            PlayFX("lose");
        }

        GUIList.distanceFin.Text = "Distance : " + distanceText.Text;
        GUIList.coinFin.Text = "+" + cash + " Coins";
        GUIList.rewardFin.renderer.enabled = false;
        GUIList.fuelLow.gameObject.SetActive(false);
        GUIList.fuelLow.GetComponent<Blinking>().StopBlink();

        isFinish = true;
        // A new best distance is saved at once. The run becomes the new ghost only if CheckLose
        // did not mark it as behind the ghost.
        if ((int)distancePlayer > bestDistance)
        {
            PlayerPrefs.SetInt("Distance" + levelIdx, (int)distancePlayer);
            if (!isLose)
            {
                saveGhost = true;
                Debug.Log("NEW HIGHSCORE & GHOST IDX : " + mc.carIdx);
            }
        }


        if (racemode == RaceMode.Battle || racemode == RaceMode.Ghost)
        {
            Debug.Log("GHOST DISTANCE : " + ghostDistance);
            // A win against the ghost needs the player ahead along z, the ghost dead and no lose
            // flag.
            if (mc.body.transform.position.z > Ghost.instance.transform.position.z && Ghost.instance.IsGhostDead() && !isLose)
            {
                Debug.Log("Win Against Ghost!");
                saveGhostPointer = true;
            }
        }

        Invoke("FinishDelay", 4.5f);
        Invoke("EnableContinue", 5f);
    }

    /// <summary>
    /// Zooms the camera, puts the vehicle in its win state and freezes time. The CameraZoom tweens
    /// ignore timescale, so they still play.
    /// </summary>
    void WinningScene()
    {
        CameraZoom();
        mc.WinState();
        Time.timeScale = 0;

    }

    void EnableContinue()
    {
        enableContinue = true;
    }

    public void ShowGui()
    {
        iTween.MoveTo(topGUI.gameObject, iTween.Hash("y", 0.0f, "time", 0.2, "easetype", "easeInQuad"));
        iTween.MoveTo(bottomGUI.gameObject, iTween.Hash("y", 0.0f, "time", 0.2, "easetype", "easeInQuad"));
    }
    /// <summary>
    /// Slides the top bar up and the bottom bar down by 220, ignoring timescale so this works
    /// during slow motion. ShowGui's tweens follow timescale instead and stall at 0.
    /// </summary>
    public void HideGui()
    {
        iTween.MoveTo(topGUI.gameObject, iTween.Hash("y", 220f, "time", 0.2, "easetype", "easeInQuad", "ignoretimescale", true));
        iTween.MoveTo(bottomGUI.gameObject, iTween.Hash("y", -220f, "time", 0.2, "easetype", "easeInQuad", "ignoretimescale", true));
    }

    /// <summary>
    /// Adds val to the coin total stored in PlayerPrefs, treating a missing key as 0.
    /// </summary>
    public void ShareReward(int val)
    {
        int total = PlayerPrefs.GetInt("Cash");
        PlayerPrefs.SetInt("Cash", val + total);
    }

    /// <summary>
    /// Runs 4.5 seconds after FinishGUI. After a ghost win with enemies left, the enemy index goes
    /// up by one (from 0 to 8 over eight wins); otherwise the current car becomes the self-ghost
    /// vehicle.
    /// </summary>
    void FinishDelay()
    {
        PlayerPrefs.SetInt("isReturned", 1);
        if (saveGhost)
        {
            PlayerPrefs.SetInt("VehicleGhost" + levelIdx, mc.carIdx);
            Ghost.instance.SaveData();
        }

        if (saveGhostPointer)
        {
            if (ghostEnemy < 8 && !Database.againstGhost)
            {
                Debug.Log("ENEMY NEXT!");
                PlayerPrefs.SetInt("GhostEnemy" + levelIdx, ghostEnemy + 1);
            }
            else
            {
                PlayerPrefs.SetInt("VehicleGhost" + levelIdx, mc.carIdx);
                Debug.Log("SAVE SELF GHOST!");
            }

        }

        GUIList.blackScreen.gameObject.SetActive(false);
        GUIList.finishBG.gameObject.SetActive(true);
        GUIList.finishBG.collider.gameObject.SetActive(true);
        confettiManager.StopExplosions();
        if (Unity.Advertisements.Advertisement.isReady())
            PopButton(watchBt);

        // Picks the end animation and picture: endVisual[0] serves both crash and drown, and
        // endVisual[1] serves fuel.
        switch (loseState)
        {
            case LoseState.Crash:
                GUIList.endStatus.PlayAnim("Crashed");
                GUIList.endVisual[0].SetActive(true);
                Debug.Log("Crash");
                break;
            case LoseState.Drown:
                GUIList.endStatus.PlayAnim("Drowned");
                GUIList.endVisual[0].SetActive(true);
                mc.body.audio.Stop();
                Debug.Log("Drown");
                break;
            case LoseState.Fuel:
                GUIList.endStatus.PlayAnim("FuelOut");
                GUIList.endVisual[1].SetActive(true);
                break;
        }

        // Multiplayer replaces those with win or lose visuals at endVisual 2 or 3 and adds the
        // matching reward to cash, so endVisual needs at least four entries.
        if (racemode == RaceMode.Multiplayer)
        {
            foreach (GameObject go in GUIList.endVisual) go.SetActive(false);

            GUIList.rewardFin.renderer.enabled = true;
            if (multiplayerWin)
            {
                GUIList.endStatus.PlayAnim("Win");
                GUIList.endVisual[2].SetActive(true);
                GUIList.rewardFin.Text = "Reward : " + Database.winReward + "coins";
                cash += Database.winReward;
            }
            else
            {
                GUIList.endStatus.PlayAnim("Lose");
                GUIList.endVisual[3].SetActive(true);
                GUIList.rewardFin.Text = "Reward : " + Database.loseReward + "coins";
                cash += Database.loseReward;
            }
        }

        // Stores the run's coins plus the balance read in Start, minus any match cost.
        PlayerPrefs.SetInt("Cash", cash + balance);

        float delay = .4f;
        int idx = 0;
        // Result items pop in 0.2 seconds apart, starting at 0.4: each scales to 1.2, then 0.85,
        // then 1, with a pop sound at the end. Without a reward text the loop stops at the fifth
        // item, so that item and any later ones stay hidden.
        foreach (Transform g in GUIList.finishObjects)
        {
            if (idx == 4 && !GUIList.rewardFin.renderer.enabled)
                break;

            g.transform.localScale = Vector3.zero;
            iTween.ScaleTo(g.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "delay", delay, "time", 0.2, "easetype", "easeInQuad"));
            iTween.ScaleTo(g.gameObject, iTween.Hash("x", 0.85f, "y", 0.85f, "delay", 0.2 + delay, "time", 0.1, "easetype", "easeInOutQuad"));
            iTween.ScaleTo(g.gameObject, iTween.Hash("x", 1, "y", 1, "delay", 0.3 + delay, "time", 0.1, "easetype", "easeOutQuad", "oncomplete", "PopSound", "oncompletetarget", this.gameObject));
            delay += 0.2f;
            idx++;

        }
    }

    void PopSound()
    {
        GUIList.finishBG.audio.Play();
    }

    public void DisableContinue()
    {
        enableContinue = false;
    }

    /// <summary>
    /// Runs after a completed ad: shows the ads dialog, adds Database.adsReward to the stored
    /// coins, allows leaving again and plays the success sound.
    /// </summary>
    public void SuccessfulAds()
    {
        dialogBox.SetActive(true);
        dialogBox.GetComponent<DialogueBox>().SwitchToAds();
        ShareReward(Database.adsReward);
        enableContinue = true;
        PlayFX("success");
    }

    /// <summary>
    /// Only records the death and its reason. Update returns early from the next frame, and
    /// FinishGUI and FinishDelay read these values.
    /// </summary>
    public void Lose(LoseState val)
    {
        isDead = true;
        loseState = val;
    }

    public bool GetIsGround()
    {
        return mc.isGround;
    }

    /// <summary>
    /// Plays the named sound from GUIList. Unknown names do nothing, and ouch is not restarted
    /// while it is still playing.
    /// </summary>
    public void PlayFX(string fx)
    {
        if (fx == "dead")
        {
            GUIList.audioFX.audio.Play();
        }
        else if (fx == "gas")
        {
            GUIList.gasFX.Play();
        }
        else if (fx == "yeah")
        {
            GUIList.yeahFX.Play();
        }
        else if (fx == "crowd")
        {
            GUIList.crowdFX.Play();
        }
        else if (fx == "uhoh")
        {
            GUIList.uhohFX.Play();
        }
        else if (fx == "laugh")
        {
            GUIList.laughFX.Play();
        }
        else if (fx == "ouch")
        {
            if (!GUIList.ouchFX.audio.isPlaying)
                GUIList.ouchFX.audio.Play();
        }
        else if (fx == "diamond")
        {
            GUIList.diamondFX.audio.Play();
        }
        else if (fx == "mockPlayer")
        {
            GUIList.mockPlayerFX.audio.Play();
        }
        else if (fx == "mockEnemy")
        {
            GUIList.mockEnemyFX.audio.Play();
        }
        else if (fx == "alarm")
        {
            GUIList.alarmFX.audio.Play();
        }
        else if (fx == "lose")
        {
            GUIList.loseFX.audio.Play();
        }
        else if (fx == "countdown")
        {
            GUIList.countDownFX.audio.Play();
        }
        else if (fx == "countdownstart")
        {
            GUIList.countDownStartFX.audio.Play();
        }
        else if (fx == "success")
        {
            GUIList.successFX.audio.Play();
        }
        else if (fx == "claps")
        {
            GUIList.clapsFX.audio.Play();
        }
    }

    /// <summary>
    /// Runs the game at 0.2 speed. The 0.4 Invoke delay counts scaled time, so normal speed returns
    /// after about 2 real seconds.
    /// </summary>
    void SlowMotion()
    {
        Time.timeScale = 0.2f;
        Invoke("NormalizeTime", 0.4f);
    }

    void NormalizeTime()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Moves the camera locally to (8, -5, -1) and turns its parent to y 300 over 1.8 seconds,
    /// ignoring timescale. SmoothFollow's look is switched off for the turn.
    /// </summary>
    public void CameraZoom()
    {
        iTween.MoveTo(cameraMain.gameObject, iTween.Hash("x", 8f, "y", -5f, "z", -1f, "time", 1.8, "easetype", "easeOutQuad", "ignoretimescale", true, "islocal", true));
        cameraMain.transform.parent.GetComponent<SmoothFollow>().enableLook = false;
        iTween.RotateTo(cameraMain.parent.gameObject, iTween.Hash("y", 300f, "time", 1.8f, "easetype", "easeOutQuad", "ignoretimescale", true, "islocal", true));
    }

    /// <summary>
    /// Moves the explosion group, which is the parent of the first explosion system, onto the
    /// vehicle body at its origin. It then plays the group's sound and every system.
    /// </summary>
    public void Explode()
    {
        Debug.Log("Explode : " + mc.body.transform);
        Transform p = explosionPS[0].transform.parent;
        p.parent = mc.body.transform;
        p.localPosition = Vector3.zero;
        p.audio.Play();
        foreach (ParticleSystem ps in explosionPS)
            ps.Play();
    }

    public void ShowLoading()
    {
        GUIList.loadingScreen.SetActive(true);
    }

    /// <summary>
    /// Vehicle types 5 and 6 use the bike taunt and any other type uses the car taunt. The running
    /// animation is queued to cross-fade in when the taunt ends.
    /// </summary>
    void Tease(Animation anim, int vehicleType, bool isPlayer)
    {
        if (vehicleType == 5 || vehicleType == 6)
        {
            if (isPlayer)
                anim.Play("bike_teasing_player");
            else
                anim.Play("bike_teasing_enemy");
            anim.CrossFadeQueued("motorcycle_run");
        }
        else
        {
            if (isPlayer)
                anim.Play("car_teasing_player");
            else
                anim.Play("car_teasing_enemy");
            anim.CrossFadeQueued("car_run");

        }

        if (isPlayer)
            PlayFX("mockPlayer");
        else
            PlayFX("mockEnemy");
    }

    /// <summary>
    /// Marks the run as lost when the car has not passed the point where the ghost's run ended;
    /// nothing in this class clears isLose again.
    /// </summary>
    public void CheckLose()
    {
        if (playerCar.position.z < ghostDistance)
        {
            isLose = true;
        }

        Debug.Log("Lose : " + isLose);
    }

    /// <summary>
    /// Photon callback that goes to the garage unless the connection is already down; in that case
    /// OnDisconnectedFromPhoton handles it.
    /// </summary>
    void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom (local) : " + PhotonNetwork.connectionState);
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
            Application.LoadLevel("Garage");
    }

    /// <summary>
    /// A drop mid-run freezes the game and shows the disconnected dialog; a drop after finishing is
    /// ignored.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        Debug.Log("OnDisconnectedFromPhoton");
        if (!isFinish)
        {
            Time.timeScale = 0f;
            GUIList.dialogYouDisconnected.SetActive(true);
        }
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        Debug.Log("OnPhotonPlayerConnected: " + player);
    }

    /// <summary>
    /// If the opponent leaves while this run is live, their ghost is killed. When the player is
    /// ahead of it, the player wins at once. When behind it, the game pauses with a dialog and the
    /// ghost's position becomes the challenge to beat.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        Debug.Log("OnPlayerDisconneced: " + player);
        if (!isDead && !isFinish)
        {
            if (!Ghost.instance.IsGhostDead())
            {
                Ghost.instance.KillGhost();
                if (playerCar.position.z < ghostTransform.position.z)
                {

                    Time.timeScale = 0f;
                    GUIList.dialogDisconnected.SetActive(true);
                    BeatChallenge(ghostTransform.position.z);
                }
                else
                {
                    Beating();
                }
            }

            pauseBt.gameObject.SetActive(true);
            GUIList.retryBt.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
    }

    void OnFailedToConnectToPhoton()
    {
        Debug.Log("OnFailedToConnectToPhoton");
        Application.LoadLevel("Garage");
    }

    /// <summary>
    /// Handles the Finish click and the ghost comparison every frame. While the player is alive and
    /// unfinished, it also runs track streaming, the camera, distance, milestones, the next-fuel
    /// display and fuel drain.
    /// </summary>
    void Update()
    {
        // A click is ray-cast from the GUI camera. Hitting the object named Finish leaves for the
        // garage only once enableContinue is set, which happens 5 seconds after finishing or after
        // a rewarded ad.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = GuiCameraRescale.Instance.transform.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                Transform objectHit = hit.collider.transform;
                //click the object if it has the right tag 
                if (objectHit.name == "Finish")
                {
                    if (enableContinue)
                    {
                        Debug.Log("Go To Main");
                        GotoMain();
                    }
                }
            }
        }

        if (hasStart)
        {
            if (againstGhost)
            {
                float dd = playerCar.position.z - ghostTransform.position.z;
                float dy = playerCar.position.y - ghostTransform.position.y;
                float max = 100;
                // Maps the z gap onto the bars, with 100 units counting as a full lead: 40 ahead
                // gives 0.7 and 0.3, and level gives 0.5 each.
                distanceBarPlayer.Value = 0.5f + (dd / max) * 0.5f;
                distanceBarEnemy.Value = 0.5f - (dd / max) * 0.5f;
                if (knobPlayer != null)
                {
                    knobPlayer.transform.localPosition = new Vector3(knobPlayer.transform.localPosition.x, 0, -2f);
                    knobEnemy.transform.localPosition = new Vector3(knobEnemy.transform.localPosition.x, 0, -1f);
                }

                // A taunt fires once when the gap grows past 3 units while both are within 5 units
                // of height. The leader taunts if its last pass was more than 6 seconds ago. The
                // cooldown is stamped on every pass, so quick back-and-forth passes keep pushing
                // it back.
                if (Mathf.Abs(dd) < 3)
                {
                    teaseTreshold = true;
                }
                else
                {
                    if (teaseTreshold && Mathf.Abs(dy) < 5f)
                    {
                        float delta = 0;
                        if (dd > 0)
                        {
                            delta = Time.time - playerTeaseCooldown;
                            if (delta > 6.0f)
                            {
                                Tease(mc.driver, mc.carIdx, true);
                            }
                            playerTeaseCooldown = Time.time;
                        }
                        else
                        {
                            delta = Time.time - enemyTeaseCooldown;
                            if (delta > 6.0f)
                            {
                                Tease(ghostDriver, ghostType, false);
                            }
                            enemyTeaseCooldown = Time.time;
                        }
                    }
                    teaseTreshold = false;
                }
            }

            if (isDead || isFinish)
                return;

            if (isChallenged)
            {
                if (playerCar.position.z - challengeTarget > 0 && !isDead)
                {
                    Debug.Log("Beating Enemy! : " + challengeTarget);
                    Beating();
                }
            }
            // A new piece is placed once the car is 20 units past the newest piece's origin.
            float pastLastModul = playerCar.position.z - activeModul[activeModul.Count - 1].transform.position.z;
            if (pastLastModul >= 20)
            {
                SpawnLevel();
            }

            // The camera offset grows with forward speed only. At 32 units per second the target
            // local position is (28.6, -10.42, -3); at rest it is (18.6, -5.76, -2). Each frame
            // the camera moves halfway to the target.
            float velocity = mc.body.velocity.z;
            if (velocity < 0) velocity = 0;
            float zoomZ = -1f / cameraTweenDeviation * velocity;
            float zoomY = -4.66f / cameraTweenDeviation * velocity;
            float zoomX = 10f / cameraTweenDeviation * velocity;
            float tweenSpeed = 0.5f;

            float movex = Mathf.Lerp(cameraMain.localPosition.x, zoomX + 18.6f, tweenSpeed);
            float movey = Mathf.Lerp(cameraMain.localPosition.y, zoomY + -5.76f, tweenSpeed);
            float movez = Mathf.Lerp(cameraMain.localPosition.z, zoomZ + -2f, tweenSpeed);
            cameraMain.localPosition = new Vector3(movex, movey, movez);

            // DISTANCE
            float d = playerCar.position.z;
            // Distance is z clamped at 0 and never lowered; driving backwards leaves it at the
            // furthest point and sets isBackward.
            if (d < 0) d = 0;
            if (d < distancePlayer)
            {
                d = distancePlayer;
				isBackward = true;
            }
			else
				isBackward = false;
            distanceText.Text = (int)d + "m";
            if (racemode == RaceMode.Battle || racemode == RaceMode.Ghost)
			{
				// Once the player passes the point where the ghost's run ended, the ghost is
				// killed; the IsGhostDead check keeps this from repeating.
				if(d > ghostDistance && !Ghost.instance.IsGhostDead() && Database.isBattle)
				{
					Ghost.instance.KillGhost();
                    Debug.Log("Kill Ghost");
				}
					
			}


            // Milestones come every 500 units: level 0 triggers at 500 and level 1 at 1000. The
            // panel is told whether the player is ahead of the ghost.
            if (d >= (500 + level * 500))
            {
                level++;
                bool aheadOfGhost = false;

                if (againstGhost)
                {
                    if (ghostTransform.position.z < mc.body.transform.position.z)
                        aheadOfGhost = true;
                }

                levelCompletedView.LevelCompleted(level, aheadOfGhost);
                maxDistanceText.Text = "/ " + ((level + 1) * 500) + "m";
            }

            if (d > bestDistance)
                bestDistanceText.Text = (int)d + "m";

            // The next-fuel display uses only pickups ahead in z and picks the nearest by
            // straight-line distance. With none ahead, the text is cleared.
            List<Transform> upcomingFuels = new List<Transform>();

            foreach (Transform f in availableFuel)
                if (f.position.z > playerCar.position.z)
                    upcomingFuels.Add(f);

            float minDistance = 10000f;

            if (upcomingFuels.Count == 0)
                nextFuel = null;

            foreach (Transform f in upcomingFuels)
            {
                float distance = Vector3.Distance(f.position, playerCar.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nextFuel = f;
                }
            }
            if (nextFuel != null)
                nextFuelText.Text = (int)minDistance + " m";
            else
                nextFuelText.Text = string.Empty;

            distancePlayer = d;

            // Dari bensin

            if (!isTutorial)
                gas -= 4f * Time.deltaTime;
            // Fuel drops by 4 per second outside the tutorial, so a 240 tank lasts 60 seconds. The
            // red bar fades in as fuel falls (20% fuel gives alpha 0.8). Below 25%, the low-fuel
            // warning shows, and its blink restarts whenever its sound is not playing.
            float uiGas = gas / maxGas;
            HUDGas.Value = uiGas;
            HUDGasRed.Value = uiGas;
            HUDGasRed.Color = new Color(1f, 1f, 1f, 1f - uiGas);
            if (uiGas < 0.25f)
            {
                if (!GUIList.fuelLow.gameObject.activeInHierarchy)
                    GUIList.fuelLow.gameObject.SetActive(true);
                if (!GUIList.fuelLow.audio.isPlaying)
                    GUIList.fuelLow.GetComponent<Blinking>().Reset();
            }
            else
            {
                GUIList.fuelLow.GetComponent<Blinking>().StopBlink();
                GUIList.fuelLow.gameObject.SetActive(false);
                GUIList.fuelLow.audio.Stop();
            }

            // Running dry ends the run as a fuel loss. Lose sets isDead, so this fires only once.
            if (gas <= 0)
            {

                Lose(LoseState.Fuel);
                mc.Dead();
            }
        }
    }
    #endregion
}
