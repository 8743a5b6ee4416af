/*
 * Stores the game's settings and progress as static methods over PlayerPrefs, where each flag is
 * an int saved as 1 and read back through IsSaved, so an unset key reads as false. Currency is
 * saved as a running total and the level is derived from it, while adventureNumber,
 * battleEnemyCount and the two bool fields live only in memory. Init must run before isProVersion
 * is read, since only Init loads it from the saved RemoveAds flag; PurchaseRemoveAds writes that
 * flag without touching the field.
 */
using UnityEngine;

//the game's saved state, kept in PlayerPrefs
public static class Controller
{
	/// <summary>
	/// Kept in memory only and never saved; within this class isProVersion changes only through
	/// Init.
	/// </summary>
	public static bool isProVersion, shouldSwitchToUpgrades;
	
	public static string removeAdsInApp = "kt_remove_ads", adventurePoints30000InApp = "kt_points_30000", adventurePoints99000InApp = "kt_points_99000";
	public static int inApp1Points = 30000, inApp2Points = 99000;
	
	/// <summary>
	/// adventureNumber is 1-based: GetAdventuresData reads index adventureNumber - 1, so 0 or a
	/// value above maxAdventures throws.
	/// </summary>
	public static int adventureNumber = 1, maxAdventures = Constants.adventures.Length;
	public static int battleEnemyCount = 5;
	
	const int kPointsPerLevel = 1000;
	
	public static void Init()
	{
		isProVersion = IsSaved ("RemoveAds");
	}
	
	static bool IsSaved(string key)
	{
		// A missing key reads as 0, so unset flags are false, and so is any stored value other
		// than 1.
		return PlayerPrefs.GetInt (key) == 1;
	}
	
	#region settings
	
	public static void SetQuality(Constants.Quality quality)
	{
		PlayerPrefs.SetInt ("Quality", (int)quality);
	}
	
	public static Constants.Quality GetQuality()
	{
		// Falls back to kQualityHigh when no quality was ever saved.
		return (Constants.Quality)PlayerPrefs.GetInt ("Quality", (int)Constants.Quality.kQualityHigh);
	}
	
	//the menu's choice
	public static Constants.GameType GetGameType()
	{
		return (Constants.GameType)PlayerPrefs.GetInt ("GameType");
	}
	
	#endregion
	
	#region points and plays
	
	public static void UpdateCurrency(int val)
	{
		// Reads, adds and writes back; a negative val subtracts, and nothing stops the total from
		// going below zero.
		PlayerPrefs.SetInt ("Currency", GetCurrency () + val);
	}
	
	public static int GetCurrency()
	{
		return PlayerPrefs.GetInt ("Currency");
	}
	
	public static int GetLevel()
	{
		// Integer division by kPointsPerLevel: 0 to 999 gives level 1, 1000 gives 2, and 30000
		// gives 31.
		return GetCurrency () / kPointsPerLevel + 1;
	}
	
	public static void UpdateGamePlayCount()
	{
		PlayerPrefs.SetInt ("GamePlayCount", GetGamePlayCount () + 1);
	}
	
	public static int GetGamePlayCount()
	{
		return PlayerPrefs.GetInt ("GamePlayCount");
	}
	
	#endregion
	
	#region adventures
	
	public static Constants.AdventuresData GetAdventuresData()
	{
		return Constants.adventures[adventureNumber - 1];
	}
	
	public static void UnlockAdventure(int number)
	{
		PlayerPrefs.SetInt ("AdventureUnlocked" + number, 1);
	}
	
	public static void SetAdventureStars(int number, int stars)
	{
		// Overwrites the stored value, so a later, lower score replaces a higher one.
		PlayerPrefs.SetInt ("AdventureStars" + number, stars);
	}
	
	#endregion
	
	#region progress
	
	//a boss is unlocked once defeated
	public static bool IsHyenaBossUnlocked()
	{
		return IsSaved ("HyenaBoss");
	}
	
	public static bool IsElephantBossUnlocked()
	{
		return IsSaved ("ElephantBoss");
	}
	
	public static bool IsHippoBossUnlocked()
	{
		return IsSaved ("HippoBoss");
	}
	
	public static bool IsCrocBossUnlocked()
	{
		return IsSaved ("CrocBoss");
	}
	
	public static bool IsCheetahBossUnlocked()
	{
		return IsSaved ("CheetahBoss");
	}
	
	public static bool IsLeopardBossUnlocked()
	{
		return IsSaved ("LeopardBoss");
	}
	
	public static bool IsHyenaSuperBossUnlocked()
	{
		return IsSaved ("HyenaSuperBoss");
	}
	
	public static bool IsElephantSuperBossUnlocked()
	{
		return IsSaved ("ElephantSuperBoss");
	}
	
	public static bool IsHippoSuperBossUnlocked()
	{
		return IsSaved ("HippoSuperBoss");
	}
	
	public static bool IsCrocSuperBossUnlocked()
	{
		return IsSaved ("CrocSuperBoss");
	}
	
	public static bool IsCheetahSuperBossUnlocked()
	{
		return IsSaved ("CheetahSuperBoss");
	}
	
	public static bool IsLeopardSuperBossUnlocked()
	{
		return IsSaved ("LeopardSuperBoss");
	}
	
	//clans 1 to 4
	public static bool IsEnemyClanKilled(int clan)
	{
		// There is no range check on clan; the number is appended to the key, so clan 2 reads
		// "EnemyClan2".
		return IsSaved ("EnemyClan" + clan);
	}
	
	public static bool AreAllBossesDefeated()
	{
		return IsHyenaBossUnlocked () && IsElephantBossUnlocked () && IsHippoBossUnlocked () && IsCrocBossUnlocked () && IsCheetahBossUnlocked () && IsLeopardBossUnlocked ();
	}
	
	public static bool AreAllSuperBossesDefeated()
	{
		return IsHyenaSuperBossUnlocked () && IsElephantSuperBossUnlocked () && IsHippoSuperBossUnlocked () && IsCrocSuperBossUnlocked () && IsCheetahSuperBossUnlocked () && IsLeopardSuperBossUnlocked ();
	}
	
	public static bool AreAllEnemyClansDefeated()
	{
		return IsEnemyClanKilled (1) && IsEnemyClanKilled (2) && IsEnemyClanKilled (3) && IsEnemyClanKilled (4);
	}
	
	//clan members found, 4 in all
	public static int GetMatesFound()
	{
		return PlayerPrefs.GetInt ("MatesFound");
	}
	
	public static bool AreAllMatesFound()
	{
		// The test is at least 4, so a count above 4 still counts as all found.
		return GetMatesFound () >= 4;
	}
	
	//the mini map hint, on the first game only
	public static bool CanShowInitialMessage()
	{
		// True only while the count is exactly 1, which is the first play after the count goes up
		// from 0.
		return GetGamePlayCount () == 1;
	}
	
	#endregion
	
	public static void PurchaseRemoveAds()
	{
		PlayerPrefs.SetInt ("RemoveAds", 1);
	}
}
