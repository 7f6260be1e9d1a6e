/*
 * Plays a confetti rain on demand. For fireworks it fires one of the two explosion systems every
 * half second, switching between them and moving each to a random spot before it plays.
 */
using UnityEngine;

public class ConfettiParticle : MonoBehaviour {

	public ParticleSystem confettiRain;
	public ParticleSystem confettiExplosion1;
	public ParticleSystem confettiExplosion2;
	private bool alternateFlag;

	// Use this for initialization
	void Start () {
	
	}
	
	public void PlayRain(){
		confettiRain.Play();
	}
	
	public void PlayFireworks(){
		InvokeRepeating("RandomizeExplosions",0.0f,0.5f);
	}
	
	void RandomizeExplosions(){
		Debug.Log("Randomize Explosion");
		ParticleSystem selectedPS = alternateFlag?confettiExplosion1:confettiExplosion2;
		// Offsets stay within 40% of the screen size either side of zero, so an 800-pixel-wide
		// screen gives x from -320 to 320.
		float posX = Random.Range(-(Screen.width*0.40f),Screen.width*0.40f);
		float posY = Random.Range(-(Screen.height*0.40f),Screen.height*0.40f);
		
		selectedPS.transform.localPosition = new Vector3(posX,posY,selectedPS.transform.localPosition.z);
		selectedPS.Play();
		alternateFlag = !alternateFlag;
	}
	
	public void StopExplosions(){
		CancelInvoke("RandomizeExplosions");
		confettiExplosion1.Stop();
		confettiExplosion2.Stop();
	}
}
