/*
 * Holds inspector-assigned references to the race HUD, particle effects, end-of-race screen,
 * dialogs, buttons and sound effects, so other scripts can reach them from one component. It has
 * no logic of its own: Start and Update are empty, and nothing here reads or writes these fields,
 * so their values come entirely from the scene setup.
 */
using UnityEngine;

public class GuiList : MonoBehaviour {
	
	public Camera GUICamera;
	public UIProgressBar gasBar;
	public UIProgressBar gasBarRed;
	public SpriteText coinText;
	public GameObject HUDBonus;
	public ParticleSystem backflipParticle;
	public ParticleSystem frontflipParticle;
	
	public MoveButtonController buttonController;
	public UISlider distanceBarPlayer;
	public UISlider distanceBarEnemy;
	
	public SpriteText distanceText;
	public SpriteText maxDistanceText;
	public SpriteText bestDistanceText;
	public SpriteText nextFuelText;
	
	/// <summary>
	/// Arrays whose length is set in the inspector; callers that index into them must stay within
	/// that length.
	/// </summary>
	public ParticleSystem[] coin1;
	public ParticleSystem[] coin5;
	public ParticleSystem[] coin10;
	
	public ParticleSystem[] jerryCan;
	
	public ParticleSystem[] explosion;
	
	public ParticleSystem diamondPS;
	
	public Transform finishBG;
	
	public PackedSprite endStatus;
	public GameObject[] endVisual;
	public SpriteText distanceFin;
	public SpriteText coinFin;
	public SpriteText rewardFin;
	
	public Transform blackScreen;
	public Transform fuelLow;
	
	public GameObject loadingScreen;
	public GameObject audioFX;
	
	public Transform[] finishObjects;
	
	public ConfettiParticle confettiManager;
	
	public Transform bottomGUI;
	public Transform topGUI;
	
	public GameObject multiPlayerCam;
	public GameObject dialogDisconnected;
	public GameObject dialogYouDisconnected;
	public UIButton retryBt;
	
	public LevelCompleteView levelCompleted;
	
	public GameObject introGo;
	
	public ThrottlePitch throttlePitch;

	public GameObject trophy;
	public GameObject watchAds;

	public GameObject dialogBox;
	public UIStateToggleBtn toggleVibrate;
	public UIStateToggleBtn toggleSound;
	public UIButton pauseBt;
	public GameObject pauseParent;
	
	/// <summary>
	/// Each sound is its own AudioSource, so several effects can play at the same time without
	/// cutting each other off.
	/// </summary>
	public AudioSource clickFX;
	public AudioSource ouchFX;
	public AudioSource gasFX;
	public AudioSource yeahFX;
	public AudioSource uhohFX;
	public AudioSource laughFX;
	public AudioSource crowdFX;
	public AudioSource diamondFX;
	public AudioSource mockPlayerFX;
	public AudioSource mockEnemyFX;
	public AudioSource alarmFX;
	public AudioSource loseFX;
	public AudioSource countDownFX;
	public AudioSource countDownStartFX;
	public AudioSource successFX;
	public AudioSource clapsFX;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
