/*
 * Drives the end-of-level banners. Start freezes their three animators at speed 0. LevelCompleted
 * plays the completion banner, awards multiplayer placement coins and plays the next-level banner
 * 1.7 seconds later; ShowChallenge plays the challenge banner on its own.
 */
using UnityEngine;

public class LevelCompleteView : MonoBehaviour {
	
	public GameObject levelComplete;
	public GameObject nextLevel;
	public GameObject beatChallenge;
	
	public SpriteText status;
	public bool isMultiPlayer;
	
	/// <summary>
	/// Overwritten before it is used: a multiplayer win gives 100 coins and a loss gives 10.
	/// </summary>
	private int bonus = 1000;

	public AudioSource winFx;
	public AudioSource loseFx;

	void Start () {
		levelComplete.GetComponent<Animator>().speed = 0;
		nextLevel.GetComponent<Animator>().speed = 0;
		beatChallenge.GetComponent<Animator>().speed = 0;
	}
	
	public void LevelCompleted(int val,bool isWin){
		
		// A val of 0 or less skips the completion banner and the coins, but the next-level banner
		// is still set and played.
		if(val > 0 ){
			levelComplete.GetComponent<SpriteText>().Text = "Level "+ val +" Completed!";
			levelComplete.GetComponent<Animator>().speed = 1f;
			levelComplete.GetComponent<Animator>().Play(0);
			
			if(isMultiPlayer){
				status.gameObject.SetActive(true);
				
				if(isWin){
					bonus = 100;
					status.Text = "1st Position (+"+ bonus +" Coins)";
					status.Color = new Color(0.578f,0.95f,0.7f);
					winFx.Play();
				}
				else{
					bonus = 10;
					status.Text = "2nd Position (+"+ bonus +" Coins)";
					status.Color = new Color(0.95f,0.578f,0.578f);
					loseFx.Play();
				}
				
				GameManager.instance.cash += bonus;
				GameManager.instance.HUDCoin.Text = (GameManager.instance.cash + GameManager.instance.balance).ToString();
				
			}
			else{
				status.gameObject.SetActive(false);
			}
		}
		

		
		// The target is 500 m for each level after this one, so val 3 shows 2000m.
		nextLevel.GetComponent<SpriteText>().Text = "Next Level : "+ (val+1)*500 +"m";
		Invoke("NextLevelPlay",1.7f);
	}
	
	private void NextLevelPlay(){
		nextLevel.GetComponent<Animator>().speed = 1f;
		nextLevel.GetComponent<Animator>().Play(0);
	}
	
	public void ShowChallenge(int distance){
		beatChallenge.GetComponent<SpriteText>().Text = "Beat your enemy at "+ distance +"m!";
		beatChallenge.GetComponent<Animator>().speed = 0.9f;
		beatChallenge.GetComponent<Animator>().Play(0);
	}
}
