/*
 * Drives the game through GameScene commands such as wait, drag, release, PauseGame and buy, then
 * checks the GameController, its UI, PlayerPrefs and the console lines printed by sound and ad
 * calls. Begin clears PlayerPrefs, seeds the given flags as 1, resets Time.timeScale and starts
 * adventure 1, leaving the game paused. Play then unpauses the game and lets two seconds pass.
 * Because the game keeps static state, the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

//the game keeps static state: one test at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	StringWriter output = new StringWriter ();
	GameController game;
	
	//a new game with saved progress, as the example starts it, played until its pause
	GameController Begin(string mode, string platform, params string[] progress)
	{
		// Captures every console line so that the [sound] and [ad] entries can be checked with
		// Contains.
		Console.SetOut (output);
		// Wipes the saves of earlier tests; each name in progress then reads as set through
		// IsSaved, and seeding GamePlayCount makes the run count as the second play.
		PlayerPrefs.DeleteAll ();
		foreach (string saved in progress)
		{
			PlayerPrefs.SetInt (saved, 1);
		}
		// Time.timeScale is static, and a previous test may have left it at 0 by pausing.
		Time.timeScale = 1;
		GameScene.Start ("--mode", mode, "--platform", platform, "--adventure", "1");
		GameScene.Run ("wait", "1");
		return game = GameController.SharedController ();
	}
	
	GameController Play(string mode = "normal", params string[] progress)
	{
		Begin (mode, "LinuxPlayer", progress);
		// Begin leaves the game paused with timeScale 0, so this resumes it before time advances.
		GameScene.Run ("PauseGame", "false");
		GameScene.Run ("wait", "2");
		return game;
	}
	
	string Message
	{
		// Null while the message is hidden, so tests can assert that it disappeared.
		get { return game.uiController.messageText.gameObject.activeSelf ? game.uiController.messageText.text : null; }
	}
	
	[Fact]
	public void StartPausesThenPlaysWithControlsAndCamera()
	{
		Begin ("normal", "LinuxPlayer");
		Assert.Equal (0, Time.timeScale);
		Assert.False (game.joystick.activeSelf);
		Play ();
		Assert.True (game.joystick.activeSelf && game.miniMap.activeSelf && game.CanInteract);
		// The camera should sit at the player's position plus the default KTCamera offset.
		Assert.Equal (game.player.transform.position + new Vector3 (0, 12, -10), Camera.main.transform.position);
		Assert.Equal (1, Controller.GetGamePlayCount ());
		Assert.Contains ("[sound] day (loop)", output.ToString ());
	}
	
	[Fact]
	public void MobileStartShowsHintAfterDelay()
	{
		Begin ("normal", "Android");
		GameScene.Run ("PauseGame", "false");
		// The Mini Map hint needs the first play on a mobile platform; the second Begin seeds
		// GamePlayCount, so the clan message appears instead.
		GameScene.Run ("wait", "5.2");
		Assert.StartsWith ("Use the Mini Map", Message);
		Assert.True (game.arrow.enabled);
		Begin ("normal", "Android", "GamePlayCount");
		GameScene.Run ("PauseGame", "false");
		GameScene.Run ("wait", "5.2");
		Assert.Equal ("Find all 4 Members of your Clan", Message);
	}
	
	[Fact]
	public void GroupsFollowSavedProgress()
	{
		// Beating the hyena boss removes its group and opens the mountain clan; also beating clan
		// 2 swaps that clan for the hyena super boss and the elephant boss.
		Play ("normal", "HyenaBoss");
		Assert.False (game.heynaBossGroup.activeSelf);
		Assert.True (game.mountainEnemyClanGroup.activeSelf && game.mountainEnemyItem.enabled);
		Assert.False (game.hyenaSuperBossGroup.activeSelf);
		Play ("normal", "HyenaBoss", "EnemyClan2");
		Assert.False (game.mountainEnemyClanGroup.activeSelf);
		Assert.True (game.hyenaSuperBossGroup.activeSelf && game.elephantBossGroup.activeSelf);
		game.ScheduleShadowEnemyClan ();
		// The shadow clan should appear exactly 600 seconds after scheduling: hidden at 599 and
		// shown one second later.
		GameScene.Run ("wait", "599");
		Assert.False (game.shadowEnemyClanGroup.activeSelf);
		GameScene.Run ("wait", "1");
		Assert.True (game.shadowEnemyClanGroup.activeSelf);
	}
	
	[Fact]
	public void JoystickWalksRunsAndStands()
	{
		Begin ("normal", "LinuxPlayer");
		// While the game is still paused, a drag must not move the player; the release clears the
		// drag before Play.
		GameScene.Run ("drag", "0", "1");
		GameScene.Run ("wait", "1");
		Assert.Equal (0, game.player.transform.position.z);
		GameScene.Run ("release");
		Play ();
		// A 0.3 push should walk and a 0.5 push should run; only these two values are checked.
		GameScene.Run ("drag", "0", "0.3");
		GameScene.Run ("wait", "1");
		Assert.Equal (Constants.PlayerState.kPlayerWalking, game.player.State);
		float walked = game.player.transform.position.z;
		Assert.True (walked > 0);
		GameScene.Run ("drag", "0", "0.5");
		GameScene.Run ("wait", "1");
		Assert.Equal (Constants.PlayerState.kPlayerRunning, game.player.State);
		Assert.True (game.player.runningSound.isPlaying);
		GameScene.Run ("release");
		GameScene.Run ("wait", "1");
		Assert.Equal (Constants.PlayerState.kPlayerIdle, game.player.State);
		Assert.False (game.UsingControls || game.player.runningSound.isPlaying);
	}
	
	[Fact]
	public void MenuPausesAndStopsRunning()
	{
		Play ();
		GameScene.Run ("drag", "0", "1");
		GameScene.Run ("wait", "0.1");
		// Opening the menu while the map is shown should pause the game, stop the running sound
		// and keep the full mini map open.
		game.ShowingMap = true;
		game.MenuPressed ();
		Assert.False (game.player.runningSound.isPlaying);
		Assert.Equal (0, Time.timeScale);
		Assert.True (game.fullMiniMap.activeSelf);
	}
	
	[Fact]
	public void LeaveReplayAndQuit()
	{
		Play ("adventures");
		game.AdventuresPlayClicked ();
		Assert.Equal (2, Controller.adventureNumber);
		// Replaying moves on to adventure 2 and creates a new controller; Unity's bool conversion
		// makes a destroyed controller test false.
		Assert.True (GameController.SharedController () && GameController.SharedController () != game);
		Play ().UpgradesPressed ();
		Assert.True (Controller.shouldSwitchToUpgrades);
		Assert.Equal ("MenuScene", Application.loadedLevelName);
		Assert.False (game);
		Play ();
		GameScene.Run ("escape");
		Assert.True (Application.hasQuit);
	}
	
	[Fact]
	public void BattleWonAfterItsKills()
	{
		Play ("battles");
		// battleEnemyCount - 1 kills (4 of 5) leave the game running, the last kill ends it, and 5
		// kills at 10 each show 50.
		for (int i = 1; i < Controller.battleEnemyCount; i++)
		{
			game.UpdateData (10, Constants.EnemyType.kEnemyHyena);
		}
		Assert.False (game.uiController.gameOverPanel.activeSelf);
		game.UpdateData (10, Constants.EnemyType.kEnemyHyena);
		Assert.True (game.uiController.gameOverPanel.activeSelf);
		Assert.Equal ("50", game.uiController.currencyText.text);
	}
	
	[Fact]
	public void AdventureWonSavesBonusAndNextAdventure()
	{
		Play ("adventures");
		game.CallEnemyGenerator ();
		GameScene.Run ("wait", "4");
		Assert.Equal (Constants.EnemyType.kEnemyHyena, UnityEngine.Object.FindObjectOfType<Enemy> ().type);
		// Four kills, three of them hyenas, should end adventure 1 with 3 stars, unlock adventure
		// 2 and raise the currency to level 2, which means 1000 to 1999.
		game.UpdateData (10, Constants.EnemyType.kEnemyCroc);
		game.UpdateData (10, Constants.EnemyType.kEnemyHyena);
		game.UpdateData (10, Constants.EnemyType.kEnemyHyena);
		Assert.False (game.uiController.gameOverPanel.activeSelf);
		game.UpdateData (10, Constants.EnemyType.kEnemyHyena);
		Assert.True (game.uiController.gameOverPanel.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("AdventureUnlocked2"));
		Assert.Equal (3, PlayerPrefs.GetInt ("AdventureStars1"));
		Assert.Equal (2, Controller.GetLevel ());
		game.UpdateData (0);
		Assert.Equal ("Level Up", Message);
		Assert.Contains ("[sound] levelUp", output.ToString ());
	}
	
	[Fact]
	public void DamageWarnsThenKills()
	{
		//the second play shows an interstitial at game over
		Play ("normal", "GamePlayCount");
		// Invincibility absorbs the first 50; the second 50 leaves 50, healing 80 caps at 100, 85
		// drops health to 15 with a warning, and 15 more kills the player.
		game.player.isInvincible = true;
		game.ApplyPlayerDamage (50);
		game.player.isInvincible = false;
		game.ApplyPlayerDamage (50);
		game.HealPlayer (80);
		Assert.Equal (100, game.uiController.healthSlider.value);
		game.ApplyPlayerDamage (85);
		Assert.Equal ("Low Energy", Message);
		Assert.Contains ("[sound] lowEnergy", output.ToString ());
		game.ApplyPlayerDamage (15);
		Assert.Equal (Constants.PlayerState.kPlayerDead, game.player.State);
		Assert.True (game.uiController.gameOverPanel.activeSelf);
		Assert.Contains ("[sound] gameOver", output.ToString ());
		Assert.Contains ("[ad] interstitial", output.ToString ());
	}
	
	[Fact]
	public void AskForHelpAnswersFromClanAndEnemies()
	{
		Play ();
		// With no mates, asking brings no help; with two mates but no enemy near, nothing is
		// shown; once enemies spawn near (5,0,5), help comes and familyMembers[1] moves to the
		// player.
		game.AskForHelp ();
		Assert.Equal ("You don't have any Clan yet", game.uiController.helpText.text);
		PlayerPrefs.SetInt ("MatesFound", 2);
		GameScene.Run ("wait", "2");
		game.AskForHelp ();
		Assert.False (game.uiController.helpText.gameObject.activeSelf);
		game.player.transform.position = new Vector3 (5, 0, 5);
		game.CallEnemyGenerator ();
		GameScene.Run ("wait", "4");
		game.AskForHelp ();
		Assert.Equal ("Help is on the Way", game.uiController.helpText.text);
		Assert.Equal (game.player.transform.position, game.player.familyMembers[1].position);
	}
	
	[Fact]
	public void NotificationFlashesThenHides()
	{
		Play ();
		game.ShowBossAlert ();
		Assert.Equal ("Boss Defeated", Message);
		// The alert blinks: off by 0.3 s, on again by 0.55 s and gone by 1.55 s.
		GameScene.Run ("wait", "0.3");
		Assert.Null (Message);
		GameScene.Run ("wait", "0.25");
		Assert.Equal ("Boss Defeated", Message);
		GameScene.Run ("wait", "1");
		Assert.Null (Message);
	}
	
	[Fact]
	public void TimedAdCountsDownThenShows()
	{
		Play ();
		// After 58 s of play the countdown reads 5 seconds; 5 s later the interstitial prints and
		// the text hides.
		GameScene.Run ("wait", "58");
		Assert.Equal ("Ad will be shown in\n5 seconds", game.uiController.adText.text);
		GameScene.Run ("wait", "5");
		Assert.Contains ("[ad] interstitial", output.ToString ());
		Assert.False (game.uiController.adText.gameObject.activeSelf);
	}
	
	[Fact]
	public void StoreRewardsOnlyPaidPurchases()
	{
		Play ();
		// An unpaid purchase fails and grants nothing; once paid, 30000 points cause a level up,
		// and buying ad removal keeps 70 s of play free of any ad line.
		GameScene.Run ("buy", Controller.removeAdsInApp);
		Assert.False (Controller.isProVersion);
		KTInApp.SharedController ().paid = true;
		GameScene.Run ("buy", Controller.adventurePoints30000InApp);
		Assert.Equal ("Level Up", Message);
		Assert.Equal ("30000", game.uiController.menuCurrencyText.text);
		GameScene.Run ("buy", Controller.removeAdsInApp);
		GameScene.Run ("wait", "70");
		Assert.True (Controller.isProVersion);
		Assert.DoesNotContain ("[ad]", output.ToString ());
	}
	
	[Fact]
	public void GameOverStopsEnemies()
	{
		Play ();
		game.CallEnemyGenerator ();
		GameScene.Run ("wait", "6");
		// Six seconds spawn two enemies; after a lethal hit, none spawn in the next six seconds.
		Assert.Equal (2, game.enemyGenerator.EnemyCount);
		GameScene.Run ("ReduceEnemies");
		Assert.Equal (1, game.enemyGenerator.EnemyCount);
		game.ApplyPlayerDamage (100);
		GameScene.Run ("wait", "6");
		Assert.Equal (1, game.enemyGenerator.EnemyCount);
	}
	
	[Fact]
	public void QualitySetsShadowsAndAndroidScale()
	{
		Play ();
		// The default high quality gives soft shadows; a saved Quality of 1 turns them off, and
		// Android scales the UI to 0.75.
		Assert.Equal (LightShadows.Soft, game.shadowsLight.shadows);
		Begin ("normal", "Android", "Quality");
		Assert.Equal (LightShadows.None, game.shadowsLight.shadows);
		Assert.Equal (0.75f, game.gameUITransform.localScale.x);
	}
	
	[Fact]
	public void BackgroundSoundLoopsDayOrNight()
	{
		// Passing false should start the night loop instead of the day loop that plays at start.
		Play ().PlayBackgroundSound (false);
		Assert.Contains ("[sound] night (loop)", output.ToString ());
	}
}
