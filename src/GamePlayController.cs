/*
 * Passes enable changes on to the gameplay buttons, while SetVisible does nothing and IsVisible
 * always reports true.
 */
using UnityEngine;

public class GamePlayController : MonoBehaviour , IToggledGui{

	public GamePlayButtonsController gamePlayButtons;
	
	void Start () {
		
	}
	
	void Update () {
	}
	
	public void SetVisible( bool state )
    {
    }
 
    public bool IsVisible()
    {
        return true;
    }
 
    public void SetEnable( bool state )
    {
		gamePlayButtons.SetEnable( state );
    }
}
