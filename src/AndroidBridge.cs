/*
 * Starts and stops play-session tracking by calling static methods on a Java class through Unity's
 * Android bridge, then logs each returned integer code and passes it back.
 */
using UnityEngine;

public class AndroidBridge {

	public static int TrackPlaySession()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.sylanor.androidbridge.Bridge");
		int result = jc.CallStatic<int>("TrackPlaySession");

        Debug.Log("TrackPlaySession : " + result);

        return result;
    }
	
	public static int StopTrackPlaySession()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.sylanor.androidbridge.Bridge");
		int result = jc.CallStatic<int>("StopTrackPlaySession");

        Debug.Log("StopTrackPlaySession : " + result);

        return result;
    }
}
