/*
 * Toggles the renderer on a repeating timer and, when useSound is set, plays the attached sound on
 * every other toggle; Reset restarts the timer and StopBlink cancels it.
 */
using UnityEngine;

public class Blinking : MonoBehaviour {
	
	public float delay;
	public float blinkRate = 1.0f;
	public bool playOnAwake = true;
	public AudioClip sound;
	public bool useSound;
	private bool alternate = true;
	private bool started;

	void Start () {
		started = true;
		if(playOnAwake){
			InvokeRepeating("Blink",delay,blinkRate);
		}
		
		if(useSound){
			this.transform.audio.clip = sound;
		}
	}

	// Shown again after its first Start, it blinks again from the start.
	void OnEnable () {
		if(started && playOnAwake){
			Reset();
		}
	}

	void Blink () {
		this.transform.renderer.enabled = !transform.renderer.enabled;
		
		if(useSound && alternate){
			 this.transform.audio.Play();
		}	
		
		alternate = !alternate;
		
		if(this.transform.name == "FuelLow"){
			Debug.Log("Blink : "+this.transform.name);
		}
	}
	
	public void Reset(){
		CancelInvoke();
		// After a restart the first toggle is silent, and the sound plays from the second toggle
		// on.
		alternate = false;
		InvokeRepeating("Blink",delay,blinkRate);
	}
	
	public void StopBlink(){
		CancelInvoke();
	}
}
