// Stands in for the Android native plugin's pop-up proxy: it prints the title and message and keeps the last pop-up (of either phone) for the host's look.
using UnityEngine;

public class AN_PoupsProxy
{
	public static string last;

	public static void showMessage(string title, string message)
	{
		last = title + ": " + message;
		Debug.Log("Pop-up: " + last);
	}
}
