/*
 * Holds game-wide settings in static fields: race mode and flags, price tables indexed by car,
 * base or world, match costs and rewards, and thin wrappers around the AdMob banner. InitAdmob and
 * ShowAds skip the banner when adRemoved is set, and ShowAds also skips it when notAdPlace is set.
 */
using UnityEngine;

public static class Database {

	public static RaceMode racemode = RaceMode.Single;
	public static bool isBattle = false;
	public static bool againstGhost = false;
	public static bool useGUIInput = true;
	public static bool notAdPlace = false;
	public static bool adRemoved = false;
	public static bool isVibrate = true;

	// This build is a test build: TimeOut's time-out overlay after 600 s is in force.
	public static bool isTestBuild = true;

	public static int[] price_car = { 0, 2000, 4000, 7000, 10000, 15000, 20000, 30000, 40000, 50000 };
	public static int[] price_base = { 500, 600, 700, 800, 1000, 1200, 1400, 1600, 1800, 2000 };
	public static int[] price_world = { 0, 5000, 10000, 20000, 40000 };

	public static int matchCost = 100;
	public static int winReward = 300;
	public static int loseReward = 50;
	public static int adsReward = 500;

	// Pentatonic steps for the coin sound.
	public static float[] coin_pitch = { 1f, 9f / 8f, 5f / 4f, 3f / 2f, 5f / 3f, 2f };

	public static void InitAdmob()
	{
		if (adRemoved) return;
		AdMobBanner.Load();
		AdMobBanner.Show();
	}

	public static void ShowAds()
	{
		// The banner shows only when both flags are false, so either one is enough to keep it
		// hidden.
		if (!adRemoved && !notAdPlace) AdMobBanner.Show();
	}

	public static void HideAds()
	{
		AdMobBanner.Hide();
	}

	public static void HideAllAds()
	{
		AdMobBanner.Hide();
	}

	public static void DestroyAdmob()
	{
		AdMobBanner.Destroy();
	}
}
