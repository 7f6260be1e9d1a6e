/*
 * Fades a black overlay out and back in, then loads the next scene. When isSylanor is set it also
 * starts social, payment and analytics services, and loads ads unless removal was bought.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
	
	public GameObject blackScreen;
	
	public float inTime;
	public float onTime;
	public float outTime;
	
	public bool isSylanor;

	public AudioSource sylanorFx;
	
	void Awake()
	{
		if(isSylanor){
			AndroidSocialManager.instance.InitFacebook();
			AndroidSocialManager.instance.InitTwitter();
			
			AndroidPaymentManager.Init();
			
			AndroidGoogleAnalytics.instance.StartTracking();
			AndroidGoogleAnalytics.instance.SetTrackerID("UA-XXXXXXXX-X");
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		if(isSylanor){
			audio.PlayDelayed(1.4f);
			sylanorFx.PlayDelayed(1.4f);
			AndroidGoogleAnalytics.instance.SendView("SplashScreen");

			int adRemoved = PlayerPrefs.GetInt("AdRemoved",0);
			
			if(adRemoved == 0){
				Database.adRemoved = false;
			}else{
				Database.adRemoved = true;
			}
		}

		iTween.FadeTo(blackScreen,iTween.Hash("alpha",0f,"time",inTime,"easetype", "easeOutSine"));
		
		iTween.FadeTo(blackScreen,iTween.Hash("alpha",1f,"time",outTime,"delay",inTime+onTime,"easetype", "easeOutSine"));
		
		// Fires after the full fade, e.g. inTime 1, onTime 2, outTime 1 load at 4 s; a tap loads
		// sooner.
		Invoke("LoadLevel",inTime+onTime+outTime);
	}
	
	void LoadLevel()
	{
		if(isSylanor){ 
			Application.LoadLevel("Splash");

			if(!Database.adRemoved){
				LoadAd();
			}
		}else{
			PlayerPrefs.SetInt("isReturned",0);
			// First launch goes to Tutorial and sets the flag, so later launches go straight to
			// Garage.
			if(PlayerPrefs.GetInt("ShowTut",0) == 0){
				PlayerPrefs.SetInt("ShowTut",1);
				Application.LoadLevel("Tutorial");
			}else{
				Application.LoadLevel("Garage");			
			}
		}
	}
	
	void LoadAd()
	{
		Database.InitAdmob();
	}
	
	
	void Update () {
		
		if(Input.GetMouseButtonDown(0)){
			LoadLevel();
		}
	
	}
}
