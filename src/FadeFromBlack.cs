/*
 * Fades the object's material with iTween. On start it fades to clear, or starts clear when
 * reverse is set; FadeOut goes from clear to opaque and FadeIn goes to 70% alpha.
 */
using UnityEngine;

public class FadeFromBlack : MonoBehaviour {

	public bool reverse;
	
	void Start () {
		if(reverse){
			transform.renderer.material.color = new Color(1,1,1,0.0f);
		}
		else{
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "time", 1.2f, "easetype", "easeInQuad"));
		}
	}

	public void FadeOut(){
		transform.renderer.material.color = new Color(1,1,1,0.0f);
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 1.0f, "time", 1.2f, "easetype", "easeInQuad"));
	}
	
	public void FadeIn(){
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.7f, "time", 1.2f, "easetype", "easeInQuad"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
