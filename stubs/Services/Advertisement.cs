// Stands in for the Unity Ads plugin: ready once initialised; an ad that is shown finishes at once.
using System;
using UnityEngine;

namespace Unity.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized;

		public static void Initialize(string appId)
		{
			isInitialized = true;
			Debug.Log("Ads: initialised " + appId);
		}

		public static bool isReady(string zoneId = null)
		{
			return isInitialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Ads: shown " + zoneId + ": " + result);
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
