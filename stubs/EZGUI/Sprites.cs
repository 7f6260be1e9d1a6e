// Stands in for EZ GUI / SpriteManager 2 sprites: SpriteRoot, PackedSprite, SpriteText and EZAnimation's easing names.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public float width, height;
	Color color = Color.white;
	bool hidden;

	public Color Color
	{
		get { return color; }
		set
		{
			color = value;
			if (renderer != null)
				renderer.material.color = value;
		}
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	// A hidden sprite's renderer is off and, for a control, input is ignored.
	public void Hide(bool tf)
	{
		hidden = tf;
		if (renderer != null)
			renderer.enabled = !tf;
	}

	public bool IsHidden()
	{
		return hidden;
	}
}

public class PackedSprite : SpriteRoot
{
	public string playing;

	public void PlayAnim(string name)
	{
		playing = name;
	}
}

public class SpriteText : MonoBehaviour
{
	string text = "";
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color
	{
		get { return color; }
		set
		{
			color = value;
			if (renderer != null)
				renderer.material.color = value;
		}
	}
}

public abstract class EZAnimation
{
	public enum EASING_TYPE { BACK_OUT, ELASTIC_OUT, BOUNCE_OUT }
}
