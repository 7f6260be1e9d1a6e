// Stands in for EZ GUI's controls: buttons, toggles, radio buttons, progress bars, sliders and their knobs.
using UnityEngine;

public abstract class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public string methodToInvoke = "";
	public MonoBehaviour scriptWithMethodToInvoke;
	bool isEnabled = true;
	UIButton.CONTROL_STATE state;
	EZInputDelegate inputDelegate;
	EZValueChangedDelegate changeDelegate;

	public bool controlIsEnabled
	{
		get { return isEnabled; }
		set
		{
			isEnabled = value;
			state = value ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED;
		}
	}

	public UIButton.CONTROL_STATE controlState
	{
		get { return state; }
	}

	public void SetControlState(UIButton.CONTROL_STATE s)
	{
		state = s;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	// PRESS makes the control ACTIVE, a release NORMAL; a TAP then steps the control, runs the value-changed
	// delegates and calls methodToInvoke on scriptWithMethodToInvoke.
	internal void OnInput(ref POINTER_INFO p)
	{
		if (!isEnabled || state == UIButton.CONTROL_STATE.DISABLED || IsHidden())
			return;
		if (p.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			state = UIButton.CONTROL_STATE.ACTIVE;
		else if (p.evt != POINTER_INFO.INPUT_EVENT.DRAG)
			state = UIButton.CONTROL_STATE.NORMAL;
		if (inputDelegate != null)
			inputDelegate(ref p);
		if (p.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		OnTap();
		if (changeDelegate != null)
			changeDelegate(this);
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			Engine.Call(scriptWithMethodToInvoke, methodToInvoke);
	}

	protected virtual void OnTap()
	{
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, ACTIVE, DISABLED }

	public string Text = "";
}

public class UIScrollKnob : UIButton
{
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] states = new string[0];
	int current;

	public string StateName
	{
		get { return states[current]; }
	}

	public void SetToggleState(string stateName)
	{
		current = Mathf.Max(0, System.Array.IndexOf(states, stateName));
	}

	protected override void OnTap()
	{
		current = (current + 1) % states.Length;
	}
}

public class UIRadioBtn : AutoSpriteControlBase
{
	public bool Value;

	// The radio buttons under the same parent form a group: a tap turns this one on and the others off.
	protected override void OnTap()
	{
		if (transform.parent != null)
			foreach (UIRadioBtn r in transform.parent.GetComponentsInChildren<UIRadioBtn>())
				r.Value = false;
		Value = true;
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class UISlider : AutoSpriteControlBase
{
	float value;

	// The knob (a UIScrollKnob child) sits along the bar's width: x from -width/2 at 0 to width/2 at 1.
	public float Value
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			UIScrollKnob k = GetKnob();
			if (k != null)
			{
				Vector3 p = k.transform.localPosition;
				k.transform.localPosition = new Vector3((this.value - 0.5f) * width, p.y, p.z);
			}
		}
	}

	public UIScrollKnob GetKnob()
	{
		return GetComponentInChildren<UIScrollKnob>();
	}
}
