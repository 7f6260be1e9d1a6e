using UnityEngine;

public class GamePlayButtonsController : MonoBehaviour {

	private static GamePlayButtonsController s_Instance = null;
	public static GamePlayButtonsController instance {
		get {
			if (s_Instance == null)
				s_Instance = FindObjectOfType(typeof(GamePlayButtonsController)) as GamePlayButtonsController;
			return s_Instance;
		}
	}

	// The race's controls, each an IToggledGui (drive, tilt and pause buttons).
	public MonoBehaviour[] controls = new MonoBehaviour[0];

	void Start () {
		// Disabled for the countdown; GameManager.StartGame activates them.
		SetEnable(false);
	}

	public void ActivateButton()
	{
		SetEnable(true);
	}

	public void SetEnable(bool state)
	{
		foreach (MonoBehaviour control in controls)
			((IToggledGui)control).SetEnable(state);
	}
}
