/*
 * Reconfigures one shared dialog for confirmations, info messages and ad rewards. Each Switch
 * method sets the title and button layout through ButtonConfiguration, writes the body text and
 * names the method that the OK button invokes. SwitchToInsufficientFund only toggles the ads
 * button, showing it when ads are ready.
 */
using UnityEngine;

public class DialogueBox : MonoBehaviour {

	public SpriteText title;
	public SpriteText body;
	public UIButton okButton;
	public UIButton noButton;
	
	public GameObject watchAdsBt;
	
	/// <summary>
	/// X position of the OK button in the two-button layout, where the no button sits beside it.
	/// </summary>
	private float xPos = 240f;
	// Use this for initialization
	void Start () {
	
	}
	
	public void SwitchToLevelConfirmation(){
		ButtonConfiguration(1);
		body.Text = "Do you want to unlock this level?";
		okButton.methodToInvoke = "UnlockLevel"; 
	}
	
	public void SwitchToInsufficientFund(){
		watchAdsBt.SetActive(UnityAdsHelper.isReady(null));
	}
	
	public void SwitchToCarConfirmation(){
		ButtonConfiguration(1);
		body.Text = "Do you want to buy this vehicle?";
		okButton.methodToInvoke = "BuyCar";
	}
	
	public void SwitchToUpgradeConfirmation(int idx){
		ButtonConfiguration(1);
		// Indices 0 to 4 describe the five upgrades and 5 shows an error text; any other value
		// leaves the previous body text in place, while OK still buys.
		switch(idx){
			case 0 :
				body.Text = "Do you want to boost acceleration and top speed?";
				break;
			case 1 :
				body.Text = "Do you want to boost the springs damping, to lower overall stiffness?";
				break;
			case 2 :
				body.Text = "Do you want to boost tire's traction for better grip?";
				break;
			case 3 :
				body.Text = "Do you want to upgrade the vehicle's frame for better stability and weight distribution?";
				break;
			case 4 :
				body.Text = "Do you want to boost fuel tank capacity giving you more time before the next refill?";
				break;
			case 5 :
				body.Text = "Wrong Choice";
				break;
		}
		okButton.methodToInvoke = "BuyUpgrade";
	}
	
	public void SwitchToInfo(int idx){
		ButtonConfiguration(0);
		// Indices 0 to 4 describe the play modes; any other value keeps the previous body text.
		switch(idx){
			case 0 :
				body.Text = "Play Offline with no distractions, and beat the distance record!";
				break;
			case 1 :
				body.Text = "Play against your best race, will you become the shadow or will your shadow chase you?";
				break;
			case 2 :
				body.Text = "Play against a challenging set of rivals one harder than the next throughout each level.";
				break;
			case 3 :
				body.Text = "Play live against a random player across the world. Supports cross-platform play between iOS & Android.";
				break;
			case 4 :
				body.Text = "Create a custom lobby to play with a friend. (Case Sensitive)";
				break;
		}
		okButton.methodToInvoke = "CloseDialog";
	}
	
	public void SwitchToAds(){
		ButtonConfiguration(0);
		title.Text = "Congratulation";
		body.Text = "Successfully watch ads! You got "+ Database.adsReward +" coins!";
		okButton.methodToInvoke = "CloseDialog";
	}
	
	/// <summary>
	/// 0 gives the one-button info layout, with OK centred at x 0 and the no button hidden; 1 gives
	/// the confirm layout, with OK at xPos and the no button shown; any other value changes
	/// nothing.
	/// </summary>
	private void ButtonConfiguration(int idx){
		if(idx == 0){ //One Button
			title.Text = "Info";
			okButton.transform.localPosition = new Vector3(0,okButton.transform.localPosition.y, okButton.transform.localPosition.z);
			noButton.gameObject.SetActive(false);
		}
		else if(idx == 1){
			title.Text = "Confirm";
			okButton.transform.localPosition = new Vector3(xPos,okButton.transform.localPosition.y, okButton.transform.localPosition.z);
			noButton.gameObject.SetActive(true);
		}
	}
}
