/*
 * Runs the pause button and the menu actions that follow it. When asRespawn is set, the button
 * drops the player's body back from above with its velocities cleared. Otherwise it pauses: time
 * scale goes to 0, the GUI is hidden, the black screen fades in on unscaled time and the pause
 * menu appears. Resume, HideDialog, Retry and Quit each set time scale back to 1 before going on.
 */
using UnityEngine;
using System.Collections;

public class PauseButtonController : MonoBehaviour , IToggledGui{

	public UIButton pauseButton;
	public GameObject pausePanel;
	public GameObject pauseParent;
	public GameObject blackScreen;
	public GameObject dialogBox;
	public GameObject disconnectDialogBox;
	
	private GuiScreenReposition screenRepos;
	
	private float pausePanelX;
	private float maxWidth;
	private float maxHeight;	
	
	private Vector3 maxLocalPosPause;
	private Vector3 maxScreenReposition;
	
	public Texture2D textureForPost;
	
	/// <summary>
	/// On by default, so the button respawns the player instead of pausing unless this is switched
	/// off.
	/// </summary>
	public bool asRespawn = true;
	
	//SHARE
	private string androidLink = "https://store.example/apps/details?id=com.example.game";
	private string iOSLink = "http://apps.example/game";
	
	private string androidLinkShort = "http://short.example/a1";
	private string iOSLinkShort = "http://short.example/b2";

	
	void Awake () {
		screenRepos = GetComponent<GuiScreenReposition>();
	}
	
	void Start () {
		maxWidth = pauseButton.width;
		maxHeight = pauseButton.height;
		maxLocalPosPause = pauseButton.transform.localPosition;
		// Baselines at scale 1. Resize multiplies these stored values rather than the current
		// ones, so repeated calls don't compound.
		maxScreenReposition = screenRepos.screenRelativePosition;
		pausePanelX = pausePanel.transform.position.x;
		
		// The black screen stays active the whole time; pausing and resuming only fade its alpha
		// between 0.7 and 0.
		blackScreen.SetActive(true);
	}
	
	void Update () {
	}
	
	void Retry (){
		GameManager.instance.ShowLoading();
		// Time scale carries over into the reloaded scene, so it is reset first to keep the new
		// scene from starting frozen.
		Time.timeScale = 1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	void DeactivateRestart(){
	}
	
	void CloseDialog(){
		dialogBox.SetActive(false);
	}
	
	void Resume(){
		Time.timeScale = 1.0f;
		GameManager.instance.ShowGui();
		iTween.FadeTo(blackScreen,iTween.Hash("alpha",0.0f,"time",0.4f,"easetype", "easeOutQuad",  
		"ignoretimescale", true));
		pauseParent.SetActive(false);
	}
	
	void HideDialog(){
		Time.timeScale = 1.0f;
		dialogBox.SetActive(false);
		disconnectDialogBox.SetActive(false);
		Resume();
	}
	
	void ShowDialog(){
		dialogBox.SetActive(true);
	}
	
	void Quit(){
		Time.timeScale = 1.0f;
		
		if (Application.loadedLevelName == "Tutorial") {
			PlayerPrefs.SetInt("isReturned",0);
		}
		else{
			PlayerPrefs.SetInt("isReturned",1);
		}
		
		if(GameManager.instance.racemode == RaceMode.Multiplayer){
			if(!GameManager.instance.hasStart){
				Debug.Log("Refund");
			}
		}
		
		GameManager.instance.GotoMain();
	}

	public void Resize (float size){
        pauseButton.SetSize( maxWidth * size, maxHeight * size );
        pauseButton.transform.localPosition = maxLocalPosPause * size;
        screenRepos.screenRelativePosition = (maxScreenReposition * size);
        screenRepos.Reposition();
	}
    
    public void SetVisible( bool state )
    {
        pauseButton.Hide( !state );
    }

    public bool IsVisible()
    {
        return !pauseButton.IsHidden();
    }

    public void SetEnable( bool state )
    {
        pauseButton.controlIsEnabled = state;
    }
	
	public void ShareFacebook(){
		Debug.Log("Facebook");
		// The distance is truncated toward zero, so 153.9 is posted as 153.
		string scoreText = ((int) GameManager.instance.distancePlayer).ToString();
		AndroidSocialManager.instance.PostFacebook(scoreText);
		Debug.Log("Beat my "+ scoreText+"m in Mini Racing Adventures!\n"
				  +"iOS : "+ iOSLink
				  +"\nAndroid : "+ androidLink
				  );
	}
	
	public void ShareTwitter(){
		Debug.Log("Twitter");
		string scoreText = ((int) GameManager.instance.distancePlayer).ToString();
		AndroidSocialManager.instance.PostTwitter(textureForPost,scoreText);
		Debug.Log("Beat my "+scoreText+"m in Mini Racing Adventures! [iOS]: "
				  + iOSLinkShort
				  +" [Android]: "+ androidLinkShort
				  );
	}
	
	/// <summary>
	/// Same reset as the respawn branch of OnPauseButton, but the body is found by the child name
	/// "body" instead of as the first child.
	/// </summary>
	void Respawn(){
		Transform bodyPlayer = GameManager.instance.player.transform.FindChild("body");
		Debug.Log(bodyPlayer.name);
		Component[] bodyCars = bodyPlayer.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody bodyCar in bodyCars){
			if(!bodyCar.isKinematic){
				bodyCar.velocity = Vector3.zero;
			}
		}
		bodyPlayer.position = new Vector3(bodyPlayer.position.x,20,bodyPlayer.position.z);
	}
	
	void OnPauseButton(){
		if(asRespawn){
			Transform bodyPlayer = GameManager.instance.player.transform.GetChild(0);
			Debug.Log(bodyPlayer.name);
			// The body's non-kinematic rigidbodies have their velocity zeroed before the body is
			// lifted to a height of 20 with x and z kept, so it does not carry its earlier speed.
			Component[] bodyCars = bodyPlayer.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody bodyCar in bodyCars){
				if(!bodyCar.isKinematic){
					bodyCar.velocity = Vector3.zero;
				}
			}
			bodyPlayer.position = new Vector3(bodyPlayer.position.x,20,bodyPlayer.position.z);
		}
		else{
			Time.timeScale = 0;
			
			GameManager.instance.HideGui();
			
			// ignoretimescale lets the fade run while time scale is 0.
			iTween.FadeTo(blackScreen, iTween.Hash("alpha",0.7f,"time",0.2f,"easetype", "easeOutQuad",  
			"ignoretimescale", true));
			
			pauseParent.SetActive(true);
		}
		
		StartCoroutine(CoroutinePause());
	}
	
	IEnumerator CoroutinePause() {
  		yield return 0;
	}
}
