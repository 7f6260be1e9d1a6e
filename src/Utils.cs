/*
 * Forwards text or exceptions to Unity's log only when Debug.isDebugBuild is true, so release
 * builds print none of these messages.
 */
using UnityEngine;

public static class Utils
{
	public enum eLogLevel
	{
		NORMAL = 0,
		WARNING,
		ERROR
	}
	
	public static void DebugLog( string text )
	{
		if( Debug.isDebugBuild )
		{
			Debug.Log( text );
		}
	}
	
	public static void DebugLogWarning( string text )
	{
		if( Debug.isDebugBuild )
		{
			Debug.LogWarning( text );
		}
	}
	
	public static void DebugLogError( string text )
	{
		if( Debug.isDebugBuild )
		{
			Debug.LogError( text );
		}
	}
	
	public static void DebugLogException( System.Exception exception, Object context )
	{
		if ( Debug.isDebugBuild )
		{
			Debug.LogException( exception, context );
		}
	}
}
