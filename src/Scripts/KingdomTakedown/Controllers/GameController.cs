/*
 * Runs one gameplay scene. On start it reads saved progress and the game type from the static
 * Controller, picks which bosses, enemy clans and super bosses are active, and pauses until a UI
 * call resumes play. A single state field (not started, started, paused, ended) gates joystick
 * input, adventure start and the game-over path. Currency gains come in through UpdateData: in
 * battles they count toward Controller.battleEnemyCount, and in adventures they decrement
 * per-target kill quotas until every quota is zero. Timed UI feedback and delayed spawns run
 * through Invoke and coroutines, so each CancelInvoke string must match its method name exactly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mad;

/// <summary>
/// Scene-level controller that other scripts reach through SharedController. Awake stores the first
/// instance.
/// </summary>
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set only in Awake and only while still null, so a second GameController in the scene does
	/// not replace the first.
	/// </summary>
	private static GameController sharedInstance;
	
	public KTPlayer player;
	public EnemyGenerator enemyGenerator;
	public SoundManager soundManager = null;
	public UIController uiController = null;
	
	public GameObject joystick;
	public GameObject fireObjects;
	
	public GameObject[] eggs;
	/// <summary>
	/// Each boss, clan and super boss group is paired with a minimap item on the following lines.
	/// ShowEnemyClanOrBossGroup toggles each pair together, so a marker is enabled exactly when its
	/// group is active.
	/// </summary>
	public GameObject heynaBossGroup, elephantBossGroup, hippoBossGroup, crocBossGroup, cheetahBossGroup, leopardBossGroup;
	public bl_MiniMapItem elephantBossItem, hippoBossItem, cheetahBossItem, hyenaBossItem, leopardBossItem, crocBossItem;
	
	public GameObject mountainEnemyClanGroup, shortHairEnemyClanGroup, greyBeardEnemyClanGroup, shadowEnemyClanGroup;
	public bl_MiniMapItem mountainEnemyItem, shortHairEnemyItem, greyBeardEnemyItem, shadowEnemyItem;
	public GameObject elephantSuperBossGroup, hippoSuperBossGroup, cheetahSuperBossGroup, hyenaSuperBossGroup, leopardSuperBossGroup, crocSuperBossGroup;
	public bl_MiniMapItem elephantSuperBossItem, hippoSuperBossItem, cheetahSuperBossItem, hyenaSuperBossItem, leopardSuperBossItem, crocSuperBossItem;
	
	public float maxTerrainXPos, maxTerrainZPos;
	/// <summary>
	/// adShowTimeInSeconds is both the first delay and the repeat interval of CheckForAds, which
	/// Start schedules only for non-pro players.
	/// </summary>
	public float adShowTimeInSeconds, mateAttackTimeInSeconds;
	public float gameOverNormalYPos = 60, gameOverSpecialYPos = 140;
	
	public GameObject terrain, miniMap, fullMiniMap;
	public Light shadowsLight;
	
	public BonfireController bonfireController;
	public EffectsHandler effectsHandler;
	
	/// <summary>
	/// isUsingControls is true from a joystick move start to its move end, counting only while
	/// input is accepted. UsingControls exposes it.
	/// </summary>
	private bool isUsingControls, mateAttackEnabled, canAttackMate, isShowingMap;
	
	/// <summary>
	/// achLabelShowCount, helpLabelShowCount and lowEnergyShowCount are the remaining flash steps
	/// of their labels. adShowCounter holds the seconds left in the ad countdown. prevLevel is the
	/// last level seen, so UpdateData can detect a level-up.
	/// </summary>
	private int collectedCurrency, battleWonCount, adventuresCompleteBonus, achLabelShowCount, helpLabelShowCount, lowEnergyShowCount, adShowCounter, prevLevel;
	
	private float saveTime;
	
	/// <summary>
	/// Gates input and flow. ShowGameOverItems runs its body only when this is not already Ended.
	/// </summary>
	Constants.GameState state = Constants.GameState.kGameStateNotStarted;
	
	Constants.ExtraType adventuresExtra = Constants.ExtraType.kExtraNone;
	/// <summary>
	/// Filled in Start from AdventuresData. adventuresCompleteValues[i] is the kills still needed
	/// of adventuresEnemyTypes[i], so the two arrays stay index-aligned.
	/// </summary>
	Constants.EnemyType[] adventuresEnemyTypes = null;
	Constants.EnemyType adventuresEnemyParent = Constants.EnemyType.kEnemyNone; 
	int[] adventuresCompleteValues = null;
	
	/// <summary>
	/// Passed with adventuresExtra and adventuresEnemyParent to enemyGenerator.Init. In
	/// non-adventure games all three keep their Start values.
	/// </summary>
	int extraCount = 0;
	
	public Transform menuUITransform, miniMapUITransform, gameUITransform, gameOverUITransform;
	
	public bl_MiniMap smallMiniMap;
	public BackAndForth arrow;
	
	public delegate void MateDelegate();
	public event MateDelegate MateKilled;
	
	void Awake()
	{
		if (sharedInstance == null)
			sharedInstance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		Resources.UnloadUnusedAssets();
		
		Controller.Init ();
		// Reapplies the stored quality setting. ChangeQuality(true) then sets shadows to match
		// and, on Android, the UI scale.
		Controller.SetQuality(Controller.GetQuality());
		ChangeQuality(true);
		
		isUsingControls = false;
		
		int level = Controller.GetLevel ();
		
		if (level > 30)
		{
			level = 30;
		}
		
		collectedCurrency = 0;
		battleWonCount = 0;
		adventuresCompleteBonus = 0;
		achLabelShowCount = 0;
		helpLabelShowCount = 0;
		extraCount = 0;
		
		int currentLevel = Controller.GetLevel();
		uiController.UpdateGameplayLevel();
		// prevLevel is seeded before UpdateData(0), so that first call finds no level change and
		// raises no Level Up notification.
		prevLevel = currentLevel;
		
		// With val 0 this only shows a currency of 0 and the level. The val > 0 check keeps it
		// from counting toward battle or adventure goals.
		UpdateData(0);
		
		state = Constants.GameState.kGameStateNotStarted;
		
		adventuresExtra = Constants.ExtraType.kExtraNone;
		adventuresEnemyParent = Constants.EnemyType.kEnemyNone;
		
		// Only non-adventure sessions increment the play count that ShowGameOverItems later reads
		// to space out interstitials.
		if (Controller.GetGameType() != Constants.GameType.kGameTypeAdventures)
		{
			Controller.UpdateGamePlayCount ();
		}
		else
		{
			Constants.AdventuresData data = Controller.GetAdventuresData();
			
			string heading = data.Heading(), description = data.Description();
			adventuresCompleteBonus = data.BonusValue ();
			adventuresExtra = data.Extra ();
			extraCount = data.ExtraCount ();
			
			// The copy loop runs over the KillCount length, so TargetType must have at least that
			// many entries and be non-empty. Its entry 0 also becomes the parent type given to the
			// enemy generator.
			adventuresCompleteValues = new int[data.KillCount ().Length];
			adventuresEnemyTypes = new Constants.EnemyType[data.TargetType ().Length];
			
			adventuresEnemyParent = data.TargetType ()[0];
			
			for ( int i = 0; i < adventuresCompleteValues.Length; i++ )
			{
				adventuresCompleteValues[i] = data.KillCount ()[i];
				adventuresEnemyTypes[i] = data.TargetType ()[i];
			}
		}
		
		// Group setup runs 0.25 s in, before PauseGameAfterDelay at 0.5 s drops Time.timeScale to
		// zero.
		Invoke ("SetEnemyClansAndSuperBosses", 0.25f);
		
		terrain.SetActive (true);
		
		// HideLoadingPanel waits with WaitForSeconds, which runs on scaled time. Once the pause at
		// 0.5 s sets timeScale to 0, its 1-second wait finishes only after PauseGame(false)
		// restores it.
		StartCoroutine ( HideLoadingPanel () );
		
		if ( !Controller.isProVersion )
		{
			// Repeats until cancelled, either by a remove-ads purchase or restore in
			// CheckForReward, or by ShowGameOverItems.
			InvokeRepeating("CheckForAds", adShowTimeInSeconds, adShowTimeInSeconds);
		}
		
		// The scene opens paused with timeScale 0, and PauseGame(false) from the UI resumes it.
		Invoke ("PauseGameAfterDelay", 0.5f);
	}
	
	/// <summary>
	/// Subscribes the four purchase handlers. OnDisable removes the same four, so a disabled or
	/// destroyed controller gets no store callbacks.
	/// </summary>
	void OnEnable()
	{
		if (KTInApp.SharedController())
		{
			// Product ids and display names are matched by index.
			string[] productIds = new string[3] { Controller.removeAdsInApp, Controller.adventurePoints30000InApp, Controller.adventurePoints99000InApp};
			string[] productNames = new string[3] { "Remove Ads", "30000 Adventure Points", "990000 Adventure Points" };
			
			KTInApp.SharedController().InitializeInApps(productIds, productNames, false, true);
			
			KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
			KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
			
			KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
			KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
		}
	}
	
	void OnDisable()
	{
		if (KTInApp.SharedController())
		{
			KTInApp.SharedController().KTPurchaseSuccessful -= PurchaseSuccessful;
			KTInApp.SharedController().KTPurchaseFailed -= PurchaseFailed;
			
			KTInApp.SharedController().KTRestorePurchaseSuccessful -= RestoreSuccessful;
			KTInApp.SharedController().KTRestorePurchaseFailed -= RestoreFailed;
		}
	}
	
	void PurchaseSuccessful(string productId)
	{
		print ("purchase success of " + productId);
		CheckForReward(productId);
	}
	
	void PurchaseFailed(string error)
	{
		print ("purchase failed with error " + error);
	}
	
	void RestoreFailed(string error)
	{
		print("restore failed with error " + error);
	}
	
	void RestoreSuccessful(string productId)
	{
		print ("restore success of " + productId);
		CheckForReward (productId);
	}
	
	/// <summary>
	/// Purchases and restores both end here. A restored remove-ads therefore also stops the in-game
	/// ad timer, and ids that match none of the three products are ignored.
	/// </summary>
	void CheckForReward(string productId)
	{
		if (productId.Equals (Controller.removeAdsInApp))
		{
			Controller.isProVersion = true;
			
			Controller.PurchaseRemoveAds();
			
			CancelInvoke("CheckForAds");
		}
		else if (productId.Equals (Controller.adventurePoints30000InApp))
		{
			Controller.UpdateCurrency(Controller.inApp1Points);
			uiController.UpdateMenuUI();
			// UpdateData(0) refreshes the gameplay currency text and level display without
			// counting anything toward a battle or adventure goal.
			UpdateData(0);
		}
		else if (productId.Equals (Controller.adventurePoints99000InApp))
		{
			Controller.UpdateCurrency(Controller.inApp2Points);
			uiController.UpdateMenuUI();
			UpdateData(0);
		}
	}
	
	void PauseGameAfterDelay()
	{
		PauseGame(true);
	}
	
	/// <summary>
	/// Each group's visibility comes from saved flags. A clan shows when its boss is unlocked and
	/// the clan is not killed. A super boss shows when its clan is killed and it is not yet
	/// unlocked, but the boss blocks below force it off while its regular boss is still locked. All
	/// sixteen groups are set explicitly, on or off. Example: hyena and elephant bosses unlocked,
	/// clan 2 killed, elephant super boss locked gives a hidden mountain clan and a shown elephant
	/// super boss.
	/// </summary>
	void SetEnemyClansAndSuperBosses()
	{
		bool showMountainClan, showGreyBeardClan, showShortHairClan, showShadowClan;
		showMountainClan = showGreyBeardClan = showShortHairClan = showShadowClan = false;
		
		bool showHyenaSuperBoss, showLeopardSuperBoss, showCrocSuperBoss, showCheetahSuperBoss, showElephantSuperBoss, showHippoSuperBoss;
		showHyenaSuperBoss = showLeopardSuperBoss = showCrocSuperBoss = showCheetahSuperBoss = showElephantSuperBoss = showHippoSuperBoss = false;
		
		// Clan 2 gates the mountain clan and the elephant and hyena super bosses. Clan 1 gates
		// grey beard and cheetah, clan 3 gates shadow, leopard and croc, and clan 4 gates short
		// hair and hippo.
		if (!Controller.IsHyenaBossUnlocked() || Controller.IsEnemyClanKilled (2))
		{
			showMountainClan = false;
			
			if (Controller.IsEnemyClanKilled (2) && !Controller.IsElephantSuperBossUnlocked())
			{
				showElephantSuperBoss = true;
			}
			if (Controller.IsEnemyClanKilled (2) && !Controller.IsHyenaSuperBossUnlocked())
			{
				showHyenaSuperBoss = true;
			}
		}
		else
		{
			showMountainClan = true;
		}
		
		if (!Controller.IsCheetahBossUnlocked() || Controller.IsEnemyClanKilled (1))
		{
			showGreyBeardClan = false;
			
			if (Controller.IsEnemyClanKilled (1) && !Controller.IsCheetahSuperBossUnlocked())
			{
				showCheetahSuperBoss = true;
			}
		}
		else
		{
			showGreyBeardClan = true;
		}
		
		if (!Controller.IsLeopardBossUnlocked () || Controller.IsEnemyClanKilled (3))
		{
			showShadowClan = false;
			
			if (Controller.IsEnemyClanKilled (3) && !Controller.IsLeopardSuperBossUnlocked())
			{
				showLeopardSuperBoss = true;
			}
			if (Controller.IsEnemyClanKilled(3) && !Controller.IsCrocSuperBossUnlocked())
			{
				showCrocSuperBoss = true;
			}
		}
		else
		{
			showShadowClan = true;
		}
		
		if (!Controller.IsHippoBossUnlocked () || Controller.IsEnemyClanKilled (4))
		{
			showShortHairClan = false;
			
			if (Controller.IsEnemyClanKilled (4) && !Controller.IsHippoSuperBossUnlocked ())
			{
				showHippoSuperBoss = true;
			}
		}
		else
		{
			showShortHairClan = true;
		}
		
		bool showHyenaBoss, showHippoBoss, showCrocBoss, showLeopardBoss, showCheetahBoss, showElephantBoss;
		showHyenaBoss = showHippoBoss = showCrocBoss = showLeopardBoss = showCheetahBoss = showElephantBoss = false;
		
		// An unlocked boss is hidden. A locked boss is shown and its super boss is suppressed,
		// overriding the clan result computed above.
		if (Controller.IsHyenaBossUnlocked())
		{
			heynaBossGroup.SetActive (false);
			showHyenaBoss = false;
		}
		else
		{
			showHyenaBoss = true;
			showHyenaSuperBoss = false;
		}
		
		if (Controller.IsHippoBossUnlocked())
		{
			hippoBossGroup.SetActive (false);
			showHippoBoss = false;
		}
		else
		{
			showHippoBoss = true;
			showHippoSuperBoss = false;
		}
		
		if (Controller.IsCrocBossUnlocked ())
		{
			crocBossGroup.SetActive (false);
			showCrocBoss = false;
		}
		else
		{
			showCrocBoss = true;
			showCrocSuperBoss = false;
		}
		
		if (Controller.IsLeopardBossUnlocked ())
		{
			leopardBossGroup.SetActive (false);
			showLeopardBoss = false;
		}
		else
		{
			showLeopardBoss = true;
			showLeopardSuperBoss = false;
		}
		
		if (Controller.IsCheetahBossUnlocked ())
		{
			cheetahBossGroup.SetActive (false);
			showCheetahBoss = false;
		}
		else
		{
			showCheetahBoss = true;
			showCheetahSuperBoss = false;
		}
		
		if (Controller.IsElephantBossUnlocked())
		{
			elephantBossGroup.SetActive (false);
			showElephantBoss = false;
		}
		else
		{
			showElephantBoss = true;
			showElephantSuperBoss = false;
		}
		
		//boss
		ShowEnemyClanOrBossGroup (heynaBossGroup, hyenaBossItem, showHyenaBoss);
		ShowEnemyClanOrBossGroup (elephantBossGroup, elephantBossItem, showElephantBoss);
		ShowEnemyClanOrBossGroup (hippoBossGroup, hippoBossItem, showHippoBoss);
		ShowEnemyClanOrBossGroup (leopardBossGroup, leopardBossItem, showLeopardBoss);
		ShowEnemyClanOrBossGroup (crocBossGroup, crocBossItem, showCrocBoss);
		ShowEnemyClanOrBossGroup (cheetahBossGroup, cheetahBossItem, showCheetahBoss);
		
		//enemy clans
		ShowEnemyClanOrBossGroup (mountainEnemyClanGroup, mountainEnemyItem, showMountainClan);
		ShowEnemyClanOrBossGroup (shortHairEnemyClanGroup, shortHairEnemyItem, showShortHairClan);
		ShowEnemyClanOrBossGroup (greyBeardEnemyClanGroup, greyBeardEnemyItem, showGreyBeardClan);
		ShowEnemyClanOrBossGroup (shadowEnemyClanGroup, shadowEnemyItem, showShadowClan);
		
		//super bosses
		ShowEnemyClanOrBossGroup (hyenaSuperBossGroup, hyenaSuperBossItem, showHyenaSuperBoss);
		ShowEnemyClanOrBossGroup (elephantSuperBossGroup, elephantSuperBossItem, showElephantSuperBoss);
		ShowEnemyClanOrBossGroup (hippoSuperBossGroup, hippoSuperBossItem, showHippoSuperBoss);
		ShowEnemyClanOrBossGroup (leopardSuperBossGroup, leopardSuperBossItem, showLeopardSuperBoss);
		ShowEnemyClanOrBossGroup (crocSuperBossGroup, crocSuperBossItem, showCrocSuperBoss);
		ShowEnemyClanOrBossGroup (cheetahSuperBossGroup, cheetahSuperBossItem, showCheetahSuperBoss);
	}
	
	/// <summary>
	/// After the panel delay, non-adventure games start at once on desktop. On iPhone and Android
	/// they start only after HideMessagePanel's 4.5 s wait. Adventures are left for
	/// AdventuresPlayClicked or PauseGame(false) to start.
	/// </summary>
	IEnumerator HideLoadingPanel()
	{
		yield return new WaitForSeconds (1f);
		
		joystick.SetActive (true);
		
		if (Controller.GetGameType () != Constants.GameType.kGameTypeAdventures)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				StartCoroutine ( HideMessagePanel () );
			}
			else
			{
				state = Constants.GameState.kGameStateStarted;
			}
			
			if (Controller.GetGameType () == Constants.GameType.kGameTypeBattles)
			{
				soundManager.PlayBattleStartSound ();
			}
		}
		
		miniMap.SetActive (true);
		
		// The assignment replaces all constraints: rotation stays frozen and position is freed.
		player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		
		StartCoroutine ( EnableComps () );
		
		StartCoroutine ( player.SetupStartingSound () );
	}
	
	/// <summary>
	/// Enables the main camera's KTCamera half a second after the panel hides. This needs a camera
	/// tagged MainCamera that carries that component.
	/// </summary>
	IEnumerator EnableComps()
	{
		yield return new WaitForSeconds (0.5f);
		
		Camera.main.GetComponent<KTCamera>().enabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// On Android the back button arrives as KeyCode.Escape, so it also quits.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	void OnDestroy()
	{
		// Drops every pending Invoke on this component, including scheduled clan or super-boss
		// activations and a running ad countdown.
		CancelInvoke();
		
		if (sharedInstance != null)
		{
			Destroy(sharedInstance);
		}
	}
	
	#region Slider calls
	
	/// <summary>
	/// Called when a slider runs out. The game over uses the default stars of -1, so an adventure
	/// ends without its reward.
	/// </summary>
	public void SliderEmpty()
	{
		player.Die ();
		
		ShowGameOverItems ();
	}
	
	public void SliderLessThan20(string text)
	{
		soundManager.PlayLowEnergySound ();
		
		// Six steps: each ShowLowEnergyLabel shows the text and each HideLowEnergyLabel 0.5 s
		// later hides it and decrements the count. From 6, the label shows six times over about
		// six seconds.
		lowEnergyShowCount = 6;
		
		uiController.SetMessageText (text);
		ShowLowEnergyLabel ();
	}
	
	#endregion
	
	/// <summary>
	/// Also hides the minimap arrow if HideMessagePanel turned it on.
	/// </summary>
	void HideMessageLabel()
	{
		uiController.HideMessageText ();
		
		if (arrow.enabled)
		{
			arrow.gameObject.SetActive (false);
			arrow.enabled = false;
		}
	}
	
	void ShowLowEnergyLabel()
	{
		uiController.ShowMessageText ();
		
		Invoke ("HideLowEnergyLabel", 0.5f);
	}
	
	void HideLowEnergyLabel()
	{
		lowEnergyShowCount--;
		uiController.HideMessageText ();
		
		if (lowEnergyShowCount > 0)
		{
			Invoke ("ShowLowEnergyLabel", 0.5f);
		}
	}
	
	void BattleWon()
	{
		ShowGameOverItems ();
	}
	
	/// <summary>
	/// stars defaults to -1. Only stars == 3, passed by RegisterAdventure, grants the adventure
	/// bonus, unlocks the next adventure and records 3 stars.
	/// </summary>
	void ShowGameOverItems(int stars = -1)
	{
		if (state != Constants.GameState.kGameStateEnded)
		{
			// State becomes Ended before the UpdateData call below, so any path that re-enters
			// here from that call returns at once.
			state = Constants.GameState.kGameStateEnded;
			
			enemyGenerator.StopGeneration ();
			
			if (Controller.GetGameType () == Constants.GameType.kGameTypeAdventures)
			{
				if (stars == 3)
				{
					UpdateData (adventuresCompleteBonus);
					Controller.UpdateCurrency(adventuresCompleteBonus);
					
					//Unlock next adventure
					Controller.UnlockAdventure(Controller.adventureNumber + 1);
					
					Controller.SetAdventureStars(Controller.adventureNumber, 3);
					
					player.BecomeIdle (true);
				}
			}
			else
			{
				UpdateGameOverUI();
			}
			
			int playCount = Controller.GetGamePlayCount ();
			// Shows an interstitial on even play counts from 2 up, so after plays 2, 4 and 6 but
			// not 1 or 3.
			if (playCount % 2 == 0 && playCount > 1)
			{
				AdManager.ShowInterstial(false);
			}
			
			// Stops low-energy flashing and the repeating ad check so no timed label appears over
			// the game-over screen.
			CancelInvoke("ShowLowEnergyLabel");
			CancelInvoke("HideLowEnergyLabel");
			CancelInvoke("CheckForAds");
			
			uiController.HideMessageText ();
			uiController.ShowGameOverItems ();
			
			soundManager.PlayGameOverSound ();
		}
	}
	
	void UpdateGameOverUI()
	{
		int playCount = Controller.GetGamePlayCount ();
	}
	
	void LoadLevel( string levelName )
	{
		// Frees unreferenced assets before loading the scene named by levelName.
		Resources.UnloadUnusedAssets();

		Application.LoadLevel (levelName);
	}
	
	/// <summary>
	/// After 4.5 s of scaled time the game starts and a goal hint is picked. If not all mates are
	/// found, the hint asks the player to find them. Otherwise, if any boss, clan or super boss
	/// remains, it asks to defeat them. A pending initial minimap tip overrides both and turns on
	/// the arrow. An empty result shows nothing.
	/// </summary>
	IEnumerator HideMessagePanel()
	{
		yield return new WaitForSeconds ( 4.5f );
		state = Constants.GameState.kGameStateStarted;
		
		string s = string.Empty;
		if (Controller.AreAllMatesFound())
		{
			if (!Controller.AreAllBossesDefeated() || !Controller.AreAllEnemyClansDefeated() || !Controller.AreAllSuperBossesDefeated())
			{
				s = "Defeat all the Bosses";
			}
		}
		else
		{
			s = "Find all 4 Members of your Clan";
		}
		
		if (Controller.CanShowInitialMessage())
		{
			s = "Use the Mini Map\nM = Clan Members\nB = Bosses";
			arrow.gameObject.SetActive(true);
			arrow.enabled = true;
		}
		
		if (!s.Equals (string.Empty))
		{
			uiController.SetMessageText (s);
			uiController.ShowMessageText ();
			
			Invoke ("HideMessageLabel", 5f);
		}
	}
	
	void On_JoystickMoveStart(MovingJoystick move)
	{
		// CanInteract is true only in the Started state, so a paused, ended or not-started game
		// ignores joystick input.
		if (CanInteract && HasGameStarted)
		{
			Move (move.joystickValue, move.joystickAxis.y);
			isUsingControls = true;
		}
	}
	
	void On_JoystickMove(MovingJoystick move)
	{
		if (CanInteract && HasGameStarted)
		{
			Move (move.joystickValue, move.joystickAxis.y);
		}
	}
	
	void On_JoystickMoveEnd(MovingJoystick move)
	{
		if (CanInteract && HasGameStarted)
		{
			// Ending a drag sends a zero vector with the idle state and clears isUsingControls.
			player.Move (Vector2.zero, Constants.PlayerState.kPlayerIdle);
			isUsingControls = false;
		}
	}
	
	//get joystick variables and call a func to move player
	void Move(Vector2 movingVal, float yAxis)
	{
		// The vertical axis picks the gait: 0.7 runs, while 0.3 or any negative value walks. The
		// full vector still sets direction.
		Constants.PlayerState playerState = Constants.PlayerState.kPlayerWalking;
		
		if (yAxis >= 0.5f)
		{
			playerState = Constants.PlayerState.kPlayerRunning;
		}
		
		player.Move (movingVal, playerState);
	}
	
	//this func is not used currently
	void CheckKeyboardControls()
	{
	}
	
	public static GameController SharedController()
	{
		return sharedInstance;
	}
	
	public bool UsingControls
	{
		get
		{
			return isUsingControls;
		}
	}
	
	public int GetEnemyTypeNumber( Constants.EnemyType type )
	{
		return 0;
	}
	
	public string GetEnemyTag( Constants.EnemyType type )
	{
		return "Untagged";
	}
	
	#region Currency calls
	
	/// <summary>
	/// Adds val to the session total and refreshes the HUD. A jump of several levels, such as
	/// prevLevel 4 to level 6, raises one Level Up and sets prevLevel to 6. Only positive values
	/// count toward battle or adventure goals.
	/// </summary>
	public void UpdateData(int val, 
						   Constants.EnemyType type = Constants.EnemyType.kEnemyNone, 
						   Constants.ExtraType extra = Constants.ExtraType.kExtraNone )
	{
		
		collectedCurrency += val;
		
		uiController.UpdateGameplayCurrencyText (collectedCurrency);
		
		int currentLevel = Controller.GetLevel ();
		uiController.UpdateGameplayLevel ();

		if (currentLevel > prevLevel)
		{
			prevLevel = currentLevel;
			
			soundManager.PlayLevelUpSound ();
			
			ShowAchNotification ("Level Up", 5);
		}
		
		if ( val > 0 )
		{
			if ( Controller.GetGameType () == Constants.GameType.kGameTypeBattles )
			{
				UpdateBattleWonCount();
			}
			else if ( Controller.GetGameType () == Constants.GameType.kGameTypeAdventures )
			{
				UpdateAdventuresCount( type, extra );
			}
		}
	}
	
	#endregion
	
	public void ReduceEnemies( Enemy enemy )
	{
		// Forwards the removed enemy to the generator, which tracks its own population.
		enemyGenerator.ReduceEnemies ( enemy );
	}
	
	#region UI Calls
	
	/// <summary>
	/// Time.timeScale 0 halts scaled time, so Invoke timers, WaitForSeconds coroutines and physics
	/// all stop. Resuming sets Started whatever the prior state was.
	/// </summary>
	public void PauseGame(bool isPaused)
	{
		if (isPaused)
		{
			state = Constants.GameState.kGameStatePaused;
			Time.timeScale = 0;
		}
		else
		{
			state = Constants.GameState.kGameStateStarted;
			Time.timeScale = 1;
		}
	}
	
	public void HomePressed()
	{
		LoadLevel ( "MenuScene" );
	}
	
	public void RestartPressed()
	{
		// Reloads the current scene by name, which rebuilds this controller through Start.
		LoadLevel ( Application.loadedLevelName );
	}
	
	#endregion
	
	public void ApplyPlayerDamage( int damageValue )
	{
		// Damage is dropped while the player is invincible. The health value itself lives in the
		// UI controller.
		if (!player.IsInvincible)
		{
			uiController.ReduceHealth (damageValue);
		}
	}
	
	public void HealPlayer( float healVal )
	{
		uiController.HealPlayerHealth (healVal);
	}
	
	void UpdateBattleWonCount()
	{
		battleWonCount++;
		
		// Each positive UpdateData in a battle counts one. BattleWon fires when the count exactly
		// equals Controller.battleEnemyCount.
		if (battleWonCount == Controller.battleEnemyCount)
		{
			BattleWon ();
		}
	}
	
	/// <summary>
	/// Only the first entry matching both type and extra is credited, because of the break. A type
	/// match with the wrong extra keeps scanning later entries. adventuresExtra set to kExtraCount
	/// accepts any extra.
	/// </summary>
	void UpdateAdventuresCount( Constants.EnemyType type, Constants.ExtraType extra )
	{
		for ( int i = 0; i < adventuresEnemyTypes.Length; i++ )
		{
			if ( adventuresEnemyTypes[i] == type )
			{
				if ( extra == adventuresExtra || adventuresExtra == Constants.ExtraType.kExtraCount )
				{
					RegisterAdventure ( type, i );
					break;
				}
			}
		}
	}
	
	void RegisterAdventure( Constants.EnemyType type, int index )
	{
		// Floored at zero, so extra kills of an already finished target never make the sum in
		// ShouldEndAdventure go negative.
		if ( adventuresCompleteValues[index] > 0 )
		{
			adventuresCompleteValues[index]--;
		}
		
		if ( ShouldEndAdventure () )
		{
			ShowGameOverItems (3);
		}
	}
	
	/// <summary>
	/// Sums all remaining quotas. For example, {2,1} becomes {1,1} after one type-0 kill, and the
	/// adventure ends only when the quotas reach {0,0}.
	/// </summary>
	bool ShouldEndAdventure()
	{
		int remainingKills = 0;
		
		for ( int i = 0; i < adventuresCompleteValues.Length; i++ )
		{
			remainingKills += adventuresCompleteValues[i];
		}
		
		if ( remainingKills == 0 )
		{
			return true;
		}
		
		return false;
	}
	
	public void AdventuresPlayClicked()
	{
		// Only the NotStarted state takes this branch. Any other state, Paused included, advances
		// the adventure number up to maxAdventures and reloads the scene.
		if ( !HasGameStarted )
		{
			state = Constants.GameState.kGameStateStarted;
		}
		else
		{
			if ( Controller.adventureNumber < Controller.maxAdventures )
			{
				Controller.adventureNumber++;
			}
			
			RestartPressed ();
		}
	}
	
	public void PlayBackgroundSound( bool isDay )
	{
		soundManager.PlayBackgroundSound (isDay);
	}
	
	public void CallEnemyGenerator()
	{
		enemyGenerator.Init (adventuresExtra, extraCount, adventuresEnemyParent);
	}
	
	public void UpgradesPressed()
	{
		Controller.shouldSwitchToUpgrades = true;
		
		HomePressed ();
	}
	
	public void AskForHelp()
	{
		// Nothing is shown for a dead player or kHelpNoEnemy. kHelpOn shows the on-the-way text,
		// and any other state shows the no-clan text.
		Constants.HelpState helpState = player.CallFamilyMembers ();
		
		if (player.State != Constants.PlayerState.kPlayerDead && helpState != Constants.HelpState.kHelpNoEnemy)
		{
			string s = "You don't have any Clan yet";
			
			if (helpState == Constants.HelpState.kHelpOn)
			{
				s = "Help is on the Way";
			}
			
			soundManager.PlayCallSound ();
			
			uiController.SetHelpText (s);
			uiController.ShowHelpText ();
			// Cancelling first restarts the 2-second timer, so repeated calls keep the label up 2
			// s after the last one.
			CancelInvoke ("RemoveHelpLabel");
			Invoke ("RemoveHelpLabel", 2f);
		}
	}
	
	void RemoveHelpLabel()
	{
		CancelInvoke ("RemoveHelpLabel");
		
		uiController.HideHelpText ();
	}
	
	public void ShowFamilyAlert()
	{
		soundManager.PlayFamilySound ();
		
		ShowAchNotification ( "You found a\nclan member!!", 5 );
	}
	
	public void ShowBossAlert()
	{
		soundManager.PlayBossSound ();
		
		ShowAchNotification ("Boss Defeated", 5 );
	}
	
	public void ShowGameWonAlert()
	{
		// The win alert waits 1 s of scaled time.
		Invoke ("ShowGameWon", 1f);
	}
	
	void ShowGameWon()
	{
		soundManager.PlayGameWonSound ();
		
		ShowAchNotification ("YOU WON THE GAME!!!!", 7);
	}
	
	/// <summary>
	/// Toggles the message every 0.25 s and decrements the shared count each step. Starting from 5
	/// after ShowAchNotification, it hides, shows, hides, shows and then hides for good at about
	/// 1.25 s. A new notification started mid-run resets the count, and both coroutine chains then
	/// decrement it.
	/// </summary>
	IEnumerator ShowLabel( bool show )
	{
		yield return new WaitForSeconds ( 0.25f );
		
		if (show)
		{
			uiController.ShowMessageText ();
		}
		else
		{
			uiController.HideMessageText ();
		}
		
		achLabelShowCount--;
		
		if (achLabelShowCount <= 0)
		{
			achLabelShowCount = 0;
			
			uiController.HideMessageText ();
		}
		else
		{
			CallLabelAgain ( !show );
		}
	}
	
	void CallLabelAgain( bool show )
	{
		StartCoroutine ( ShowLabel ( show ) );
	}
	
	/// <summary>
	/// Same toggle pattern as ShowLabel, applied to the help text with its own count.
	/// </summary>
	IEnumerator ShowHelpLabel( bool show )
	{
		yield return new WaitForSeconds ( 0.25f );
		
		if ( show )
		{
			uiController.ShowHelpText ();
		}
		else
		{
			uiController.HideHelpText ();
		}
		
		helpLabelShowCount--;
		
		if ( helpLabelShowCount <= 0 )
		{
			helpLabelShowCount = 0;
			
			uiController.HideHelpText ();
		}
		else
		{
			CallHelpLabelAgain ( !show );
		}
	}
	
	void CallHelpLabelAgain( bool show )
	{
		StartCoroutine ( ShowHelpLabel ( show ) );
	}
	
	//call notification flashed texts for some time
	void ShowAchNotification ( string text, int val = 5 )
	{
		achLabelShowCount = val;
		
		uiController.SetMessageText (text);
		uiController.ShowMessageText ();
		
		StartCoroutine ( ShowLabel(false) );
	}
	
	//call notification flashed texts for some time
	void ShowTaskNotification ( string text, int val = 5 )
	{
		helpLabelShowCount = val;
		
		uiController.SetHelpText (text);
		uiController.ShowHelpText ();
		
		StartCoroutine ( ShowHelpLabel(false) );
	}
	
	
	#region ad show func
	
	/// <summary>
	/// Starts a 5-second countdown only when an interstitial is ready. Otherwise it waits for the
	/// next repeat.
	/// </summary>
	void CheckForAds()
	{
		if (AdManager.IsInterstitialAvailable())
		{
			adShowCounter = 5;
			
			ShowAdLabel();
		}
	}
	
	void CheckForMateAttack()
	{
		canAttackMate = true;
	}
	
	void ShowAdLabel() 
	{
		uiController.SetAdText ("Ad will be shown in\n" + adShowCounter + " seconds");
		uiController.ShowAdText ();
		
		Invoke ( "DecreaseCounter", 1f );
	}
	
	/// <summary>
	/// From 5 the label reads 5, 4, 3, 2, 1 one second apart. The next tick reaches 0, shows the ad
	/// and hides the label.
	/// </summary>
	void DecreaseCounter()
	{
		adShowCounter--;
		
		if ( adShowCounter > 0 )
		{
			ShowAdLabel ();
		}
		else
		{
			// The duringGamePlay flag is set before the ad is shown.
			AdManager.duringGamePlay = true;
			AdManager.ShowInterstial( false );
			
			uiController.HideAdText ();
		}
	}
	#endregion
	
	//refill health
	public void RefillEnergy()
	{
		uiController.RefillHealth ();
		
		soundManager.PlayHealthRechargeSound ();
	}
	
	public void ResetJoystick()
	{
		joystick.GetComponent<EasyJoystick> ().ResetTouchIndex ();
	}
	
	public void ShowTaskText( string text)
	{
		ShowTaskNotification ( text, 5 );
	}
	
	public void ShowMateAttackText()
	{
		// Uses the default of five blink steps.
		ShowAchNotification ("Your Mate Is Under Attack\nreturn home");
		
		saveTime = 180;
	}
	
	//CUST MESSAGE
	public void ShowMessage( string text )
	{
		ShowAchNotification ( text );
	}
	
	#region save calls

	public void StopSaveTimer()
	{
		
	}

	#endregion
	
	void ActivateMountainEnemyClan()
	{
		ShowEnemyClanOrBossGroup (mountainEnemyClanGroup, mountainEnemyItem, true);
	}
	
	void ActivateShortHairEnemyClan()
	{
		ShowEnemyClanOrBossGroup (shortHairEnemyClanGroup, shortHairEnemyItem, true);
	}
	
	void ActivateGreyBeardEnemyClan()
	{
		ShowEnemyClanOrBossGroup (greyBeardEnemyClanGroup, greyBeardEnemyItem, true);
	}
	
	void ActivateShadowEnemyClan()
	{
		ShowEnemyClanOrBossGroup ( shadowEnemyClanGroup, shadowEnemyItem, true );
	}
	
	void ActivateHyenaSuperBoss()
	{
		ShowEnemyClanOrBossGroup (hyenaSuperBossGroup, hyenaSuperBossItem, true);
	}
	
	void ActivateElephantSuperBoss()
	{
		ShowEnemyClanOrBossGroup (elephantSuperBossGroup, elephantSuperBossItem, true);
	}
	
	void ActivateLeopardSuperBoss()
	{
		ShowEnemyClanOrBossGroup (leopardSuperBossGroup, leopardSuperBossItem, true);
	}
	
	void ActivateHippoSuperBoss()
	{
		ShowEnemyClanOrBossGroup (hippoSuperBossGroup, hippoSuperBossItem, true);
	}
	
	void ActivateCrocSuperBoss()
	{
		ShowEnemyClanOrBossGroup (crocSuperBossGroup, crocSuperBossItem, true);
	}
	
	void ActivateCheetahSuperBoss()
	{
		ShowEnemyClanOrBossGroup (cheetahSuperBossGroup, cheetahSuperBossItem, true);
	}
	
	/// <summary>
	/// Toggles the group's GameObject and its minimap item component together.
	/// </summary>
	void ShowEnemyClanOrBossGroup(GameObject group, bl_MiniMapItem item, bool show)
	{
		group.SetActive (show);
		item.enabled = show;
	}
	
	public void ScheduleMountainEnemyClan()
	{
		// The 600-second delay counts only scaled time, so paused time does not advance it.
		// OnDestroy's CancelInvoke or a scene reload drops it. Calling twice queues two
		// activations, and since activation only sets both to true, repeats have no further
		// effect.
		Invoke ("ActivateMountainEnemyClan", 600);
	}
	
	public void ScheduleShortHairEnemyClan()
	{
		Invoke ("ActivateShortHairEnemyClan", 600);
	}
	
	public void ScheduleGreyBeardEnemyClan()
	{
		Invoke ("ActivateGreyBeardEnemyClan", 600);
	}
	
	public void ScheduleShadowEnemyClan()
	{
		Invoke ("ActivateShadowEnemyClan", 600);
	}
	
	public void ScheduleLeopardSuperBoss()
	{
		Invoke ("ActivateLeopardSuperBoss", 600);
	}
	
	public void ScheduleElephantSuperBoss()
	{
		Invoke ("ActivateElephantSuperBoss", 600);
	}
	
	public void ScheduleHippoSuperBoss()
	{
		Invoke ("ActivateHippoSuperBoss", 600);
	}
	
	public void ScheduleCrocSuperBoss()
	{
		Invoke ("ActivateCrocSuperBoss", 600);
	}
	
	public void ScheduleCheetahSuperBoss()
	{
		Invoke ("ActivateCheetahSuperBoss", 600);
	}
	
	public void ScheduleHyenaSuperBoss()
	{
		Invoke ("ActivateHyenaSuperBoss", 600);
	}
	
	public void MenuPressed()
	{
		player.StopRunningSound ();
		
		PauseGame (true);
		
		// ShowingMap is set by other scripts, and this reopens the full map on top of the pause
		// menu.
		if (ShowingMap)
		{
			fullMiniMap.SetActive (true);
		}
	}
	
	//refill values
	public void RefillEverything()
	{
		RefillEnergy();
		uiController.RefillWater ();
		uiController.RefillStamina ();
	}
	
	public void ShowTipText( string text, float delay = 5)
	{
		uiController.SetMessageText (text);
		uiController.ShowMessageText ();
		
		// HideMessageLabel also hides the minimap arrow, as noted above it.
		Invoke ("HideMessageLabel", delay);
	}
	
	public void ChangeQuality( bool reScaleUI )
	{
		// Soft shadows only on High quality and not on Android. Every other case disables them.
		if ( Controller.GetQuality () != Constants.Quality.kQualityHigh || Application.platform == RuntimePlatform.Android )
		{
			shadowsLight.shadows = LightShadows.None;
		}
		else
		{
			shadowsLight.shadows = LightShadows.Soft;
		}
		
		if ( Application.platform == RuntimePlatform.Android && reScaleUI )
		{
			// On Android the UI scale is 1 for High, 0.75 for Medium and 0.5 for Low. Any other
			// quality keeps 1.
			float scale = 1;
			
			switch ( Controller.GetQuality () )
			{
				case Constants.Quality.kQualityHigh:
				{
					scale = 1;
					break;
				}
				case Constants.Quality.kQualityMedium:
				{
					scale = 0.75f;
					break;
				}
				case Constants.Quality.kQualityLow:
				{
					scale = 0.5f;
					break;
				}
			}
			
			menuUITransform.localScale = Vector3.one * scale;
			miniMapUITransform.localScale = Vector3.one * scale;
			gameUITransform.localScale = Vector3.one * scale;
			gameOverUITransform.localScale = Vector3.one * scale;
		}
	}
	
	public bool CanInteract
	{
		get
		{
			if (state == Constants.GameState.kGameStateStarted)
			{
				return true;
			}
			
			return false;
		}
	}
	
	public bool CanAttackMate
	{
		get
		{
			return canAttackMate;
		}
		set
		{
			canAttackMate = value;
		}
	}
	
	/// <summary>
	/// False only in NotStarted. Started, Paused and Ended all count as started.
	/// </summary>
	public bool HasGameStarted
	{
		get
		{
			if (state == Constants.GameState.kGameStateNotStarted)
			{
				return false;
			}
			
			return true;
		}
	}
	
	public bool ShowingMap
	{
		get
		{
			return isShowingMap;
		}
		set
		{
			isShowingMap = value;
		}
	}
}
