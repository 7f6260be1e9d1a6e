using UnityEngine;

public class GameInput : MonoBehaviour {

	private static GameInput s_Instance = null;
	public static GameInput instance {
		get {
			if (s_Instance == null)
				s_Instance = FindObjectOfType(typeof(GameInput)) as GameInput;
			return s_Instance;
		}
	}

	public float ForwardBackward = 0f;
	public float RightLeft = 0f;
	public bool isInputActive = true;
	public bool useGUIasInput = true;

	void Update () {
		// Without the on-screen buttons the arrow keys drive; the buttons only show the values.
		if (!useGUIasInput)
		{
			ForwardBackward = Input.GetAxis("Vertical");
			RightLeft = Input.GetAxis("Horizontal");
		}
	}
}
