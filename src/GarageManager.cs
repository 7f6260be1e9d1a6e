/*
 * Runs the garage scene before a race, in four steps: vehicle, upgrade, level and mode selection.
 * Along the way it handles car and level unlocking, stat upgrades, cash and store purchases, and
 * Photon multiplayer matchmaking. Start reads saved progress from PlayerPrefs, builds the car and
 * level scroll lists and wires every button delegate. SetPhase then swaps the visible panels, and
 * Back, Next and Escape step through the phases in order. Car, level and upgrade purchases pass a
 * cash check, a confirmation dialog and a spend that saves cash back to PlayerPrefs. PlayGame
 * stores the selection and either loads a world scene or joins a Photon room, whose callbacks
 * finish the load; pointer drags outside the UI orbit the camera around a live showroom car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A single instance is kept in s_Instance; Awake registers it, and the static accessors can
/// register it earlier when another script asks for it first.
/// </summary>
public class GarageManager : MonoBehaviour {

	#region Singleton
	protected bool m_started;
	/// <summary>
	/// Guards Awake so its body runs once, whether Unity calls it or instance and Exists call it
	/// early.
	/// </summary>
	protected bool m_awake;
	private static GarageManager s_Instance = null;
	
	/// <summary>
	/// Finds the scene's GarageManager on first access. Calling Awake on the found object lets it
	/// register before Unity has woken it, and m_awake stops the later engine call from logging a
	/// duplicate. Returns null when none exists, logging an error only in the editor.
	/// </summary>
	public static GarageManager instance
	{
		get
		{
			if( s_Instance == null )
			{
				GarageManager inst = FindObjectOfType(typeof(GarageManager)) as GarageManager;
				if (inst != null)
				{
					inst.Awake();
				}
				s_Instance = inst;
				
				if( s_Instance == null && Application.isEditor)
				{
					Debug.LogError("Could not locate a Player object. You have to have exactly one Player in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	// Checking if the instance exists
	public static bool Exists () {
		// Same lookup as instance but without the editor error, so callers can test for the object
		// without producing a log.
		if( s_Instance == null ) {
			GarageManager inst = FindObjectOfType(typeof(GarageManager)) as GarageManager;
			if (inst != null)
			{
				inst.Awake();  // We need this in case another singleton existing in the scene tries to access this one within its own awake before this one has called awake
			}
			s_Instance = inst;
		}
		
		return s_Instance != null;
	}
	
	/// <summary>
	/// Clears the static reference so a later scene does not hold a destroyed object; the next
	/// instance access searches the scene again.
	/// </summary>
	public void OnDestroy()
	{
		s_Instance = null;
	}
	
	#endregion
    
    /// <summary>
    /// Copied into Database.useGUIInput in Start.
    /// </summary>
    public bool useGUIInput;
	
	/// <summary>
	/// Declaration order differs from navigation order. Next moves SelectVehicle, SelectUpgrade,
	/// SelectLevel, SelectMode, and Back and Escape walk the same chain in reverse.
	/// </summary>
	private enum Phase 
	{
		SelectVehicle,
		SelectLevel,
		SelectUpgrade,
		SelectMode
	}
	/// <summary>
	/// Current step; SetPhase and ButtonHandler write it, NonUIDelegate and Update read it.
	/// </summary>
	private Phase phase;
	
	/// <summary>
	/// shaderGelap (Sprites/Diffuse) goes on unselected list items and shaderTerang
	/// (Sprites/Default) on the selected one; both are looked up in Start.
	/// </summary>
	private Shader shaderGelap;
	private Shader shaderTerang;
	
    /// <summary>
    /// Set by the tutorial button; LoadLevel then loads the Tutorial scene ahead of any race mode.
    /// </summary>
    private bool goTuts;

    public GUISkin skin;
    /// <summary>
    /// Integer halves of the screen size, set in Start; OnGUI sizes and centres the room-name box
    /// from it.
    /// </summary>
    private Vector2 WidthAndHeight;
    

    /// <summary>
    /// True while the room-name box is shown; OnGUI draws nothing otherwise.
    /// </summary>
    private bool isCustomizeRoom;
    public string roomName;
    /// <summary>
    /// Set from the isReturned preference in Start so that SetPhase(SelectMode) pops the back
    /// button; cleared right after that call.
    /// </summary>
    private bool isReturn;
	
	/// <summary>
	/// Car prefabs indexed by selectedCar; LoadCar instantiates one at a time.
	/// </summary>
	public GameObject[] cars;
	/// <summary>
	/// Five bars, one per upgrade slot in currentUpgrade order: engine, suspension, wheel, wheel
	/// drive, gas.
	/// </summary>
	public UIProgressBar[] upgradeBars;	
	/// <summary>
	/// One mask per upgrade slot, shown when that slot's stored level is -1.
	/// </summary>
	public GameObject[] availabilityMask;

	public Transform cameraPivot;
	public Camera GUICamera;
	
    /// <summary>
    /// The showroom instance. ListCarHandler destroys it before LoadCar replaces it, and GetPrice
    /// and BuyUpgrade read its carIdx.
    /// </summary>
    private GameObject currentCar;
	public UpgradeManager upgradeManager;
	
    public GameObject ListCar;
	public GameObject ListLevels;
	public GameObject UpgradeUI;
    public GameObject ModeUI;
    public SpriteText cashText;
	public GameObject backdrop;
	
	public GameObject credits;
	public Transform panelCoin;
	public GameObject infoBt;
	
	public ParticleSystem levelUpPS;
	public ParticleSystem upgradePS;
    public GameObject loadingScreen;
    public ThrottlePitch throttlePitch;
    
    public UIButton nextBt;
    public UIButton backBt;
    public UIButton tutorialBt;
    /// <summary>
    /// Child of nextBt, found in Start; shown in place of Next while the selected car or level is
    /// locked.
    /// </summary>
    private UIButton unlockBt;
    public UIButton playBt;

    public UIButton customRoom;         // UI Button to Customize room

    public SpriteText networkStatus;
    public GameObject connectBt;
    public GameObject watchBt;
    public UIScrollList listIAP;
    public SpriteText[] localizedPrice;
    public RaceMode raceMode;

    /// <summary>
    /// Lock overlays parallel to the car and level list items, by the same index. An active lock
    /// means the item is not owned yet, and SetPhase and the list handlers read activeInHierarchy
    /// for that.
    /// </summary>
    private List<GameObject> carLocks = new List<GameObject>();
    private List<GameObject> levelLocks = new List<GameObject>();

    /// <summary>
    /// Mode play buttons, told apart by GameObject name in PlayDelegate; entries 3 and 4 are
    /// toggled by DisableMultiplayerButton.
    /// </summary>
    public List<UIButton> playButtons = new List<UIButton>();               // Play Buttons
    public List<UIButton> infoButtons = new List<UIButton>();               // Info Buttons
    /// <summary>
    /// Positions are fixed. 0 and 1 are one-time social rewards, 2 watches an ad, and 3 to 6 buy
    /// cash packs; Start and BuyCash rely on these indices.
    /// </summary>
    public List<UIButton> buyCashBt = new List<UIButton>();                 // Cash Buttons
    /// <summary>
    /// Parallel to the scroll list items; the list handlers find the tapped index by searching
    /// these lists.
    /// </summary>
    private List<UIButton> levelButton = new List<UIButton>();              // Level Buttons
    private List<UIButton> carButton = new List<UIButton>();                // Car Buttons

    public GameObject pvpTutorial;
    public GameObject dialogBox;
    public GameObject buyCashBox;
    public GameObject insufficientFund;

    public UIButton[] upgradeButtons;
    public SpriteText[] upgradePrice;
    public GameObject[] maxIndicator;

    public GameObject uiSound;
    public AudioClip clickClip;
    public AudioClip buyClip;
    public AudioClip upgradeClip;
    public AudioClip negativeClip;
    public AudioClip duutClip;
    private AudioSource clickFx;
    private AudioSource buyFx;
    private AudioSource upgradeFx;
    private AudioSource negativeFx;
    private AudioSource duutFx;
    public AudioSource successFx;

    /// <summary>
    /// Ownership per level, one entry per level list item. Level 0 starts owned and the rest load
    /// from LevelUnlocked keys, so the level list may hold at most five items.
    /// </summary>
    private int[] levelUnlocked = new int[5] { 1, 0, 0, 0, 0 };
    /// <summary>
    /// Upgrade levels of the current car's five slots: 0 to 15, where 15 is the maximum and -1
    /// marks a slot the car lacks.
    /// </summary>
    private int[] currentUpgrade = new int[5];

    /// <summary>
    /// Drag state for NonUIDelegate: start point, current point, release point and elapsed drag
    /// time.
    /// </summary>
    private Vector3 firstPos;
    private Vector3 dragPos;
    private Vector3 releasePos;
    private float deltaTime;
    /// <summary>
    /// Scaled drag offset; after release, the sign of its x also sets the spin direction in Update.
    /// </summary>
    private Vector3 deviation;
    private int cash;
    /// <summary>
    /// Pivot angles captured when a drag starts, so the drag is applied relative to them.
    /// </summary>
    private Vector3 cameraRotation = Vector3.zero;
    /// <summary>
    /// Spin speed in degrees per second around the pivot's y axis; the initial 35 gives the
    /// showroom a turn before any drag.
    /// </summary>
    private float vx = 35.0f;
    private float vy;
    /// <summary>
    /// Ad placement passed to UnityAdsHelper.ShowAd.
    /// </summary>
    public string zoneID = string.Empty;

    /// <summary>
    /// True only while a drag that began off every UI object is in progress; drag and release
    /// handling require it.
    /// </summary>
    private bool nonGUI;
    private int selectedCar;
    private int selectedLevel;
    private bool onCredits;

    /// <summary>
    /// While true, NonUIDelegate ignores pointer input, so taps on a dialog do not rotate the
    /// camera.
    /// </summary>
    private bool onDialog;

    /// <summary>
    /// Upgrade slot chosen in UpgradeHandler, held until the confirmation dialog and BuyUpgrade use
    /// it.
    /// </summary>
    private int tempUpgradeIdx;

    // INIT
	void Awake() 
	{
		// instance and Exists may call Awake before Unity does; this flag stops the second call
		// from registering again or logging.
		if (m_awake) { return; }
        m_awake = true;

		// A second GarageManager logs an error and stays unregistered, so the first one remains
		// the instance.
		if( s_Instance != null )
		{
			Debug.LogError("You can only have one instance of this singleton object in existence.");
		}
		else
		{
			s_Instance = this;
		}
	}
    
    /// <summary>
    /// Draws the room-name box with the immediate-mode GUI on every GUI event. Font sizes follow
    /// screen height with integer division: at 1080 pixels the text field uses 1080/20 = 54 and
    /// labels, buttons and boxes use 1080/34 = 31.
    /// </summary>
    public void OnGUI()
    {


        if (skin != null) { GUI.skin = skin; }
        GUI.skin.textField.fontSize = Screen.height / 20;
        GUI.skin.label.fontSize = Screen.height / 34;
        GUI.skin.button.fontSize = Screen.height / 34;
        GUI.skin.box.fontSize = Screen.height / 34;
        
        if (isCustomizeRoom)
        {

            // Centred box half the screen wide and 60% of half the screen high; on 1920x1080 that
            // is x 480, y 270, 960 by 324.
            Rect pos = new Rect((Screen.width - WidthAndHeight.x) / 2, (Screen.height * 1.0f - WidthAndHeight.y) / 2, WidthAndHeight.x, WidthAndHeight.y * 0.6f);
            GUI.Box(pos, "Enter Room Name");
            GUILayout.BeginArea(pos);
            GUILayout.Space(Screen.height / 20);
            GUILayout.BeginHorizontal();
            roomName = GUILayout.TextField(roomName, GUILayout.Width(WidthAndHeight.x));

            if (GUI.changed)
            {
                roomName = GUILayout.TextField(roomName);
            }

            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();

            // Button widths are 40% of the box less 4 pixels and 60% of the box, so both fit on
            // one row.
            if (GUILayout.Button("Back", GUILayout.Width(WidthAndHeight.x * 0.4f - 4), GUILayout.Height(Screen.height / 15)))
            {
                Debug.Log("BACK");
                CancelCustomize();
            }

            if (GUILayout.Button("Create/Join", GUILayout.Width(WidthAndHeight.x * 0.6f), GUILayout.Height(Screen.height / 15)))
            {
                // An empty name plays the error sound and does not join.
                if (roomName == string.Empty)
                {

                    Debug.Log("Name the Room!");
                    negativeFx.Play();
                }
                else
                {
                    Debug.Log("JOIN/CREATE");


                    // Rooms hold two players. L carries the selected level and R false marks a
                    // named room. Listing both keys for the lobby makes them usable as matchmaking
                    // filters, so JoinRandomRoom, which asks for R true, never lands in a named
                    // room.
                    RoomOptions ro = new RoomOptions() { maxPlayers = 2 };
                    ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable() { { "L", selectedLevel }, { "R", false } };
                    ro.customRoomProperties = ht;
                    string[] opt = { "L", "R" };
                    ro.customRoomPropertiesForLobby = opt;
                    Debug.Log("Option Filter : " + ro.customRoomProperties);

                    // Joining needs at least 100 cash. The selection and cash are saved first, and
                    // OnJoinedRoom then charges 100 and loads the room's level.
                    if (cash >= 100)
                    {
                        Database.racemode = RaceMode.Multiplayer;
                        PlayerPrefs.SetInt("Car", selectedCar);
                        PlayerPrefs.SetInt("Level", selectedLevel);
                        PlayerPrefs.SetInt("Cash", cash);
                        // Joins the named room, or creates it with these options when it does not
                        // exist.
                        PhotonNetwork.JoinOrCreateRoom(roomName, ro, TypedLobby.Default);
                        clickFx.Play();
                    }
                    else
                    {
                        Debug.Log("Insufficient Fund");
                        negativeFx.Play();
                    }


                }
            }

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();

            string stringIndicator = string.Empty;

            // Shows readable text for the two common states and the raw state name otherwise.
            switch (PhotonNetwork.connectionStateDetailed)
            {
                case PeerState.ConnectedToMaster:
                    stringIndicator = "Connection OK.";
                    break;
                case PeerState.Joined:
                    stringIndicator = "Joined, Please wait.";
                    break;
                default:
                    stringIndicator = PhotonNetwork.connectionStateDetailed.ToString();
                    break;
            }

            GUILayout.Label(string.Empty + stringIndicator, GUILayout.Width(WidthAndHeight.x));
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }

    // INITIAL SET UP
    void Start()
    {

		// Order matters here. Saved cash and selections are read first and the sound sources
		// created. LoadCar then runs before the lists are built because it needs selectedCar. The
		// list loops must finish before the lock-dependent unlock button and the starting phase
		// are set.
		Database.notAdPlace = false;
        Database.HideAllAds();
        Database.useGUIInput = useGUIInput;
		shaderTerang = Shader.Find ("Sprites/Default");
		shaderGelap = Shader.Find("Sprites/Diffuse");
        cash = PlayerPrefs.GetInt("Cash", 0);
        cashText.Text = cash.ToString();
        selectedCar = PlayerPrefs.GetInt("Car", 0);
        selectedLevel = PlayerPrefs.GetInt("Level", 0);

        loadingScreen.SetActive(false);
        InitSoundFX();

        // Integer halves of the screen, e.g. 640 by 360 on a 1280x720 screen.
        WidthAndHeight = new Vector2(Screen.width / 2, Screen.height / 2);

        // Upgrade masks start hidden; LoadCar shows the ones the car lacks.
        foreach (GameObject g in availabilityMask)
        {
            g.SetActive(false);
        }

        // Handle Using this script for non GUI based implementation
        UIManager.instance.AddMouseTouchPtrListener(NonUIDelegate);

        // Instantiate the current car
        LoadCar();

        //LOAD LIST CARS
        int sw = Screen.width;
        int sh = Screen.height;
        // Scales 768 by the aspect ratio: 1920x1080 gives 1920/1080 * 768 ≈ 1365.3, used below as
        // the car list's viewable width.
        float WIDTH = sw / (float)sh * 768f;
        UIScrollList carList = ListCar.GetComponent<UIScrollList>();

        // Each car item is dimmed, labelled with Database.price_car at the same index, shrunk to
        // 0.8 and wired to ListCarHandler; the selected item is restored afterwards.
        // Database.price_car needs an entry for every list item.
        for (int i = 0; i < carList.Count; i++)
        {
            carButton.Add(carList.GetItem(i).transform.GetComponentInChildren<UIButton>());
            // Lock overlay at a fixed child path; the carLocks index matches the item index.
            carLocks.Add(carList.GetItem(i).transform.GetChild(0).GetChild(0).gameObject);

            Renderer[] carRenderers = carButton[i].GetComponentsInChildren<Renderer>();
            foreach (Renderer r in carRenderers)
            {
                r.material.shader = shaderGelap;
            }

            Transform priceLabel = carButton[i].transform.GetChild(0).GetChild(0);
            priceLabel.renderer.material.shader = shaderGelap;
            
            int price = Database.price_car[i];
            priceLabel.GetComponent<SpriteText>().Text = price + "";

            carButton[i].gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

            carButton[i].SetValueChangedDelegate(ListCarHandler);
        }

        // selectedCar from PlayerPrefs indexes carButton here, so it must be within the list.
        carList.SetSelectedItem(selectedCar);

        carButton[selectedCar].gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        Renderer[] cr = carButton[selectedCar].GetComponentsInChildren<Renderer>();
        foreach (Renderer r in cr)
        {
            r.material.shader = shaderTerang;
        }

        carList.viewableArea = new Vector2(WIDTH, 160);
        // Unlock Button
        unlockBt = nextBt.transform.GetChild(0).GetComponent<UIButton>();


        
        //LOAD LIST LEVEL
        UIScrollList levelList = ListLevels.GetComponent<UIScrollList>();
        // Each level item is dimmed, shows the saved best distance for its index and gets its
        // lock. Level 0 always shows unlocked; the others show their world price while locked.
        for (int i = 0; i < levelList.Count; i++)
        {
            levelButton.Add(levelList.GetItem(i).transform.GetComponentInChildren<UIButton>());

            levelButton[i].transform.renderer.material.shader = shaderGelap;
            Transform distanceLabel = levelButton[i].transform.FindChild("LabelDistance");
            distanceLabel.renderer.material.shader = shaderGelap;
            levelButton[i].transform.FindChild("LabelDistance").renderer.material.shader = shaderGelap;
            levelButton[i].transform.FindChild("Trophy").renderer.material.shader = shaderGelap;


            // Reads the saved Distance value for this level index, 0 if none was saved.
            int dist = PlayerPrefs.GetInt("Distance" + i, 0);
            distanceLabel.GetComponent<SpriteText>().Text = dist + "";
            
            GameObject levLock = levelButton[i].transform.FindChild("LevelLock").gameObject;
            levelLocks.Add(levLock);

            if (i == 0)
            {
                levLock.SetActive(false);
            }
            else
            {
                levelUnlocked[i] = PlayerPrefs.GetInt("LevelUnlocked" + i, 0);

                if (levelUnlocked[i] == 0)
                {
                    levLock.SetActive(true);

                    levLock.transform.GetChild(0).GetComponent<SpriteText>().Text = Database.price_world[i] + "";
                }
                else
                {
                    levLock.SetActive(false);
                }
            }

            levelButton[i].SetValueChangedDelegate(ListLevelHandler);
        }

        // The ad button starts collapsed to zero scale; ActivateShowAds pops it in.
        watchBt.transform.localScale = new Vector3(0f, 0f, watchBt.transform.localScale.z);

        dialogBox.SetActive(false);
        insufficientFund.SetActive(false);
        
		// The backdrop starts fully transparent and SetPhase fades it.
		backdrop.GetComponent<MeshRenderer>().material.color = new Color (0,0,0,0);
      
		//PanelBack
		playBt.gameObject.transform.localScale = Vector3.zero;
		// Back, Play and Tutorial start at zero scale and are parked below the view, so SetPhase
		// can pop or slide them in.
		backBt.gameObject.transform.localScale = Vector3.zero;
        tutorialBt.gameObject.transform.localScale = Vector3.zero;
        tutorialBt.transform.position = new Vector3(tutorialBt.transform.position.x, -128, tutorialBt.transform.position.z);
        playBt.transform.position = new Vector3(playBt.transform.position.x, -200, playBt.transform.position.z);
        // Button Handlers
        
		backBt.SetValueChangedDelegate(ButtonHandler);
		// One handler serves Back, Next, Unlock and Tutorial and tells them apart by reference.
		nextBt.SetValueChangedDelegate(ButtonHandler);
		unlockBt.SetValueChangedDelegate(ButtonHandler);
        tutorialBt.SetValueChangedDelegate(ButtonHandler);

        foreach (UIButton b in upgradeButtons)
        {
            b.SetValueChangedDelegate(UpgradeHandler);
        }

        for (int i = 0; i < buyCashBt.Count; i++)
        {
            UIButton bt = buyCashBt[i];
            bt.SetValueChangedDelegate(BuyCash);
        }

        // A reward already claimed stays disabled and shows its Sold marker across sessions.
        if (PlayerPrefs.GetInt("LikedFacebook", 0) == 0)
        {
            buyCashBt[0].transform.FindChild("Sold").gameObject.SetActive(false);
        }
        else
        {
            buyCashBt[0].SetControlState(UIButton.CONTROL_STATE.DISABLED);
            buyCashBt[0].transform.FindChild("Sold").gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("FollowedTwitter", 0) == 0)
        {
            buyCashBt[1].transform.FindChild("Sold").gameObject.SetActive(false);
        }
        else
        {
            buyCashBt[1].SetControlState(UIButton.CONTROL_STATE.DISABLED);
            buyCashBt[1].transform.FindChild("Sold").gameObject.SetActive(true);
        }

        // The ad reward starts unavailable until ActivateShowAds is called.
        buyCashBt[2].SetControlState(UIButton.CONTROL_STATE.DISABLED);
        buyCashBt[2].transform.FindChild("NotAvailable").gameObject.SetActive(true);
        
        // Car 0 is skipped, so its lock keeps its authored state; every other car is locked unless
        // Unlocked plus its index is 1.
        for (int i = 0; i < carLocks.Count; i++)
        {
            if (i != 0)
            {
                int value = PlayerPrefs.GetInt("Unlocked" + i, 0);
                if (value == 1)
                {
                    carLocks[i].SetActive(false);
                }
                else
                {
                    carLocks[i].SetActive(true);
                }
            }
        }


        // The unlock button shows only when the selected car is locked.
        bool isActive = carLocks[selectedCar].activeInHierarchy;
        unlockBt.gameObject.SetActive(isActive);

        // Only the disconnected and master-connected states set the label here; other states keep
        // its authored text.
        if (PhotonNetwork.connectionStateDetailed == PeerState.Disconnected) { networkStatus.Text = "Offline"; }
        else if (PhotonNetwork.connectionStateDetailed == PeerState.ConnectedToMaster) { networkStatus.Text = "Online"; }

        for(int i=0; i< playButtons.Count; i++)
        {
            playButtons[i].SetValueChangedDelegate(PlayDelegate);
        }
        for (int i = 0; i < infoButtons.Count; i++)
        {
            infoButtons[i].SetValueChangedDelegate(InfoDelegate);
        }
        // Multiplayer buttons stay disabled until OnConnectedToMaster enables them.
        if (PhotonNetwork.connectionStateDetailed != PeerState.ConnectedToMaster)
        {
            DisableMultiplayerButton(true);
        }

        raceMode = RaceMode.Single;


        // Return From Game


        int returned = PlayerPrefs.GetInt("isReturned", 0);
        // A saved isReturned of 1 opens the garage at mode selection instead of the vehicle step.
        if (returned == 1)
        {
            isReturn = true;
        }

        if (isReturn == true)
        {
            // SetPhase reads isReturn to pop the back button, so the flag is cleared only after
            // this call.
            SetPhase(Phase.SelectMode);
            isReturn = false;
        }
        else
        {
            SetPhase(Phase.SelectVehicle);
        }
    }

    /// <summary>
    /// Creates one AudioSource per clip on uiSound, none playing on load, so different effects can
    /// sound at the same time.
    /// </summary>
    private void InitSoundFX()
    {
        clickFx = uiSound.AddComponent<AudioSource>();
        clickFx.clip = clickClip;
        clickFx.playOnAwake = false;

        buyFx = uiSound.AddComponent<AudioSource>();
        buyFx.clip = buyClip;
        buyFx.playOnAwake = false;


        upgradeFx = uiSound.AddComponent<AudioSource>();
        upgradeFx.clip = upgradeClip;
        upgradeFx.playOnAwake = false;


        negativeFx = uiSound.AddComponent<AudioSource>();
        negativeFx.clip = negativeClip;
        negativeFx.playOnAwake = false;


        duutFx = uiSound.AddComponent<AudioSource>();
        duutFx.clip = duutClip;
        duutFx.playOnAwake = false;
    }
    // Event Handler for the Toggle button
    private void ToggleDelegate(IUIObject obj)
    {
        // Picks the race mode from radio buttons by GameObject name, changing it only when the
        // button is on. Multiplayer also starts connecting and disables Play until connected; any
        // other resulting mode re-enables Play.
        if (obj.name == "ModeSingle")
        {
            UIRadioBtn btn = (UIRadioBtn)obj;
            if (btn.Value == true)
            {
                raceMode = RaceMode.Single;
            }
        }
        else if (obj.name == "ModeGhost")
        {
            UIRadioBtn btn = (UIRadioBtn)obj;
            if (btn.Value == true)
            {
                raceMode = RaceMode.Ghost;
            }
            Database.isBattle = true;
            Database.againstGhost = true;
        }
        else if (obj.name == "ModeBattle")
        {
            UIRadioBtn btn = (UIRadioBtn)obj;
            if (btn.Value == true)
            {
                raceMode = RaceMode.Battle;
            }
            Database.isBattle = true;
        }
        else if (obj.name == "ModeMultiplayer")
        {
            UIRadioBtn btn = (UIRadioBtn)obj;
            if (btn.Value == true)
            {
                raceMode = RaceMode.Multiplayer;
                ConnectToMaster();

                if (PhotonNetwork.connectionStateDetailed != PeerState.ConnectedToMaster)
                {
                    playBt.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
            }
        }

        if (raceMode != RaceMode.Multiplayer)
        {
            playBt.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

        clickFx.Play();
        Debug.Log("STATE MODE : " + raceMode);
    }
    private void PlayDelegate(IUIObject obj)
    {
        // Starts a race straight from a mode's play button, chosen by GameObject name. Ghost and
        // battle set their Database flags before PlayGame copies raceMode. Both networked options
        // need at least Database.matchCost cash, and ModePvp opens the room-name box instead of
        // loading.
        if (obj.name == "ModeSingle")
        {
            raceMode = RaceMode.Single;
            PlayGame();
        }
        else if (obj.name == "ModeGhost")
        {
            raceMode = RaceMode.Ghost;
            Database.isBattle = true;
            Database.againstGhost = true;
            PlayGame();
        }
        else if (obj.name == "ModeBattle")
        {
            raceMode = RaceMode.Battle;
            Database.isBattle = true;
            PlayGame();
        }
        else if (obj.name == "ModeMultiplayer")
        {
            if (cash >= Database.matchCost)
            {
                raceMode = RaceMode.Multiplayer;
                PlayGame();
            }
            else
            {
                Debug.Log("Insufficient Fund");
                InsufficientFund();
                negativeFx.Play();
            }

        }
        else if (obj.name == "ModePvp")
        {
            if (cash >= Database.matchCost)
            {
                raceMode = RaceMode.Multiplayer;
                CustomizeRoom();
            }
            else
            {
                Debug.Log("Insufficient Fund");
                InsufficientFund();
                negativeFx.Play();
            }
        }

        if (raceMode != RaceMode.Multiplayer)
        {
            playBt.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

        clickFx.Play();
        Debug.Log("STATE MODE : " + raceMode);
    }

    private void InfoDelegate(IUIObject obj)
    {
        int type = 0;
		// Maps info button names to a dialog index from 0 to 4; an unrecognised name falls back to
		// 0.
		if (obj.name == "InfoSingle") 
		{
			type = 0;
		}
		else if (obj.name == "InfoGhost") 
		{
			type = 1;
		}
		else if (obj.name == "InfoBattle") 
		{
			type = 2;
		}
		else if (obj.name == "InfoMultiplayer") 
		{
			type = 3;
		}
		else if (obj.name == "InfoPvp") 
		{
			type = 4;
		}

        InfoMode(type);
        Debug.Log("INFO");
    }

    private void ConnectMultiplayer()
    {
        // Selects multiplayer and starts a connection when none has been made.
        clickFx.Play();
        raceMode = RaceMode.Multiplayer;
        ConnectToMaster();
    }

    private void DelayScaleButton()
    {
        // Enlarges the first level button to the selected size of 1.2.
        levelButton[0].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
    }

    private void SetPhase(Phase val)
    {
        
        // Shows the panel for the step and moves the shared buttons. Vehicle and upgrade steps
        // hide ads, level and mode steps show them. Moves and pops are iTween animations of 0.2 to
        // 0.4 s, so they start here and finish over later frames.
        phase = val;
        if(val == Phase.SelectVehicle)
        {
            Database.notAdPlace = true;
            Database.HideAds();

            ListCar.SetActive(true);
            ListLevels.SetActive(false);
            UpgradeUI.SetActive(false);
            ModeUI.SetActive(false);
            // Back is animated away only when it is currently visible.
            if(backBt.gameObject.transform.localScale.x >0.0f)
            {
                iTween.MoveTo(backBt.gameObject, iTween.Hash("y", -128.0f, "time", 0.2, "easetype", "easeOutQuad"));
                iTween.ScaleTo(backBt.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.2, "easetype", "easeInSine"));
            }
            PopButton(tutorialBt.gameObject);


            // Scrolls back to the selected car over 1.5 s.
            ListCar.GetComponent<UIScrollList>().ScrollToItem(selectedCar, 1.5f, EZAnimation.EASING_TYPE.BACK_OUT);
            iTween.FadeTo(backdrop, iTween.Hash("alpha", 0f, "time", 0.4f, "easetype", "easeOutSine"));
            iTween.MoveTo(nextBt.gameObject, iTween.Hash("y", -128.0f, "time", 0.2, "easetype", "easeOutQuad"));

            panelCoin.localPosition = new Vector3(panelCoin.localPosition.x, 290, panelCoin.localPosition.z);
            infoBt.SetActive(true);
			// A locked car shows Unlock and disables both Next's collider and renderer, so Next
			// can be neither seen nor tapped until the car is bought.
			bool lockState = carLocks[selectedCar].activeInHierarchy;

            unlockBt.gameObject.SetActive(lockState);
            nextBt.collider.enabled = !lockState;
            nextBt.renderer.enabled = !lockState;
        }
        else if(val == Phase.SelectUpgrade)
        {
            Database.notAdPlace = true;
            Database.HideAds();
            ListLevels.gameObject.SetActive(false);
            ListCar.gameObject.SetActive(false);
            ModeUI.SetActive(false);
            UpgradeUI.SetActive(true);
            
            unlockBt.gameObject.SetActive(false);

            nextBt.collider.enabled = true;
            nextBt.renderer.enabled = true;

            // Reapplies the stored upgrade levels to the showroom car before the bars are
            // refreshed.
            gameObject.GetComponent<UpgradeManager>().LoadUpgrades(currentCar.GetComponent<Motorcycle_Controller>(),
            currentUpgrade[0],
            currentUpgrade[1],
            currentUpgrade[2],
            currentUpgrade[3],
            currentUpgrade[4]);
            UpdateUpgrade();

            
            backdrop.SetActive(true);
            iTween.FadeTo(backdrop, iTween.Hash("alpha", 0f, "time", 0.4f, "easetype", "easeOutSine"));
            
            // Back is parked at y -200 and then moved to -100, so it slides up into view.
            backBt.transform.position = new Vector3(backBt.transform.position.x, -200f, backBt.transform.position.z);
            panelCoin.localPosition = new Vector3(panelCoin.localPosition.x, 290, panelCoin.localPosition.z);

            iTween.MoveTo(backBt.gameObject, iTween.Hash("y", -100f, "time", 0.2, "easetype", "easeOutQuad"));
            iTween.MoveTo(nextBt.gameObject, iTween.Hash("y", -100f, "time", 0.2, "easetype", "easeOutQuad"));
            iTween.ScaleTo(tutorialBt.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.2, "easetype", "easeInSine"));

            // Pops Back only while it is still collapsed, as on the first arrival from the vehicle
            // step.
            if (backBt.gameObject.transform.localScale.x == 0.0f)
            {
                PopButton(backBt.gameObject);
            }
        }
        else if (val == Phase.SelectLevel)
        {
            Database.notAdPlace = false;
            Database.ShowAds();
            ListLevels.SetActive(true);
            ListCar.SetActive(false);
            UpgradeUI.SetActive(false);
            ModeUI.SetActive(false);

            UIScrollList levelList = ListLevels.GetComponent<UIScrollList>();

            // Same lock rule as for cars: a locked level shows Unlock and hides Next.
            bool lockState = levelLocks[selectedLevel].activeInHierarchy;

            unlockBt.gameObject.SetActive(lockState);
            nextBt.collider.enabled = !lockState;
            nextBt.renderer.enabled = !lockState;

            // Resets every level button to normal size before the selected one is enlarged to 1.2.
            foreach(UIButton bt in levelButton)
            {
                bt.transform.localScale = Vector3.one;
                levelList.RepositionItems();
            }

            Debug.Log("selectedLevel : " + selectedLevel);
            levelList.ScrollToItem(selectedLevel, 1.5f, EZAnimation.EASING_TYPE.BACK_OUT);
            // Highlights the selected level; the others keep the dimmed shader set in Start or
            // ListLevelHandler.
            levelButton[selectedLevel].transform.renderer.material.shader = shaderTerang;
            levelButton[selectedLevel].transform.FindChild("LabelDistance").renderer.material.shader = shaderTerang;
            levelButton[selectedLevel].transform.FindChild("Trophy").renderer.material.shader = shaderTerang;

            levelList.SetSelectedItem(selectedLevel);

            levelButton[selectedLevel].transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);

            backdrop.SetActive(true);
            backBt.gameObject.SetActive(true);
            tutorialBt.gameObject.SetActive(true);
            // The backdrop fades to fully opaque on this step, while the other steps fade it out
            // or hide it.
            iTween.FadeTo(backdrop, iTween.Hash("alpha", 1f, "time", 0.4f, "easetype", "easeOutSine"));

            // Next pops only when it is smaller than full size, as after the mode step collapsed
            // it.
            if (nextBt.gameObject.transform.localScale.x < 1.0f)
            {
                PopButton(nextBt.gameObject);
            }
            iTween.MoveTo(backBt.gameObject, iTween.Hash("y", -200f, "time", 0.2, "easetype", "easeOutQuad"));
            iTween.MoveTo(nextBt.gameObject, iTween.Hash("y", -200f, "time", 0.2, "easetype", "easeOutQuad"));
        }
        else if (val == Phase.SelectMode)
        {
            Database.notAdPlace = false;
            Database.ShowAds();
            ListLevels.gameObject.SetActive(false);
            ListCar.gameObject.SetActive(false);
            UpgradeUI.SetActive(false);
            ModeUI.SetActive(true);
            // The mode step hides the backdrop and collapses Play and Next, leaving the mode play
            // buttons to start races.
            backdrop.SetActive(false);
            pvpTutorial.SetActive(false);

            panelCoin.localPosition = new Vector3(panelCoin.localPosition.x, 290, panelCoin.localPosition.z);
            playBt.gameObject.transform.localScale = Vector3.zero;

            iTween.MoveTo(backBt.gameObject, iTween.Hash("y", -200f, "time", 0.2, "easetype", "easeOutQuad"));

            nextBt.transform.localScale = Vector3.zero;

            // True only on the call from Start after returning from a game, where Back starts
            // collapsed and needs popping.
            if (isReturn == true)
            {
                PopButton(backBt.gameObject);
            }
        }
    }

    private void PopButton(GameObject btn)
    {
        // Two queued iTween scales: up to 1.3 over 0.25 s, then back to 1.0 over 0.12 s after a
        // 0.25 s delay, a bounce of about 0.37 s in total.
        iTween.ScaleTo(btn, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.25, "easetype", "easeInSine"));
        iTween.ScaleTo(btn, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.12, "delay", 0.25, "easetype", "easeOutSine"));
    }

    private void UpdateUpgrade()
    {
        // Refreshes bars and prices for all five slots from currentUpgrade. A bar shows level /
        // 15, so level 6 fills 0.4; at level 15 the price reads MAX! and the max indicator shows.
        for (int i = 0; i < 5; i++)
        {
            upgradeBars[i].Value = currentUpgrade[i] / 15f;
        }

        for (int i = 0; i < 5; i++)
        {
            int idx = currentUpgrade[i];
            if (idx == 15)
            {
                upgradePrice[i].Text = "MAX!";
                maxIndicator[i].SetActive(true);
            }
            else
            {
                upgradePrice[i].Text = GetPrice(i, idx) + "";
                maxIndicator[i].SetActive(false);
            }
        }
    }

    private int GetPrice(int type, int level)
    {
        // Price to upgrade slot type from level, based on Database.price_base for the current
        // car's carIdx. Gas (type 4) costs 60% of the base. The base grows by a factor of 1.4 per
        // level and is then rounded down to a multiple of 20. Types 5 and above return 0.
        int idx = currentCar.GetComponent<Motorcycle_Controller>().carIdx;
        if (type < 5)
        {
            int basePrice = Database.price_base[idx];
            if (type == 4)
            {
                // The integer cast drops the fraction: a base of 500 becomes 300.
                basePrice = (int)(basePrice * 0.6);
            }
            // Base 500 at level 3 gives 500 * 2.744 = 1372; 1372 % 20 = 12, so the price is 1360.
            int priceInt = (int)((decimal)basePrice * (decimal)System.Math.Pow(1.4, level));
            int mod = priceInt % 20;
            priceInt -= mod;
            return priceInt;
        }
        return 0;
    }

    private void UpgradeHandler(IUIObject obj)
    {
        // Resolves the tapped button to a slot by reference; an unmatched object falls through to
        // slot 0. A maxed slot only logs. Otherwise, with enough cash, the slot is stored in
        // tempUpgradeIdx and the confirmation dialog opens; the spend happens in BuyUpgrade.
        int idx = 0;
        int price = 0;

        if (obj == upgradeButtons[0])                                 // Engine
        {
            Debug.Log("BTN ENGINE");
            idx = 0;
        }
        else if (obj == upgradeButtons[1])                            // Suspension
        {
            Debug.Log("BTN SUSPENSION");
            idx = 1;
        }
        else if (obj == upgradeButtons[2])                            // Wheel
        {
            Debug.Log("BTN WHEEL");
            idx = 2;
        }
        else if (obj == upgradeButtons[3])                            // WheelDrive
        {
            Debug.Log("BTN WHEELDRIVE");
            idx = 3;
        }
        else if (obj == upgradeButtons[4])                            // Gas
        {
            Debug.Log("BTN GAS");
            idx = 4;
        }

        if (currentUpgrade[idx] == 15)
        {
            Debug.Log("FULLY UPGRADED!");
        }
        else
        {
            price = GetPrice(idx, currentUpgrade[idx]);
            if (cash >= price)
            {
                tempUpgradeIdx = idx;
                ConfirmUpgrade();
                clickFx.Play();
            }
            else
            {
                InsufficientFund();
                negativeFx.Play();
            }
        }
    }

    public void AddCash(int val)
    {
        // Adds val to cash, updates the label and saves cash at once; the social and ad rewards
        // use it.
        cash += val;
        cashText.Text = cash.ToString();
        PlayerPrefs.SetInt("Cash", cash);
        successFx.Play();
    }

    private void BuyUpgrade()
    {
        // Completes the upgrade held in tempUpgradeIdx. The price is taken at the current level
        // before the increment, matching the price shown on the button. The cash check is made in
        // UpgradeHandler, not here.
        int idx = tempUpgradeIdx;
        int price = 0;

        price = GetPrice(idx, currentUpgrade[idx]);
        cash -= price;
        cashText.Text = cash.ToString();
        PlayerPrefs.SetInt("Cash", cash);

        currentUpgrade[idx]++;

        upgradePS.Play();
        successFx.Play();
        Debug.Log(currentUpgrade[idx]);

        // Save Current Upgrade stats to player prefs
        Motorcycle_Controller mo = currentCar.GetComponent<Motorcycle_Controller>();
        // Saves the new level under the slot name plus carIdx, the same keys LoadCar reads.
        switch (idx)
        {
            case 0:
                PlayerPrefs.SetInt("Engine" + mo.carIdx, currentUpgrade[idx]);
                break;
            case 1:
                PlayerPrefs.SetInt("Suspension" + mo.carIdx, currentUpgrade[idx]);
                break;
            case 2:
                PlayerPrefs.SetInt("Wheel" + mo.carIdx, currentUpgrade[idx]);
                break;
            case 3:
                PlayerPrefs.SetInt("WheelDrive" + mo.carIdx, currentUpgrade[idx]);
                break;
            case 4:
                PlayerPrefs.SetInt("Gas" + mo.carIdx, currentUpgrade[idx]);
                break;
        }
        
		// Reapplies all five levels to the showroom car so the change takes effect at once.
		gameObject.GetComponent<UpgradeManager>().LoadUpgrades(mo,
		currentUpgrade[0],
		currentUpgrade[1],
		currentUpgrade[2],
		currentUpgrade[3],
        currentUpgrade[4]);

		
		UpdateUpgrade();

		// The upward push makes the showroom car hop, since LoadCar's constraints leave vertical
		// movement free.
		mo.body.AddForce(new Vector3(0,12000,0));
		throttlePitch.Pitching(mo.body.audio, mo.body.audio.pitch);
        CloseDialog();
    }

    private void BuyCash(IUIObject obj)
    {
        // Handles the cash panel buttons, matched by reference against buyCashBt positions. The ad
        // button returns right after starting the ad, and SuccessfulAds grants that reward. Every
        // other button first needs the payment manager initialised; when it is not, initialisation
        // starts, a retry message shows and nothing is granted.
        int addCash = 0;
        clickFx.Play();

        Debug.Log("Buycash");

        if (obj == buyCashBt[2])    // Watch Ads
        {
            Debug.Log("Watch Ads");
            UnityAdsHelper.ShowAd(zoneID, true);
            addCash = 2;
            return;
        }
        else
        {
            if (AndroidPaymentManager.isInited == false)
            {
                AndroidPaymentManager.Init();
                AN_PoupsProxy.showMessage("Check Your Internet", "Please retry later.");
                return;
            }
        }

        // Social rewards grant 1000 cash once. The saved flag and the disabled state keep the
        // button used up across sessions, and the page opens after the cash is added.
        if (obj == buyCashBt[0])    // Facebook
        {
            Debug.Log("Like Facebook");
            AddCash(1000);
            PlayerPrefs.SetInt("LikedFacebook", 1);
            buyCashBt[0].transform.FindChild("Sold").gameObject.SetActive(true);
            buyCashBt[0].SetControlState(UIButton.CONTROL_STATE.DISABLED);

            Application.OpenURL("https://www.facebook.com/ExampleGamePage");
            addCash = 0;
        }
        else if(obj == buyCashBt[1])    // Twitter
        {
            Debug.Log("Follow Twitter");
            AddCash(1000);
            PlayerPrefs.SetInt("FollowedTwitter", 1);
            buyCashBt[1].transform.FindChild("Sold").gameObject.SetActive(true);
            buyCashBt[1].SetControlState(UIButton.CONTROL_STATE.DISABLED);
            
            Application.OpenURL("https://twitter.com/ExampleMakerPage");
            addCash = 1;
        }
        
        // Cash packs only start the store purchase here; UpdatePurchase credits the cash.
        if (obj == buyCashBt[3])    // Cash A
        {
            Debug.Log("Cash A : 10.000");
            AndroidPaymentManager.purchase(PaymentManager.CASH_10000);
            addCash = 3;
        }
        else if(obj == buyCashBt[4])    // Cash B
        {
            Debug.Log("Cash B : 60.000");
            AndroidPaymentManager.purchase(PaymentManager.CASH_60000);
            addCash = 4;
        }
        else if (obj == buyCashBt[5])    // Cash C
        {
            Debug.Log("Cash C : 150.000");
            AndroidPaymentManager.purchase(PaymentManager.CASH_150000);
            addCash = 5;
        }
        else if (obj == buyCashBt[6])    // Cash D
        {
            Debug.Log("Cash D : 500.000");
            AndroidPaymentManager.purchase(PaymentManager.CASH_500000);
            addCash = 6;
        }
        
    }

    // Event Handler for the Back and Next Button on the Title Screen
    private void ButtonHandler(IUIObject obj)
    {
        // The four checks are independent ifs matched by reference, so only the button equal to
        // obj acts.
        if (obj == backBt)                                          //BACK
        {
            Debug.Log(" BACK ");
            // Back moves one step back; on SelectVehicle it only plays the click.
            if(phase == Phase.SelectLevel)
            {
                phase = Phase.SelectUpgrade;
                SetPhase(phase);
            }
            else if(phase == Phase.SelectUpgrade)
            {
                phase = Phase.SelectVehicle;
                SetPhase(phase);
            }
            else if (phase == Phase.SelectMode)
            {
                phase = Phase.SelectLevel;
                SetPhase(phase);
            }
            clickFx.Play();
        }

        if (obj == nextBt)                                          // NEXT
        {
            Debug.Log(" NEXT ");
            // Next moves one step forward and starts the race from the mode step.
            if(phase == Phase.SelectVehicle)
            {
                phase = Phase.SelectUpgrade;
                SetPhase(phase);
            }
            else if (phase == Phase.SelectUpgrade)
            {
                phase = Phase.SelectLevel;
                SetPhase(phase);
            }
            else if (phase == Phase.SelectLevel)
            {
                phase = Phase.SelectMode;
                SetPhase(phase);
            }
            else if (phase == Phase.SelectMode)
            {
                PlayGame();
            }
            clickFx.Play();
        }

        // Unlock buys the car on the vehicle step and the level on any other step, at the matching
        // Database price. Without enough cash the insufficient-funds box shows instead of the
        // confirmation.
        if (obj == unlockBt)                                        // UNLOCK after BUYING CAR
        {
            Debug.Log(" UNLOCK ");
            int price = 0;
            if (phase == Phase.SelectVehicle)
            {
                price = Database.price_car[selectedCar];
            }
            else
            {
                price = Database.price_world[selectedLevel];
            }
            
            if (cash >= price)
            {
                if (phase == Phase.SelectVehicle)
                {
                    ConfirmBuyCar();
                }
                else
                {
                    ConfirmUnlockLevel();
                }
            }
            else
            {
                negativeFx.Play();
                InsufficientFund();
            }
            clickFx.Play();
        }

        if (obj == tutorialBt)
        {
            // The tutorial flag makes LoadLevel load the tutorial scene whatever the race mode.
            goTuts = true;
            PlayGame();
            clickFx.Play();
        }


    }

    // CALLED IF Advertisement is successful
    public void SuccessfulAds()
    {
        // Shows the ad reward page and grants Database.adsReward cash, which AddCash saves.
        dialogBox.SetActive(true);
        dialogBox.GetComponent<DialogueBox>().SwitchToAds();
        onDialog = true;
        AddCash(Database.adsReward);
    }

    // When get on Info Game Mode
    private void InfoMode(int idx)
    {
        dialogBox.SetActive(true);
        // Opens the shared dialog on the info page for mode idx and blocks camera drags while it
        // is open.
        dialogBox.GetComponent<DialogueBox>().SwitchToInfo(idx);
        onDialog = true;
    }

    private void ConfirmBuyCar()
    {
        // Each confirmation reuses dialogBox, switched to its page, and sets onDialog so pointer
        // drags are ignored.
        dialogBox.SetActive(true);
        dialogBox.GetComponent<DialogueBox>().SwitchToCarConfirmation();
        onDialog = true;
    }

    private void ConfirmUnlockLevel()
    {
        dialogBox.SetActive(true);
        dialogBox.GetComponent<DialogueBox>().SwitchToLevelConfirmation();
        onDialog = true;
    }

    private void ConfirmUpgrade()
    {
        dialogBox.SetActive(true);
        dialogBox.GetComponent<DialogueBox>().SwitchToUpgradeConfirmation(tempUpgradeIdx);
        onDialog = true;
    }

    private void InsufficientFund()
    {
        // Uses a separate box from dialogBox, so it can show over a confirmation; CloseDialog
        // hides both.
        insufficientFund.SetActive(true);
        insufficientFund.GetComponent<DialogueBox>().SwitchToInsufficientFund();
        onDialog = true;
    }

    private void UnlockLevel()
    {
        // Spends the level's world price, removes its lock and enables Next. Both the unlock and
        // the new cash are saved so they survive a restart, and updating levelUnlocked stops
        // ListLevelHandler from offering the purchase again.
        Debug.Log("UNLOCK LEVEL");
        int price = Database.price_world[selectedLevel];

        cash -= price;
        cashText.Text = cash.ToString();
        buyFx.Play();

        clickFx.Play();
        levelLocks[selectedLevel].SetActive(false);
        unlockBt.gameObject.SetActive(false);
        nextBt.collider.enabled = true;
        nextBt.renderer.enabled = true;

        buyFx.Play();

        PlayerPrefs.SetInt("LevelUnlocked" + selectedLevel, 1);
        PlayerPrefs.SetInt("Cash", cash);
        levelUnlocked[selectedLevel] = 1;

        dialogBox.SetActive(false);
        onDialog = false;
    }

    private void BuyCar()
    {
        // Same as UnlockLevel for the selected car; the saved Unlocked key is what Start reads to
        // hide the lock.
        int price = Database.price_car[selectedCar];

        cash -= price;
        cashText.Text = cash.ToString();
        buyFx.Play();

        clickFx.Play();
        carLocks[selectedCar].SetActive(false);
        unlockBt.gameObject.SetActive(false);
        nextBt.collider.enabled = true;
        nextBt.renderer.enabled = true;

        buyFx.Play();

        PlayerPrefs.SetInt("Unlocked" + selectedCar, 1);
        PlayerPrefs.SetInt("Cash", cash);

        dialogBox.SetActive(false);
        onDialog = false;
    }

    // INITIAL LOAD
    private void PlayGame()
    {
        // Saves car, level and cash so Start restores them on the next visit, then hands raceMode
        // to Database.
        PlayerPrefs.SetInt("Car", selectedCar);
        PlayerPrefs.SetInt("Level", selectedLevel);
        PlayerPrefs.SetInt("Cash", cash);
        
        Database.racemode = raceMode;
        Debug.Log("RaceMode : " + raceMode);
        loadingScreen.SetActive(true);
        // Delaying LoadLevel by 0.05 s gives the loading screen time to appear before the scene
        // change.
        Invoke("LoadLevel", 0.05f);
    }

    private void LoadLevel()
    {
        // The tutorial takes priority over every mode.
        if (goTuts == true)
        {
            Application.LoadLevel("Tutorial");
            return;
        }

        if (raceMode == RaceMode.Multiplayer)
        {
            // Multiplayer loads nothing here; the scene loads from OnJoinedRoom once a room is
            // joined or created.
            JoinRandomRoom();
        }
        else
        {
            // Offline modes drop any Photon connection first. Levels 0 to 4 map to World1 to
            // World5, and any other index loads nothing.
            PhotonNetwork.Disconnect();
            if (selectedLevel == 0)
            {
                Application.LoadLevel("World1");
            }
            else if (selectedLevel == 1)
            {
                Application.LoadLevel("World2");
            }
            else if (selectedLevel == 2)
            {
                Application.LoadLevel("World3");
            }
            else if (selectedLevel == 3)
            {
                Application.LoadLevel("World4");
            }
            else if (selectedLevel == 4)
            {
                Application.LoadLevel("World5");
            }
        }
    }

	private void ListCarHandler(IUIObject obj)
	{
        // Handles a tap on a car item. The index is found by reference and defaults to 0 when no
        // button matches. Tapping the already selected car advances to upgrades only when it is
        // owned. Tapping another car swaps highlight and scale, updates Unlock and Next, and
        // rebuilds the showroom car.
        clickFx.Play();
        int idx = 0;

        for(int i=0; i<carButton.Count; i++ )
        {
            if (obj == carButton[i])
            {
                idx = i;
                break;
            }
        }

        if (idx == selectedCar)
        {
            if (carLocks[selectedCar].activeInHierarchy == false)
            {
                SetPhase(Phase.SelectUpgrade);
            }
            return;
        }
        
        // Stops any running animation on the old car so its shrink to 0.8 is not overridden.
        iTween.Stop(carButton[selectedCar].gameObject);
        iTween.ScaleTo(carButton[selectedCar].gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.3, "easetype", "easeOutQuad"));
        Renderer[] rs = carButton[selectedCar].GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rs)
        {
            r.material.shader = shaderGelap;
        }

        // The new car grows to 1.1 after 0.3 s, once the old one has shrunk, then settles to 1.0
        // at 0.5 s.
        iTween.ScaleTo(carButton[idx].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.2, "delay", 0.3, "easetype", "easeInQuad"));
        iTween.ScaleTo(carButton[idx].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.5, "easetype", "easeOutQuad"));

        selectedCar = idx;

        bool lockState = carLocks[selectedCar].activeInHierarchy;

        unlockBt.gameObject.SetActive(lockState);
        nextBt.collider.enabled = !lockState;
        nextBt.renderer.enabled = !lockState;

        Renderer[] selectedRenderers = carButton[idx].GetComponentsInChildren<Renderer>();
        foreach (Renderer r in selectedRenderers)
        {
            r.material.shader = shaderTerang;
        }

        ListCar.GetComponent<UIScrollList>().ScrollToItem(selectedCar, 0.6f, EZAnimation.EASING_TYPE.ELASTIC_OUT);

        // DestroyImmediate removes the old car in this frame, before LoadCar creates the new one
        // at the same spot.
        DestroyImmediate(currentCar);

        LoadCar();
    }



	private void ListLevelHandler(IUIObject obj)
	{
        // Tapping the selected level asks to unlock it when cash covers the world price, or moves
        // to mode selection when it is owned. Tapping another level scales the old one back to 1.0
        // and bounces the new one through 1.3 to 1.2. It then updates Unlock and Next from the new
        // level's lock and reapplies the highlight shader.
        clickFx.Play();
        Debug.Log("LEVEL HANDLER : " + obj);

        int idx = 0;

        for (int i = 0; i < levelButton.Count; i++)
        {
            if (obj == levelButton[i])
            {
                idx = i;
                break;
            }
        }

        if (idx == selectedLevel)
        {
            if(levelUnlocked[selectedLevel] == 0)
            {
                if(cash >= Database.price_world[selectedLevel])
                {
                    ConfirmUnlockLevel();
                }
                else
                {
                    InsufficientFund();
                }
            }
            else
            {
                SetPhase(Phase.SelectMode);
            }
            return;

        }

        iTween.ScaleTo(levelButton[selectedLevel].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0f, "easetype", "easeOutQuad"));
        iTween.ScaleTo(obj.gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.3, "delay", 0.15, "easetype", "easeInQuad"));
        iTween.ScaleTo(obj.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.2, "delay", 0.45, "easetype", "easeOutQuad", "oncomplete", "Reposition", "oncompletetarget", this.gameObject));

        Debug.Log("Selected Level Before : " + selectedLevel);
        selectedLevel = idx;
        Debug.Log("Selected Level After : " + selectedLevel);

        bool lockState = levelLocks[selectedLevel].activeInHierarchy;

        unlockBt.gameObject.SetActive(lockState);
        nextBt.collider.enabled = !lockState;
        nextBt.renderer.enabled = !lockState;

        ListLevels.GetComponent<UIScrollList>().ScrollToItem(selectedLevel, 0.6f, EZAnimation.EASING_TYPE.BOUNCE_OUT);
		// All levels are dimmed first and only the selected one is brightened, so exactly one
		// stays highlighted.
		for (int i=0; i<levelButton.Count; i++)
		{
			levelButton[i].transform.renderer.material.shader = shaderGelap;
			levelButton[i].transform.FindChild("LabelDistance").renderer.material.shader = shaderGelap;
			levelButton[i].transform.FindChild("Trophy").renderer.material.shader = shaderGelap;
			if(i==selectedLevel)
			{
				levelButton[i].transform.renderer.material.shader = shaderTerang;
				levelButton[i].transform.FindChild("LabelDistance").renderer.material.shader = shaderTerang;
				levelButton[i].transform.FindChild("Trophy").renderer.material.shader = shaderTerang;
			}
		}
	}


	private void GoToFacebook()
	{
		Application.OpenURL ("https://www.facebook.com/ExampleGamePage");
	}

    private void GetCoin()
    {
        Debug.Log("GetCoin");
        
        CloseDialog();
        clickFx.Play();
    }

    private void LoadCar()
    {
        // Instantiates the selected car prefab at the origin as a display model with its
        // controller and Player scripts off and an idle animation matching its form factor. It
        // then loads the car's five saved upgrade levels by carIdx, applies them, and shows a mask
        // for any slot stored as -1.
        currentCar = Instantiate(cars[selectedCar], Vector3.zero, Quaternion.identity) as GameObject;
        Motorcycle_Controller moc = currentCar.GetComponent<Motorcycle_Controller>();
        if (moc.formFactor == Motorcycle_Controller.form.CAR)
        {
            moc.driver.Play("car_idle");
        }
        else
        {
            moc.driver.Play("motorcycle_idle");
        }
        
        moc.enabled = false;
        int idx = moc.carIdx;
        // XOR clears two flags from FreezeAll, leaving position Y and rotation X free while
        // everything else stays frozen, which lets BuyUpgrade's upward force make the car hop in
        // place.
        moc.body.constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionY ^ RigidbodyConstraints.FreezeRotationX;
        currentCar.GetComponent<Player>().enabled = false;

        // Ground detector bodies get their rotation frozen as well.
        foreach (GroundDetect gd in moc.groundDetect)
        {
            gd.gameObject.rigidbody.freezeRotation = true;
        }

        // AvailabilityCheck runs before the saved levels are read.
        gameObject.GetComponent<UpgradeManager>().AvailabilityCheck(idx);
        currentUpgrade[0] = PlayerPrefs.GetInt("Engine" + idx, 0);
        currentUpgrade[1] = PlayerPrefs.GetInt("Suspension" + idx, 0);
        currentUpgrade[2] = PlayerPrefs.GetInt("Wheel" + idx, 0);
        currentUpgrade[3] = PlayerPrefs.GetInt("WheelDrive" + idx, 0);
        currentUpgrade[4] = PlayerPrefs.GetInt("Gas" + idx, 0);

        gameObject.GetComponent<UpgradeManager>().LoadUpgrades(moc,
            currentUpgrade[0],
            currentUpgrade[1],
            currentUpgrade[2],
            currentUpgrade[3],
            currentUpgrade[4]
            );

        for(int i=0; i<5; i++)
        {
            if (currentUpgrade[i] == -1)
            {
                availabilityMask[i].SetActive(true);
            }
            else
            {   
                availabilityMask[i].SetActive(false);
            }
        }
    }

    private void NonUIDelegate(POINTER_INFO ptr)
    {
        // Pointer listener, registered in Start, that orbits the camera pivot while the player
        // drags outside the UI. It ignores input on the level and mode steps and while credits or
        // a dialog are open.
        if (phase == Phase.SelectLevel || phase == Phase.SelectMode || onCredits == true || onDialog == true)
        {
            return;
        }

        Ray ray = ptr.ray;
        RaycastHit hitInfo;
        Physics.Raycast(ray, out hitInfo);

        Vector3 devicePos = ptr.devicePos;

        

        bool isOverButton = false;
        // A pointer over any UI object ends handling and clears nonGUI, so a drag that begins on a
        // button never turns the camera.
        if (ptr.targetObj != null)
        {
            isOverButton = true;
            nonGUI = false;
            return;
        }
        
        if (ptr.targetObj == null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Drag start: records the point and the current pivot angles and resets the timer.
                firstPos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
                
                cameraRotation = cameraPivot.localEulerAngles;
                deltaTime = 0;

                nonGUI = true;
            }

            if (Input.GetMouseButton(0) && nonGUI == true)
            {
                dragPos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
                deviation = dragPos - firstPos;
                // The offset is scaled by 0.2, so 50 world units of drag turn the pivot 10
                // degrees.
                deviation *= 0.2f;
                deltaTime += Time.deltaTime;
                // Pitch clamp: values between 180 and 270 or below -90 snap to 270, and values
                // between 8 and 180 or above 368 snap to 8, keeping pitch within the arc from 270
                // through 0 to 8. Starting at 350, an upward offset of 20 gives 370, which is
                // above 368 and snaps to 8.
                float xLoc = cameraRotation.x % 360 + deviation.y;
                if ((xLoc < 270 && xLoc > 180) || xLoc < -90)
                {
                    xLoc = 270;
                }
                if ((xLoc > 8 && xLoc < 180) || xLoc > 360 + 8)
                {
                    xLoc = 8;
                }

                // Yaw follows the horizontal offset from the angles saved at drag start.
                cameraPivot.localEulerAngles = new Vector3(xLoc, cameraRotation.y + deviation.x, cameraRotation.z);
            }

            if (Input.GetMouseButtonUp(0) && nonGUI == true)
            {
                if (isOverButton == false)
                {
                    releasePos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
                    cameraRotation = cameraPivot.localEulerAngles;

                    // Release fling speed is the horizontal offset per second times 0.4, capped at
                    // 250. A 30 unit offset over 0.5 s gives 30 / 0.5 * 0.4 = 24 degrees per
                    // second, which Update then decays.
                    vx = Mathf.Abs(deviation.x) / deltaTime * 0.4f;
                    if (vx > 250)
                    {
                        vx = 250;
                    }
                }
                else
                {
                    isOverButton = false;
                }

            }
        }
    }

    private void ShowCredits()
    {
        // While credits are open, onCredits blocks camera drags.
        credits.SetActive(true);
        onCredits = true;
        clickFx.Play();
    }

    private void CloseCredits()
    {
        credits.SetActive(false);
        onCredits = false;
        clickFx.Play();
    }

    private void ShowBuyCash()
    {
        // Opens the cash panel. An uninitialised payment manager is started here; otherwise the
        // store prices are loaded straight away.
        buyCashBox.SetActive(true);
        onDialog = true;
        clickFx.Play();
        if (AndroidPaymentManager.isInited == false)
        {
            AndroidPaymentManager.Init();
        }
        else
        {
            LoadProducts();
        }
    }

    public void CloseBuyCash()
    {
        buyCashBox.SetActive(false);
        onDialog = false;
        clickFx.Play();
    }

    private void CloseDialog()
    {
        // Hides both dialog boxes and re-enables camera drags.
        clickFx.Play();
        dialogBox.SetActive(false);
        insufficientFund.SetActive(false);
        onDialog = false;
    }

    public void UpdatePurchase(string identifier)
    {
        
        // Credits a cash pack by product id; an unknown id adds nothing. Every call also turns ads
        // off and saves that, then saves cash.
        switch (identifier)
        {
            case PaymentManager.CASH_10000:
                cash += 10000;
                break;
            case PaymentManager.CASH_60000:
                cash += 60000;
                break;
            case PaymentManager.CASH_150000:
                cash += 150000;
                break;
            case PaymentManager.CASH_500000:
                cash += 500000;
                break;
        }
        Debug.Log("Identifier : " + identifier);
        PlayerPrefs.SetInt("AdRemoved", 1);
        Database.adRemoved = true;
        Database.DestroyAdmob();
        cashText.Text = cash.ToString();
        successFx.Play();
        PlayerPrefs.SetInt("Cash", cash);

        Debug.Log("Bought : " + identifier);
    }

    public void LoadProducts()
    {
        
        Debug.Log("LOAD PRODUCTS");

        // Copies the store's localized price strings into localizedPrice slots 0 to 3 by product
        // id; other products are ignored.
        foreach (StoreProduct sku in AndroidPaymentManager.storeProduct)
        {
            Debug.Log("Store Product : " + sku.sku);
            Debug.Log("Store Product Price : " + sku.price);

            switch (sku.sku)
            { 
                case PaymentManager.CASH_10000:
                    localizedPrice[0].Text = sku.price;
                    break;
                case PaymentManager.CASH_60000:
                    localizedPrice[1].Text = sku.price;
                    break;
                case PaymentManager.CASH_150000:
                    localizedPrice[2].Text = sku.price;
                    break;
                case PaymentManager.CASH_500000:
                    localizedPrice[3].Text = sku.price;
                    break;
            }

            
        }
    }

    private void BuyCoins()
    {
        // Closes any dialog and opens the cash panel.
        CloseDialog();
        ShowBuyCash();
    }

    private void WatchOffer()
    {
        // Closes the dialogs and starts the reward ad; SuccessfulAds grants its cash.
        CloseDialog();
        UnityAdsHelper.ShowAd(zoneID, true);
    }
    private void ResetData()
    {
        // Deletes every saved preference and zeroes the bars and the in-memory upgrade levels;
        // other in-memory values such as cash stay as they are until the scene reloads.
        PlayerPrefs.DeleteAll();
        foreach (UIProgressBar uip in upgradeBars)
        {
            uip.Value = 0;
        }

        for (int i = 0; i < 5; i++)
        {
            currentUpgrade[i] = 0;
        }
        clickFx.Play();
    }

    private void DisableMultiplayerButton(bool val)
    {
        // Sets both networked mode buttons, entries 3 and 4, to disabled when val is true and to
        // normal otherwise; playButtons needs at least five entries.
        UIButton.CONTROL_STATE control = val ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL;
        playButtons[3].SetControlState(control);  // QUICKRACE
        playButtons[4].SetControlState(control);  // PVP
        Debug.Log("DISABLE MULTI : " + val);
    }

    private void CustomizeRoom()
    {
        // Opens the room-name box only when connected to the master server; otherwise it only
        // clicks. The play, back and connect buttons, every mode button and the status label are
        // hidden, so only the OnGUI box takes input.
        clickFx.Play();
        if (PhotonNetwork.connectionStateDetailed != PeerState.ConnectedToMaster)
        {
            return;
        }

        Debug.Log("CustomizeRoom");
        raceMode = RaceMode.Multiplayer;
        isCustomizeRoom = true;
        pvpTutorial.SetActive(true);

        playBt.gameObject.SetActive(false);
        backBt.gameObject.SetActive(false);

        connectBt.SetActive(false);
        foreach (UIButton button in playButtons)
        {
            button.gameObject.SetActive(false);
        }
        networkStatus.gameObject.renderer.enabled = false;
    }

    private void CancelCustomize()
    {
        // Reverses CustomizeRoom; the connect button comes back only when not connected.
        clickFx.Play();
        Debug.Log("CancelCustomize");
        raceMode = RaceMode.Multiplayer;
        isCustomizeRoom = false;
        pvpTutorial.SetActive(false);

        playBt.gameObject.SetActive(true);
        backBt.gameObject.SetActive(true);

        if (!PhotonNetwork.connected) { connectBt.SetActive(true); }

        foreach (UIButton button in playButtons)
        {
            button.gameObject.SetActive(true);
        }
        networkStatus.gameObject.renderer.enabled = true;
    }

    // Attempt connecting to photon server
    private void ConnectToMaster()
    {
        // Connects only from the fresh PeerCreated state, so repeated taps while connecting or
        // connected do nothing. Lobby auto-join is off, so the client stays on the master server,
        // where room joins can be made directly. Play stays disabled until OnConnectedToMaster.
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
        {
            Debug.Log("Connect To Master");
            PhotonNetwork.autoJoinLobby = false;
            // The string is the game version; Photon only matches clients that use the same one.
            PhotonNetwork.ConnectUsingSettings("1.0");
            networkStatus.Text = "Connecting...";
            playBt.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            return;
        }
    }

    private void JoinRandomRoom()
    {
        // Quick race joins any open room whose lobby properties match the selected level with R
        // true. The max-player filter is 0, so room size does not narrow the search. When nothing
        // matches, OnPhotonRandomJoinFailed creates a room.
        Debug.Log("Join Random Room");
        ExitGames.Client.Photon.Hashtable expProperty = new ExitGames.Client.Photon.Hashtable()
                                                        {
                                                            { "L", selectedLevel },
                                                            { "R", true }
                                                        };
        
        PhotonNetwork.JoinRandomRoom(expProperty, 0);
        clickFx.Play();
    }

    private void CreateRandomRoom()
    {
        // Creates an unnamed, visible, open two-player room with the same L and R values, both
        // exposed to the lobby, so later quick-race players on the same level can find it.
        Debug.Log("Create Random Room");

        string[] opt = { "L", "R" };
        ExitGames.Client.Photon.Hashtable myProperties = new ExitGames.Client.Photon.Hashtable()
                                                        {
                                                            { "L", selectedLevel },
                                                            { "R", true }
                                                        };
        Debug.Log("Selected Level : " + selectedLevel);

        PhotonNetwork.CreateRoom(null, true, true, 2, myProperties, opt);
    }

    void OnJoinedRoom()
    {
        // Photon callback after joining or creating a room. The room's L property overrides
        // selectedLevel, so a joining player races the room's level. Charges 100 cash and loads
        // that level through PhotonNetwork.
        Debug.Log("OnJoinedRoom : " + PhotonNetwork.room.name);
        int roomLevel = (int)PhotonNetwork.room.customProperties["L"];

        cash -= 100;
        cashText.Text = cash.ToString();

        Debug.Log("Level Value : " + roomLevel);

        selectedLevel = roomLevel;
        LoadNetworkLevel();

        // Network race
        if (PhotonNetwork.playerList.Length == 2)
        {
            Debug.Log("2 Player in Room. Master? " + PhotonNetwork.isMasterClient);
        }
    }

    void OnPhotonJoinRoomFailed()
    {
        Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed.");
    }

    void OnPhotonRandomJoinFailed()
    {
        // Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.
        Debug.Log("OnPhotonRandomJoinFailed got called. Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.");
        // No matching room, so this player creates one and waits in it.
        CreateRandomRoom();

    }

    void OnConnectedToMaster()
    {
        // The connection is ready: enables Play and both networked mode buttons and hides the
        // connect button.
        Debug.Log("OnConnectedToMaster.");
        networkStatus.Text = "Online";
        playBt.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        DisableMultiplayerButton(false);
        clickFx.Play();

        connectBt.SetActive(false);
    }

    void OnDisconnectedFromPhoton()
    {
        // When the connection is lost, this closes the room-name box if it is open, disables the
        // networked buttons and offers reconnecting. Play is disabled only when multiplayer is the
        // chosen mode.
        networkStatus.Text = "Disconnected";
        if (raceMode == RaceMode.Multiplayer)
        {
            playBt.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }

        if (isCustomizeRoom)
        {
            CancelCustomize();
        }
        DisableMultiplayerButton(true);
        negativeFx.Play();

        connectBt.SetActive(true);
    }

    private void OnCreatedRoom()
    {
        Debug.Log("OnCreatedRoom.");
        Debug.Log("Room Created : " + PhotonNetwork.room.name);
    }

    private void OnPhotonCreateRoomFailed()
    {
        Debug.Log("OnPhotonCreateRoomFailed.");
    }

    private void LoadNetworkLevel()
    {
        // Networked form of LoadLevel's mapping: levels 0 to 4 load World1 to World5.
        if (selectedLevel == 0)
        {
            PhotonNetwork.LoadLevel("World1");
        }
        else if (selectedLevel == 1)
        {
            PhotonNetwork.LoadLevel("World2");
        }
        else if (selectedLevel == 2)
        {
            PhotonNetwork.LoadLevel("World3");
        }
        else if (selectedLevel == 3)
        {
            PhotonNetwork.LoadLevel("World4");
        }
        else if (selectedLevel == 4)
        {
            PhotonNetwork.LoadLevel("World5");
        }
    }

    public void ActivateShowAds()
    {
        // Enables the ad reward button, hides its NotAvailable marker and pops the ad button in
        // with a sound.
        buyCashBt[2].SetControlState(UIButton.CONTROL_STATE.NORMAL);
        buyCashBt[2].transform.FindChild("NotAvailable").gameObject.SetActive(false);
        PopButton(watchBt);
        duutFx.Play();
    }

    void Update()
    {

        // Escape acts as Back and quits the application from the vehicle step.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            clickFx.Play();
            if (phase == Phase.SelectVehicle)
            {
                Application.Quit();
            }
            else if (phase == Phase.SelectLevel)
            {
                SetPhase(Phase.SelectUpgrade);
            }
            else if (phase == Phase.SelectUpgrade)
            {
                SetPhase(Phase.SelectVehicle);
            }
            else if (phase == Phase.SelectMode)
            {
                SetPhase(Phase.SelectLevel);
            }
        }

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {

                    }
                }
            }

            // Move touch
            if (touch.phase == TouchPhase.Moved)
            {

            }

            // Touch up
            if (touch.phase == TouchPhase.Ended)
            {

            }
        }
        // Yaw advances by vx degrees per second. Each frame the size of vx then shrinks by 0.4,
        // and its sign follows the last drag's horizontal direction. From 24 the speed falls to
        // 23.6, then 23.2, and so on.
        cameraPivot.localEulerAngles = new Vector3(cameraPivot.localEulerAngles.x, cameraPivot.localEulerAngles.y + vx * Time.deltaTime, cameraPivot.localEulerAngles.z);
        float d = Mathf.Abs(vx);

        d -= 0.4f;

        if (vx < 0f)
        {
            vx = 0;
        }

        if (deviation.x < 0)
        {
            vx = d * -1;
        }
        else
        {
            vx = d;
        }
    }
}
