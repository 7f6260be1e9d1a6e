/*
 * Connects Unity Ads to the garage and race screens. Awake initialises the ad service once, and
 * Update tells whichever manager exists, the garage's first, when zoneId first becomes ready.
 * ShowAd disables the race's continue option and plays an ad, and a rewarded view that finishes
 * reports success to the same manager.
 */
using UnityEngine;
using Unity.Advertisements;

public class UnityAdsHelper : MonoBehaviour {

	string gameId = "00000";
	public string zoneId = string.Empty;

	private bool wasReady;

	void Awake () {
		if (!Advertisement.isInitialized)
			Advertisement.Initialize(gameId);
	}

	void Update () {
		if (!wasReady && isReady(zoneId))
		{
			// Latched, so each instance notifies a manager only once even while the ad stays
			// ready.
			wasReady = true;
			if (GarageManager.Exists())
				GarageManager.instance.ActivateShowAds();
			else if (GameManager.Exists())
				GameManager.instance.ActivateWatchAds();
		}
	}

	// The race's watch-ad button invokes this.
	public void WatchAd()
	{
		ShowAd(zoneId, true);
	}

	public static bool isReady(string zone = null)
	{
		return Advertisement.isReady(zone);
	}

	public static bool ShowAd(string zone = null, bool rewarded = true)
	{
		if (!Advertisement.isReady(zone)) return false;
		if (GameManager.Exists())
			GameManager.instance.DisableContinue();
		ShowOptions options = new ShowOptions();
		options.resultCallback = result => {
			if (rewarded && result == ShowResult.Finished)
			{
				if (GarageManager.Exists())
					GarageManager.instance.SuccessfulAds();
				else if (GameManager.Exists())
					GameManager.instance.SuccessfulAds();
			}
		};
		Advertisement.Show(zone, options);
		return true;
	}
}
