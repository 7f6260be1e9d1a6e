/*
 * Sweeps a sound's pitch up and back over one second, then restores the base pitch and clears the
 * controller's pitching flag.
 */
using UnityEngine;

public class ThrottlePitch : MonoBehaviour {

	private float basePitch = 1.0f;
	private AudioSource soundSource;
	
	private bool isActive;
	private float startTime;
	
	void Start () {
	
	}

	public void Pitching(AudioSource sound,float pitch){
		Invoke("StopPitch",1.0f);
		basePitch = pitch;
		soundSource = sound;
		isActive = true;
		startTime = Time.time;
	}
	
	private void StopPitch(){
		isActive = false;
		soundSource.pitch = basePitch;
		
		soundSource.transform.root.GetComponent<Motorcycle_Controller>().isPitching = false;
		
		if(Application.loadedLevelName != "Garage")
			Destroy(this.gameObject);
	}
	
	void Update () {
		
		if(isActive){
			// The phase advances 180 degrees per second, so pitch peaks at base plus 2 at 0.5 s
			// and is back at base by 1 s.
			float sineVal = (Time.time - startTime) * 180 * Mathf.Deg2Rad;
			soundSource.pitch = basePitch + Mathf.Sin(sineVal) * 2f;
		}
	}
}
