// Stands in for EZ GUI's input side: UIManager turns the mouse into pointer events for controls and listeners.
using UnityEngine;

public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	string name { get; }
	GameObject gameObject { get; }
	Transform transform { get; }
}

public interface IUIListObject : IUIObject
{
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS, DRAG, TAP, RELEASE, RELEASE_OFF, TAP_RELEASE, RELEASE_OUTSIDE }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public Ray ray;
	public Vector3 devicePos;
}

public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	public delegate void PointerInfoDelegate(POINTER_INFO ptr);

	static UIManager current;
	public Camera rayCamera;
	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	PointerInfoDelegate listeners;
	AutoSpriteControlBase pressed;

	public static UIManager instance
	{
		get
		{
			if (current == null)
				current = (UIManager)FindObjectOfType(typeof(UIManager));
			return current;
		}
	}

	void Awake()
	{
		current = this;
	}

	public void AddMouseTouchPtrListener(PointerInfoDelegate del)
	{
		listeners += del;
	}

	// Each frame with the mouse down, held or released: PRESS over a control, DRAG while held, then TAP over the
	// pressed control or RELEASE_OFF elsewhere. The pressed control gets its events; listeners get every one.
	void Update()
	{
		bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
		if (!down && !up && !Input.GetMouseButton(0))
			return;
		POINTER_INFO p = new POINTER_INFO();
		p.devicePos = Input.mousePosition;
		p.ray = (rayCamera != null ? rayCamera : Camera.main).ScreenPointToRay(p.devicePos);
		RaycastHit hit;
		AutoSpriteControlBase c = null;
		if (Physics.Raycast(p.ray, out hit))
			c = hit.collider.GetComponent<AutoSpriteControlBase>();
		if (c != null && c.IsHidden())
			c = null;
		if (down)
		{
			pressed = c;
			p.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		}
		else if (up)
			p.evt = pressed != null && c == pressed ? POINTER_INFO.INPUT_EVENT.TAP : POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
		else
			p.evt = POINTER_INFO.INPUT_EVENT.DRAG;
		p.targetObj = c;
		if (listeners != null)
			listeners(p);
		AutoSpriteControlBase t = pressed;
		if (up)
			pressed = null;
		if (t != null)
		{
			p.targetObj = t;
			t.OnInput(ref p);
		}
	}
}
