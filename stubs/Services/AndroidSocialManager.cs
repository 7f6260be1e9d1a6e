// Stands in for the Android native plugin's Facebook and Twitter sharing: it prints what would be posted.
using UnityEngine;

public class AndroidSocialManager
{
	public static readonly AndroidSocialManager instance = new AndroidSocialManager();

	public void InitFacebook()
	{
		Debug.Log("Social: Facebook ready");
	}

	public void InitTwitter()
	{
		Debug.Log("Social: Twitter ready");
	}

	public void PostFacebook(string text)
	{
		Debug.Log("Facebook post: " + text);
	}

	public void PostTwitter(Texture2D texture, string text)
	{
		Debug.Log("Twitter post: " + text + (texture != null ? " (with image)" : ""));
	}
}
