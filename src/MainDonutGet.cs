/*
 * Runs a donut-catching game, moving it between title, in-game and game-over states that are held
 * as strings in currentGameState. Awake reads and updates play statistics in PlayerPrefs and
 * registers for OUYA callbacks. Start sets up controller input and shows the title. StartGame
 * builds a stage through InitGame, and while the state is STATE_GAME, Update turns input into
 * player movement, moves the camera, and raycasts for collisions with falling donuts and debris.
 * FixedUpdate polls the controller into flag fields that Update reads. Menu presses from the
 * controller or keyboard become SendMessage("OnClick") calls on button objects, gated by a
 * 1.5-second lockout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static OuyaSDK;
using Object = UnityEngine.Object;

/// <summary>
/// Other scripts reach this component through the static instance. Because it implements the OUYA
/// listener interfaces, the SDK calls OuyaMenuButtonUp, OuyaOnPause and OuyaOnResume once Awake has
/// registered it.
/// </summary>
public class MainDonutGet : MonoBehaviour, OuyaSDK.IMenuButtonUpListener, OuyaSDK.IMenuAppearingListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened instance is the one stored here.
	/// </summary>
	public static MainDonutGet instance;
	public IxvobexAnalytics ixvobexAnalytics;
	/// <summary>
	/// Each state is compared as a string against currentGameState. These are static and not
	/// readonly, so reassigning one would change every comparison that uses it.
	/// </summary>
	public static string STATE_TITLE = "StateTitle";
	public static string STATE_GAME = "StateGame";
	public static string STATE_GAMEOVER = "StateGameOver";
	public static string STATE_GAMEOVER_SCREEN = "StateGameOverScreen";
	public static string GOOGLE_ANALYTICS_ID = "UA-XXXXXXX-XX";
	public string currentGameState = STATE_TITLE;
	/// <summary>
	/// Awake sets this to "editor" or "ouya". It stays "unknown" on other platforms, and it is
	/// appended to analytics page and event names.
	/// </summary>
	public string PLATFORM = "unknown";
	
	/// <summary>
	/// FIRST_PLAY is set only when no launch counter has been saved yet. TOTAL_PLAYS is the saved
	/// launch count after this launch has been added to it.
	/// </summary>
	private bool FIRST_PLAY;
	private int TOTAL_PLAYS;
	/// <summary>
	/// Lifetime total of collected donuts. It is loaded in Awake and grows by donutCount whenever
	/// StopGame or RestartGame tears down a game.
	/// </summary>
	private int TOTAL_DONUTS_GETTED;
	public UILabel donutsGettedLabel;
	
	public GameObject camera;
	/// <summary>
	/// Captured in Start. InitTitle places the title backdrop relative to its y and z.
	/// </summary>
	private Vector3 camStartPos;
	public GameObject titleBG;
	public GameObject fadeOverlay;
	public GameObject layerItems;
	public GameObject layerActors;
	private LevelData levelData;
	private GameObject currentStageSet;
	private GameObject shop1;
	private GameObject shop2;
	private GameObject shop3;
	public GameObject fireOverlay;
	private int donutCount;
	private float camRange = 1;
	private static Vector3 camTitleRotation = new Vector3(0,0,0);
	/// <summary>
	/// Euler angles applied by SetCameraRotation. An x of 355 is the same as -5 degrees, so the
	/// game view is tilted slightly compared with the flat title view.
	/// </summary>
	private static Vector3 camGameRotation = new Vector3(355,0,0);
	/// <summary>
	/// Items currently in play. DonutCheck and ItemCheckGround remove entries, StopGame and
	/// RestartGame clear it, and GameCompleteWait ends the level once it is empty.
	/// </summary>
	private List<GameObject> itemList;
	/// <summary>
	/// Donuts that have landed, oldest first. AddToDonutGroundList keeps it at donutGroundMax
	/// entries or fewer.
	/// </summary>
	private List<GameObject> donutsGroundList;
	/// <summary>
	/// Either "title" or "credits". It decides which title-screen button a controller or keyboard
	/// press is routed to.
	/// </summary>
	private string currentScreen = "title";
	/// <summary>
	/// When a landing pushes the ground list to 51 entries, the oldest donut is removed and told to
	/// Die.
	/// </summary>
	private int donutGroundMax = 50;
	private float touchPercentage = 0.5f;
	private ParticleSystem stageParticleFire;
	private ParticleSystem stageParticleSmoke;
	
	public GameObject player;
	private Player playerScript;
	public GameObject debugObject;
	private UILabel debugLabel;
	
	public bool settingTouchControl;
	public bool settingTiltControl;
	private Vector3 lastAccel;
	private Vector3 deltaAccel;
	
	/// <summary>
	/// The two most recent floating count labels spawned by DonutCheck. Slot 1 holds the older one.
	/// </summary>
	private GameObject donutCountObject1;
	private GameObject donutCountObject2;
	
	
	/// <summary>
	/// Tells menu presses during play whether to click the pause button or the resume button.
	/// </summary>
	private bool gamePaused = false;
	
	public GameObject soundObject;
	private SoundController soundScript;
	
	public GameObject menuBGPanel;
	public GameObject menuGameOver;
	public GameObject menuGameMenu;
	public GameObject menuScreenBuy;
	public GameObject menuScreenThanks;
	
	
	private float playerPercentage = 0.5f;
	private float playerPercentageBuffer = 0.1f;
	private float jumpThreshold = 1.0f;
	
	//ouya controller variables
	private const OuyaPlayer ouyaPlayer1 = OuyaSDK.OuyaPlayer.player1;
	/// <summary>
	/// Horizontal left-stick value read in FixedUpdate. Its sign picks the direction and its
	/// magnitude becomes the move speed.
	/// </summary>
	private float playerXAxis;
	
	/// <summary>
	/// Each flag is set on the button-down event and cleared on the button-up event in
	/// UpdateController, so it stays true for as long as the button is held.
	/// </summary>
	private bool keyDownUp = false;
	private bool keyDownDown = false;
	private bool keyDownLeft = false;
	private bool keyDownRight = false;
	private bool keyDownJump = false;
	private bool keyDownSystem = false;
	
	/// <summary>
	/// Latch for OuyaButtonTests, so that a held key triggers its action only once.
	/// </summary>
	private bool testKeyDown = false;
	
	/// <summary>
	/// Passed to OuyaInput in Start, before the first controller update.
	/// </summary>
	public bool continuousScan = true;
	public DeadzoneType deadzoneType = DeadzoneType.Scaled;
	public float deadzone = 0.25f;
	public float triggerTreshold = 0.2f;
	
	/// <summary>
	/// Cleared by ButtonWait and set again 1.5 seconds later. Every menu press checks it first.
	/// </summary>
	private bool buttonHitActive = true;
	
	//buttonwaypoint prefabs
	public GameObject ButtonTitlePlay;
	public GameObject ButtonTitleCredits;
	public GameObject ButtonCreditsBack;
	public GameObject ButtonGamePause;
	public GameObject ButtonPauseResume;
	public GameObject ButtonPauseRestart;
	public GameObject ButtonPauseQuit;
	public GameObject ButtonGameoverRestart;
	public GameObject ButtonGameoverQuit;
	
	void Awake() {
		instance = this;
		
		// Sleep follows the system setting here. StartGame switches it to NeverSleep for play, and
		// StopGame switches it back.
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		GoogleAnalyticsHelper.Settings(GOOGLE_ANALYTICS_ID, "127.0.0.1");
		// The component is added by its type name as a string, so it is attached to this same
		// object.
		ixvobexAnalytics = (IxvobexAnalytics)gameObject.AddComponent("IxvobexAnalytics");
		
		//determine platform
		if (Application.isEditor) {
			PLATFORM = "editor";
		}
		//detect ouya
		if (Application.platform == RuntimePlatform.Android) {
			PLATFORM = "ouya";
		}
		
		// The settings are stored as ints, and Convert.ToBoolean turns any nonzero value into
		// true. If a key is absent, the value set in the inspector is kept.
		if(PlayerPrefs.HasKey("tiltControl")) {
			settingTiltControl = Convert.ToBoolean(PlayerPrefs.GetInt("tiltControl"));
		}
		if(PlayerPrefs.HasKey("touchControl")) {
			settingTouchControl = Convert.ToBoolean(PlayerPrefs.GetInt("touchControl"));
		}
		// Each launch adds one to the stored counter and writes it back. For example, a stored 2
		// becomes 3, which triggers the "3plays" event below.
		if(PlayerPrefs.HasKey("totalPlays")) {
			TOTAL_PLAYS = PlayerPrefs.GetInt("totalPlays");
			TOTAL_PLAYS++;
			PlayerPrefs.SetInt("totalPlays", TOTAL_PLAYS);
		} else {
			TOTAL_PLAYS = 1;
			FIRST_PLAY = true;
			PlayerPrefs.SetInt("totalPlays", TOTAL_PLAYS);
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "begin", "firstPlay/"+ PLATFORM, -1);
			GoogleAnalyticsHelper.LogPage("firstPlay/"+PLATFORM);
		}
		// Each milestone is logged only on the launch whose count equals that exact value, so each
		// one is sent at most once per saved counter.
		if (TOTAL_PLAYS == 3) {
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "totalPlays", "3plays", -1);
		} else if (TOTAL_PLAYS == 5) {
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "totalPlays", "5plays", -1);
		} else if (TOTAL_PLAYS == 10) {
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "totalPlays", "10plays", -1);
		} else if (TOTAL_PLAYS == 15) {
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "totalPlays", "15plays", -1);
		} else if (TOTAL_PLAYS == 20) {
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "totalPlays", "20plays", -1);
		} else if (TOTAL_PLAYS == 25) {
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "totalPlays", "25plays", -1);
		} else if (TOTAL_PLAYS == 30) {
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "totalPlays", "30plays", -1);
		}
		// This also refreshes donutsGettedLabel, so the label must already be assigned in the
		// inspector when Awake runs.
		LoadTotalDonutsGetted();
		if(PlayerPrefs.HasKey("unlockDonutDeluxe")) {
			
		}
		
		// After these calls the SDK can invoke the listener methods below at any time, including
		// while in the title state.
		OuyaSDK.registerMenuButtonUpListener(this);
        OuyaSDK.registerMenuAppearingListener(this);
        OuyaSDK.registerPauseListener(this);
        OuyaSDK.registerResumeListener(this);

		GoogleAnalyticsHelper.LogPage("begin/"+PLATFORM);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "platform", PLATFORM, -1);
		
	}
	
	void OnDestroy() {
	}
	
	void Start () {
        // Controller settings are applied before the first UpdateControllers call, so the first
        // poll already uses them.
        OuyaInput.SetContinuousScanning(this.continuousScan);
        OuyaInput.SetDeadzone(this.deadzoneType, this.deadzone);
        OuyaInput.SetTriggerThreshold(this.triggerTreshold);
        OuyaInput.UpdateControllers();
		
		// InitTitle plays music through soundScript and positions the title using camStartPos, so
		// both must be set before it is called.
		soundScript = soundObject.GetComponent<SoundController>();
		camStartPos = camera.transform.position;
		lastAccel = Input.acceleration;
		InitTitle();
	}
	
	void Update () {
		if(currentGameState == STATE_TITLE) {
			if(!Input.GetKey(KeyCode.Space) && keyDownJump) {
			}
		} else if(currentGameState == STATE_GAME) {
			// playerScript is set only by InitGame, so this guards the frames before a stage
			// exists.
			if(!playerScript) {
				return;
			}
			// playerScript.active is false while paused or after GameComplete, which stops all
			// input handling, collision checks and the completion check.
			if(playerScript.active) {
				// The hit flags are reset every frame so that they reflect only the input sources
				// that set them again below.
				playerScript.keyHitLeft = false;
				playerScript.keyHitRight = false;
				//run ouya player 1 control checks
				if(playerXAxis > 0) {
					playerScript.keyHitRight = true;
					if( playerScript.playerState == Player.PlayerStates.STAND ||
		    			playerScript.playerState == Player.PlayerStates.WALK ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_UP ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_DOWN ) {
						playerScript.MoveRight(playerXAxis);
					}
				} else if(playerXAxis < 0) {
					playerScript.keyHitLeft = true;
					if( playerScript.playerState == Player.PlayerStates.STAND ||
		    			playerScript.playerState == Player.PlayerStates.WALK ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_UP ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_DOWN ) {
						playerScript.MoveLeft(-playerXAxis);
					}
				}
				//logic keyboard controls for player
				if(Input.GetKey(KeyCode.LeftArrow) || keyDownLeft) {
					playerScript.keyHitLeft = true;
					if( playerScript.playerState == Player.PlayerStates.STAND ||
		    			playerScript.playerState == Player.PlayerStates.WALK ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_UP ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_DOWN ) {
						playerScript.MoveLeft(1);
					}
				}
				if(Input.GetKey(KeyCode.RightArrow) || keyDownRight) {
					playerScript.keyHitRight = true;
					if( playerScript.playerState == Player.PlayerStates.STAND ||
		    			playerScript.playerState == Player.PlayerStates.WALK ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_UP ||
		    			playerScript.playerState == Player.PlayerStates.JUMP_DOWN ) {
						playerScript.MoveRight(1);
					}
				}
				// Up takes precedence over down. Space and the jump buttons call Jump separately,
				// so the player can jump even while Down is held.
				if(Input.GetKey(KeyCode.UpArrow) || keyDownUp) {
					playerScript.Jump();
				} else if(Input.GetKey(KeyCode.DownArrow) || keyDownDown) {
					playerScript.Drop();
				}
				if(Input.GetKey(KeyCode.Space) || keyDownJump) {
					playerScript.Jump();
				}
				if(settingTouchControl) {
					TouchControl();
				}
				// The player's x as a fraction of the movement range. For example, with a range of
				// -5 to 5, an x of 2.5 gives 0.75.
				playerPercentage = (player.transform.position.x - Player.MOVE_MIN) / (Player.MOVE_MAX - Player.MOVE_MIN);
				
				Vector3 camMove = camera.transform.position;
				// The camera covers 10% of its remaining gap to the player each frame. For
				// example, a gap of 2 moves it 0.2, then the result is clamped to the camera
				// limits.
				float camDist = (player.transform.position.x - camera.transform.position.x) * 0.1f;
				float camLoc = camera.transform.position.x + camDist;
				camMove.x = Mathf.Clamp( camLoc, Player.CAM_MOVE_MIN, Player.CAM_MOVE_MAX);
				camera.transform.position = camMove;
				
				// Collisions are handled before grounded items are pruned, and both happen before
				// the completion check, so the item list is current when it is tested.
				DonutCheck();
				ItemCheckGround();
				if(levelData.GetGameIsComplete()) {
					GameCompleteWait();
				}
			}
		}
		OuyaButtonTests();
	}
	
	void FixedUpdate() {
		// Controller values are read first and the controllers are updated afterwards, so each
		// step reads what the previous update produced.
		UpdateController();
		
		OuyaInput.UpdateControllers();
	}
	
	public void InitTitle () {
		Object levelSet = Resources.Load("MainTitle");
		// The title backdrop follows the camera's current x and sits 1 unit below and 10 units in
		// front of the camera's starting position.
		Vector3 titlePos = new Vector3(camera.transform.position.x, camStartPos.y-1.0f, camStartPos.z + 10);
		titleBG = GameObject.Instantiate(levelSet, titlePos, Quaternion.identity) as GameObject;
		titleBG.name = "MainTitle";
		SetCameraRotation(camTitleRotation);
		currentGameState = STATE_TITLE;
		soundScript.PlayMusic("title");
		
		GoogleAnalyticsHelper.LogPage("title");
	}
	
	public void DestroyTitle() {
		Destroy(titleBG);
		// Called after Destroy so that assets used only by the title backdrop can be released.
		Resources.UnloadUnusedAssets();
	}
	
	public void ClickPlay() {
		// Only starts a white fade. It does not change the game state.
		FadeOut("white");
	}
	
	public void ClickQuit() {
		FadeOut("black");
	}
	
	public void ClickTitleCredits() {
		// Only changes which button the controller's A or U presses are routed to. The credits
		// panel itself is not touched here.
		currentScreen = "credits";
	}
	public void ClickCreditsBack() {
		currentScreen = "title";
	}
	
	public void ClickRestart() {
		FadeOut("white");
	}
	
	public void InitGame() {
		// The fire overlay is enabled but made fully transparent, so it is invisible until its
		// alpha is raised.
		fireOverlay.active = true;
		Color fireColor = fireOverlay.renderer.material.color;
		fireColor.a = 0;
		fireOverlay.renderer.material.color = fireColor;
		
		// The stage set is loaded from Resources. The lookups below find its parts by name, and
		// GameObject.Find returns null when a name is missing, which would make the renderer
		// access throw.
		Object levelSet = Resources.Load("MainGameSet");
		currentStageSet = GameObject.Instantiate(levelSet, new Vector3(), Quaternion.identity) as GameObject;
		shop1 = GameObject.Find("Shop");
		shop2 = GameObject.Find("Shop2");
		shop3 = GameObject.Find("Shop3");
		// Shops 2 and 3 start transparent while shop 1 keeps its own alpha. FadeShopToStage later
		// swaps which one is visible.
		Color shopColor = shop2.renderer.material.color;
		shopColor.a = 0;
		shop2.renderer.material.color = shopColor;
		shop3.renderer.material.color = shopColor;
		
		GameObject objStageParticleFire = GameObject.Find("ParticleFire");
		stageParticleFire = objStageParticleFire.GetComponent<ParticleSystem>();
		objStageParticleFire = GameObject.Find("ParticleSmoke");
		stageParticleSmoke = objStageParticleFire.GetComponent<ParticleSystem>();
		
		player = GameObject.Find("PlayerMesh");
		playerScript = player.GetComponent<Player>();
        playerScript.mainScript = this;
		// Items in the loaded set are deactivated here and are only activated again by StartGame.
		GameObject[] items = GameObject.FindGameObjectsWithTag("item");
		itemList = new List<GameObject>();
		donutsGroundList = new List<GameObject>();
		for(int i=0; i<items.Length; i++) {
			Donut donutScript = items[i].GetComponent<Donut>();
			donutScript.Deactivate();
		}
		
		// LevelData lives on this object for one game. StopGame and RestartGame destroy it.
		levelData = (LevelData)gameObject.AddComponent("LevelData");
		levelData.LoadLevel();
		
		soundScript.ResetDonutSound();
		
		SetCameraRotation(camGameRotation);
		
		donutCount = 0;
	}
	
	public void StartGame() {
		// Sleep is disabled only during play. StopGame restores the system setting.
		gamePaused = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		FadeIn();
		// Coming from the title, its backdrop is removed. On a restart the state is still a game
		// state, so this is skipped.
		if(currentGameState == STATE_TITLE) {
			DestroyTitle();
		}
		InitGame();
		soundScript.PlayMusic("stage1");
		GameObject[] items = GameObject.FindGameObjectsWithTag("item");
		for(int i=0; i<items.Length; i++) {
			Donut donutScript = items[i].GetComponent<Donut>();
			donutScript.Activate();
		}
		playerScript.active = true;
		
		levelData.StartLevel();
		
		// currentGameState still holds the previous state here. Coming from the title logs "play",
		// while a restart from play or the game-over screen logs "restart".
		if(currentGameState != STATE_GAME && currentGameState != STATE_GAMEOVER_SCREEN) {
			GoogleAnalyticsHelper.LogPage("game/play");
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "game", "play", -1);
		} else {
			GoogleAnalyticsHelper.LogPage("game/restart");
			GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "game", "restart", -1);
		}
		
		currentGameState = STATE_GAME;
	}
	
	public void StopGame() {
		// The teardown runs only from a game-related state. From the title, the method only
		// restores sleep and unloads assets.
		if(currentGameState == STATE_GAME || currentGameState == STATE_GAMEOVER || currentGameState == STATE_GAMEOVER_SCREEN) {
			fireOverlay.active = false;
			Destroy(gameObject.GetComponent<LevelData>());
			Destroy(currentStageSet);
			GameObject[] items = GameObject.FindGameObjectsWithTag("item");
			// Every item tagged "item" is told to Die through whichever component it carries.
			// Objects with neither a Donut nor a Debris are skipped.
			for(int i=0; i<items.Length; i++) {
				Donut donutScript = items[i].GetComponent<Donut>();
				if(donutScript) {
					donutScript.Die();
				} else {
					Debris debrisScript = items[i].GetComponent<Debris>();
					if(debrisScript) {
						debrisScript.Die();
					} else {
					}
				}
			}
			itemList.Clear();
			// This game's donuts are added to the lifetime total and saved before the counter is
			// cleared.
			AddToTotalDonutsGetted(donutCount);
			donutCount = 0;
			soundScript.StopMusic();
			InitTitle();
		}
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Does the same teardown as StopGame but keeps the fire overlay and does not return to the
	/// title.
	/// </summary>
	public IEnumerator RestartGame() {
		if(currentGameState == STATE_GAME || currentGameState == STATE_GAMEOVER || currentGameState == STATE_GAMEOVER_SCREEN) {
			Destroy(gameObject.GetComponent<LevelData>());
			Destroy(currentStageSet);
			GameObject[] items = GameObject.FindGameObjectsWithTag("item");
			for(int i=0; i<items.Length; i++) {
				Donut donutScript = items[i].GetComponent<Donut>();
				if(donutScript) {
					donutScript.Die();
				} else {
					Debris debrisScript = items[i].GetComponent<Debris>();
					if(debrisScript) {
						debrisScript.Die();
					}
				}
			}
			itemList.Clear();
			
			soundScript.StopMusic();
			AddToTotalDonutsGetted(donutCount);
			donutCount = 0;
		}
		// Waits one fixed step, giving the deferred Destroy calls time to take effect before
		// StartGame searches the scene again by name and tag.
		yield return new WaitForFixedUpdate();
		StartGame();
	}
	
	public void GameCompleteWait() {
		// Completes the game only once every tracked item has been collected, removed on landing,
		// or otherwise taken out of the list.
		if(GetItemList().Count <= 0) {
			GameComplete();
		}
	}
	
	public void GameComplete() {
		// Leaving STATE_GAME stops Update from calling this again. ShowScreenGameOver then moves
		// the state on to STATE_GAMEOVER_SCREEN.
		currentGameState = STATE_GAMEOVER;
		
		playerScript.active = false;
		playerScript.Pause();
		GetParticleFire().Pause();
		GetParticleSmoke().Pause();
		
		GameObject[] items = GameObject.FindGameObjectsWithTag("item");
		// Debris is cleared away, while donuts are left in the scene.
		for(int i=0; i<items.Length; i++) {
			Debris debrisScript = items[i].GetComponent<Debris>();
			if(debrisScript) {
				debrisScript.Deactivate();
				debrisScript.Die();
			} else {
			}
		}
		
		
		levelData.StopLevel();
		
		soundScript.StopMusic();
		
		//menu to left
		Animation animation;
		animation = menuGameMenu.GetComponent<Animation>();
		animation.enabled = true;
		// Rewinding to time 0 makes the slide play from its start even if it has played before.
		animation["MenuToLeft"].time = 0;
		animation.Play("MenuToLeft" ,PlayMode.StopAll);
		
		ShowScreenGameOver();
		
		//record donut count event
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "donut", "totalDonuts", donutCount);
	}
	
	private void ShowScreenBuy() {
		Animation animation;
		//buy screen
		animation = menuScreenBuy.GetComponent<Animation>();
		animation.enabled = true;
		animation["MenuEnterFromRight"].time = 0;
		animation.Play("MenuEnterFromRight");
		GoogleAnalyticsHelper.LogPage("game/buyPromo");
	}
	
	public void HideScreenBuy() {
		Animation animation;
		//buy screen
		animation = menuScreenBuy.GetComponent<Animation>();
		animation.enabled = true;
		animation["MenuToLeft"].time = 0;
		animation.Play("MenuToLeft");
		// After the buy screen slides out, the score screen is shown again, which also resets the
		// state.
		ShowScreenGameOver();
	}
	private void ShowScreenThanks() {	
		Animation animation;
		//buy screen
		animation = menuScreenBuy.GetComponent<Animation>();
		animation.enabled = true;
		animation["MenuToLeft"].time = 0;
		animation.Play("MenuToLeft");
		//thanks screen
		animation = menuScreenThanks.GetComponent<Animation>();
		animation.enabled = true;
		animation["MenuEnterFromRight"].time = 0;
		animation.Play("MenuEnterFromRight");
		GoogleAnalyticsHelper.LogPage("game/buyThanks");
	}
	public void HideScreenThanks() {
		Animation animation;
		//thanks screen
		animation = menuScreenThanks.GetComponent<Animation>();
		animation.enabled = true;
		animation["MenuToLeft"].time = 0;
		animation.Play("MenuToLeft");
		ShowScreenGameOver();
	}
	
	private void ShowScreenGameOver() {
		// While in this state, the O and A buttons map to restart and quit.
		currentGameState = STATE_GAMEOVER_SCREEN;
		
		ScreenGameOver screenScript = menuGameOver.GetComponent<ScreenGameOver>();
		screenScript.SetMainScript(this);
		// The score panel receives this object and the current donutCount before it slides in.
		screenScript.ShowScore(donutCount);
		
		//score screen
		Animation animation;
		animation = menuGameOver.GetComponent<Animation>();
		animation.enabled = true;
		animation["MenuEnterFromRight"].time = 0;
		animation.Play("MenuEnterFromRight");
		
		//bg panel
		animation = menuBGPanel.GetComponent<Animation>();
		animation.enabled = true;
		animation["MenuEnterFromRight"].time = 0;
		// StopAll stops any other animation on the background panel before the entry slide starts.
		animation.Play("MenuEnterFromRight" ,PlayMode.StopAll);
		
		foreach (AnimationState _state in animation)  
		{  
		}
		GoogleAnalyticsHelper.LogPage("game/gameover");
	}
	
	public void GameCompleteCount() {
	}
	
	public SoundController GetSoundController() {
		return soundScript;
	}
	
	public GameObject GetShop(int num = 1) {
		// Any number other than 1 or 2 returns shop3; for example, 0 and 7 both do.
		if(num == 1) {
			return shop1;
		} else if(num == 2) {
			return shop2;
		} else  {
			return shop3;
		}
	}
	
	public ParticleSystem GetParticleFire() {
		return stageParticleFire;
	}
	
	public ParticleSystem GetParticleSmoke() {
		return stageParticleSmoke;
	}
	
	public List<GameObject> GetItemList() {
		return itemList;
	}
	
	private void RemoveItemFromList(GameObject _item) {
		// Matches by reference, using Unity's object equality, and removes matching entries by
		// index.
		for(int i=0; i<itemList.Count; i++) {
			if(itemList[i] == _item) {
				itemList.RemoveAt(i);
			}
		}
	}
	
	public void AddToDonutGroundList(GameObject _donut) {
		Donut newDonut = _donut.GetComponent<Donut>();
		// Objects without a Donut component are not added, but the cap check below still runs.
		if(newDonut) {
			donutsGroundList.Add(_donut);
		}
		// The list grows by at most one per call, so removing one entry at index 0 keeps it at 50.
		// For example, the 51st landing removes the first donut that landed and calls Die on it.
		if(donutsGroundList.Count > donutGroundMax) {
			Donut oldestDonut = donutsGroundList[0].GetComponent<Donut>();
			donutsGroundList.RemoveAt(0);
			if(oldestDonut) {
				oldestDonut.Die();
			}
		}
	}
	
	public void FadeOut(string color = "black") {
		// The overlay is enabled first because FadeInComplete disables it.
		fadeOverlay.active = true;
		Color fadeColor = fadeOverlay.renderer.material.color;
		// Any value other than "black" gives white. For example, ClickPlay passes "white".
		if(color == "black") {
			fadeColor.r = 0;
			fadeColor.g = 0;
			fadeColor.b = 0;
		} else {
			fadeColor.r = 1;
			fadeColor.g = 1;
			fadeColor.b = 1;
		}
		// The overlay starts fully transparent and is tweened to opaque over 0.7 seconds.
		fadeColor.a = 0;
		fadeOverlay.renderer.material.color = fadeColor;
		fadeColor.a = 1;
		iTween.ColorTo(fadeOverlay, iTween.Hash("color", fadeColor, "time", 0.7f, "delay", 0f));
	}
	
	public void FadeIn() {
		Color fadeColor = fadeOverlay.renderer.material.color;
		// Keeps the overlay's current colour and tweens only its alpha down to 0 over 0.7 seconds.
		fadeColor.a = 0;
		iTween.ColorTo(fadeOverlay, iTween.Hash("color", fadeColor, "time", 0.7f, "delay", 0f, "onComplete", "FadeInComplete"));
	}
	
	public void FadeInComplete() {
		// Disables the overlay. FadeOut enables it again before each fade.
		fadeOverlay.active = false;
	}
	
	public void FadeShopToStage(int stage) {
		GameObject fadeInShop;
		GameObject fadeOutShop1;
		GameObject fadeOutShop2;
		
		// Stage 1 shows shop1 and stage 2 shows shop2. Any other value shows shop3.
		if(stage == 1) {
			fadeInShop = shop1;
			fadeOutShop1 = shop2;
			fadeOutShop2 = shop3;
		} else if(stage == 2) {
			fadeInShop = shop2;
			fadeOutShop1 = shop1;
			fadeOutShop2 = shop3;
		} else {
			fadeInShop = shop3;
			fadeOutShop1 = shop2;
			fadeOutShop2 = shop1;
		}
		
		// One colour is taken from the shop being faded in and reused for the shops being faded
		// out, so all three tween toward the same RGB values.
		Color fadeColor = fadeInShop.renderer.material.color;
		fadeColor.a = 1;
		iTween.ColorTo(fadeInShop, iTween.Hash("color", fadeColor, "time", 0.5f, "delay", 0f));
		
		fadeColor.a = 0;
		iTween.ColorTo(fadeOutShop1, iTween.Hash("color", fadeColor, "time", 0.5f, "delay", 0f));
		iTween.ColorTo(fadeOutShop2, iTween.Hash("color", fadeColor, "time", 0.5f, "delay", 0f));
	}
	
	public void PauseGame() {
		// Clearing playerScript.active stops Update's game branch, and gamePaused tells menu
		// presses to click the resume button.
		gamePaused = true;
		playerScript.active = false;
		playerScript.Pause();
		
		// Items are deactivated rather than destroyed, so ResumeGame can reactivate the same
		// objects.
		GameObject[] items = GameObject.FindGameObjectsWithTag("item");
		for(int i=0; i<items.Length; i++) {
			Donut donutScript = items[i].GetComponent<Donut>();
			if(donutScript) {
				donutScript.Deactivate();
			} else {
				Debris debrisScript = items[i].GetComponent<Debris>();
				if(debrisScript) {
					debrisScript.Deactivate();
				} else {
				}
			}
		}
		
		levelData.StopLevel();
		
		GetParticleFire().Pause();
		GetParticleSmoke().Pause();
		
		soundScript.PauseMusic();
	}
	
	public void ResumeGame() {
		// Reverses each step of PauseGame, using ResumeLevel instead of StartLevel so the level
		// continues rather than restarting.
		gamePaused = false;
		playerScript.active = true;
		playerScript.Resume();
		
		GameObject[] items = GameObject.FindGameObjectsWithTag("item");
		for(int i=0; i<items.Length; i++) {
			Donut donutScript = items[i].GetComponent<Donut>();
			if(donutScript) {
				donutScript.Activate();
			} else {
				Debris debrisScript = items[i].GetComponent<Debris>();
				if(debrisScript) {
					debrisScript.Activate();
				} else {
				}
			}
		}
		
		levelData.ResumeLevel();
		
		GetParticleFire().Play();
		GetParticleSmoke().Play();
		
		soundScript.ResumeMusic();
	}
	
	public void ShowMenuTitle() {
	}
	
	public void ShowMenuOptions() {
		GoogleAnalyticsHelper.LogPage("title/options");
	}
	
	public void ShowMenuCredits() {
		GoogleAnalyticsHelper.LogPage("title/credits");
	}
	
	public void ShowMenuMore() {
	    // Opens the page in the system browser and logs a click event under the title category.
	    string target = "http://links.example/more-games";
        Application.OpenURL(target);
		
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "title", "clickMoreGames", -1);
		GoogleAnalyticsHelper.LogPage("title/more");
		
	}
	
	public void ClickIxvobexLogo() {
        string target = "http://links.example/studio";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "title", "clickIxvobex", -1);
	}
	
	public void ClickFacebook() {
		string target = "http://www.facebook.com/examplestudio";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "title", "clickFacebook", -1);
	}
	
	public void ClickTwitter() {
		string target = "http://www.twitter.com/exampledev";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "title", "clickTwitter", -1);
	}
	
	//link from credits screen
	public void ClickLinkLorvovik() {
		// Credits-screen link: opens the page in the system browser and logs a click event under
		// the credits category. The methods that follow work the same way.
		string target = "http://programmer.example";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickLorvovik", -1);
	}
	
	public void ClickLinkDorleto() {
		string target = "http://illustrator.example";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickDorleto", -1);
	}
	
	public void ClickLinkCryptic() {
		string target = "http://soundcloud.com/night-signal";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickNightSignal", -1);
	}
	
	public void ClickLinkMatt() {
		string target = "http://sam-porter.example/";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickSamPorter", -1);
	}

	public void ClickLinkOblenia() {
		string target = "http://museum-artist.example/";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickOblenia", -1);
	}
	
	public void ClickLinkEricG() {
		string target = "http://jordan-vale.example/";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickJordanVale", -1);
	}
	
	public void ClickLinkTelnevel() {
		string target = "http://nora-lind.example/";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickTelnevel", -1);
	}
	
	public void ClickLinkEricD() {
		string target = "http://alex-moreno.example";
        Application.OpenURL(target);
		GoogleAnalyticsHelper.LogEvent("donutget", "donutget", "credits", "clickAlexMoreno", -1);
	}

	public void ShowScores() {
		GoogleAnalyticsHelper.LogPage("title/hiScores");
	}
	
	private void HideButton(GameObject button) {
		// A new Material copied from the label's own material is assigned, so the colour change
		// affects only this label. White with alpha 0 hides it.
		UILabel buttonLabel = button.GetComponent<UILabel>();
		Color color = new Color(1,1,1,0);
		Material newMaterial = new Material(buttonLabel.material);
		newMaterial.color = color;
		buttonLabel.material = newMaterial;
	}
	
	private void ShowButton(GameObject button) {
		UILabel buttonLabel = button.GetComponent<UILabel>();
		// The same copy-and-assign step as HideButton, but with full alpha to make the label
		// visible.
		Color color = new Color(1,1,1,1);
		Material newMaterial = new Material(buttonLabel.material);
		newMaterial.color = color;
		buttonLabel.material = newMaterial;
	}
	
	public void ShowAd() {
	}
	
	public void ShowMenuEnd() {
	}
	
	public void QuitFromGameOver() {
		// The fade-in starts before StopGame returns to the title, so the title is revealed as the
		// overlay clears.
		FadeIn();
		StopGame();
	}
	
	public void QuitFromPause() {
		FadeIn();
		StopGame();
	}
	
	public int GetDonutCount() {
		return donutCount;
	}
	
	private void LoadTotalDonutsGetted() {
		// If the key is missing, the total keeps its default of 0 and the label still shows it.
		if(PlayerPrefs.HasKey("totalDonutsGetted")) {
			TOTAL_DONUTS_GETTED = PlayerPrefs.GetInt("totalDonutsGetted");
		}
		UpdateDonutsGettedLabel();
	}
	private void SaveTotalDonutsGetted() {
		// Saves the total and updates the label every time, so the label always shows the saved
		// total.
		PlayerPrefs.SetInt("totalDonutsGetted", TOTAL_DONUTS_GETTED);
		UpdateDonutsGettedLabel();
	}
	
	private void AddToTotalDonutsGetted(int donuts) {
		TOTAL_DONUTS_GETTED += donuts;
		SaveTotalDonutsGetted();
	}
	
	private void UpdateDonutsGettedLabel() {
		// "{0:n0}" adds digit grouping and drops decimals. For example, 12345 becomes "12,345"
		// under a culture that uses commas.
		donutsGettedLabel.text = String.Format("{0:n0}", TOTAL_DONUTS_GETTED) + "  DONUTS GETTED!";
	}
	
	public void ScoreDisplayReady () {
	}
	
	public void ScoreDisplayClosed () {
	}
	
	public void SubmitScore() {
	}
	
	private void DonutCheck() {
			//all forward by row
			RaycastHit hit;
			// One ray is cast per hit-point offset, starting at the player's position plus that
			// offset and reaching 6 units straight ahead. Only the first collider along each ray
			// is checked.
			for (int i = 0; i < playerScript.hitPoints.Length; i++) {
				//new check that only checks one band of donuts
				if(Physics.Raycast(player.transform.position + playerScript.hitPoints[i], Vector3.forward, out hit, 6)){
					GameObject obj = hit.collider.gameObject;
					Donut donutScript = obj.GetComponent<Donut>();
					// A donut counts only while it is still airborne and the player is not
					// falling, getting up or hurt. Otherwise the code goes on to the debris test.
					if(donutScript && !donutScript.hitGround && playerScript.playerState != Player.PlayerStates.FALL && playerScript.playerState != Player.PlayerStates.GETUP && playerScript.playerState != Player.PlayerStates.HURT) {
						donutScript.Collect();
						soundScript.PlayDonutSound();
						playerScript.Eat();
						donutCount++;
						Vector3 donutCountPosition = new Vector3(player.transform.position.x+0.2f, player.transform.position.y+0.5f, player.transform.position.z+0.25f);
						GameObject gameObj = Instantiate(Resources.Load("DonutCountPrefab"), donutCountPosition, Quaternion.identity) as GameObject;
						gameObj.transform.parent = layerItems.transform;
						DonutCount donutCountScript = gameObj.GetComponent<DonutCount>();
						donutCountScript.SetNumber(donutCount);
						
						// If the older label has already been destroyed (Unity reports it as null)
						// while the newer one remains, the newer one moves into slot 1.
						if(donutCountObject2 != null && donutCountObject1 == null) {
							donutCountObject1 = donutCountObject2;
							donutCountObject2 = null;
						}
				
						// With both slots full, on the third donut label 1 fades, label 2 moves to
						// slot 1 and fades too, and label 3 takes slot 2.
						if(donutCountObject1 == null) {
							donutCountObject1 = gameObj;
						} else if(donutCountObject2 == null) {
							donutCountObject1.GetComponent<DonutCount>().Fade();
							donutCountObject2 = gameObj;
						} else {
							donutCountObject1.GetComponent<DonutCount>().Fade();
							donutCountObject1 = donutCountObject2;
							donutCountObject1.GetComponent<DonutCount>().Fade();
							donutCountObject2 = gameObj;
						}
						
						GameObject particleObject = Instantiate(Resources.Load("DonutCollectPrefab"), new Vector3(donutScript.transform.position.x, donutScript.transform.position.y, player.transform.position.z - 0.1f), Quaternion.identity) as GameObject;
						particleObject.transform.parent = layerItems.transform;
						//item was collected so remove from list
						RemoveItemFromList(hit.collider.gameObject);
					} else {
						//did not hit donut, check for debris
						Debris debrisScript = obj.GetComponent<Debris>();
						// Only airborne debris hurts the player. Grounded debris is handled by
						// ItemCheckGround.
						if(debrisScript && !debrisScript.hitGround) {
							//do stuff if hit a debris
							RemoveItemFromList(obj);
							debrisScript.Die();
							soundScript.PlaySound("debris", 0.6f);
							playerScript.HitByDebris();
							GameObject particleObject = Instantiate(Resources.Load("DonutCollectPrefab"), new Vector3(debrisScript.transform.position.x, debrisScript.transform.position.y, player.transform.position.z - 0.1f), Quaternion.identity) as GameObject;
							particleObject.transform.parent = layerItems.transform;
							// The burst effect is reused for debris but tinted toward yellow by
							// lowering its blue channel to 0.5.
							Color collectEffectColor = particleObject.renderer.material.color;
							collectEffectColor.r = 1;
							collectEffectColor.g = 1;
							collectEffectColor.b = 0.5f;
							particleObject.renderer.material.color = collectEffectColor;
						} else {
							//did not collide with a donut or debris
						}
					}
				}
			}
	}
	
	private void ItemCheckGround() {
		// Iterates backwards so that removing the current entry does not shift items that have not
		// been visited yet.
		for(int i=itemList.Count-1; i>=0; i--) {
			Donut donutScript = itemList[i].GetComponent<Donut>();
			if(donutScript) {
				// A landed donut leaves the tracking list but stays in the scene. Landed debris is
				// removed from the list and destroyed.
				if(donutScript.hitGround) {
					RemoveItemFromList(itemList[i]);
				}
			} else {
				Debris debrisScript = itemList[i].GetComponent<Debris>();
				if(debrisScript) {
					if(debrisScript.hitGround) {
						RemoveItemFromList(itemList[i]);
						debrisScript.Die();
					}
				} else {
				}
			}
		}
	}
	
	
	
	private void TouchControl() {
		if(Input.touchCount > 0) {
			// Vertical swipes: a finger moving more than 10 pixels up in one frame jumps, and more
			// than 10 pixels down drops.
			if(Input.GetTouch(0).phase == TouchPhase.Moved) {
				Vector2 pos = Input.GetTouch(0).deltaPosition;
				if (pos.y > 10) {
					//jump
					playerScript.Jump();
					if(debugLabel) {
					}
				} else if(pos.y < -10) {
					playerScript.Drop();
					//fall
				}
			}
		}
		if(Input.touchCount > 0) {
			// The touch position picks a half of the screen. For example, on a 1280-wide screen a
			// touch at x 900 is past the midpoint of 640 and moves the player right. A touch
			// exactly on the midpoint moves neither way.
			touchPercentage = (Input.GetTouch(0).position.x / Screen.width);
			if(Input.GetTouch(0).position.x > Screen.width / 2) {
				playerScript.keyHitRight = true;
				if( playerScript.playerState == Player.PlayerStates.STAND ||
	    			playerScript.playerState == Player.PlayerStates.WALK ||
	    			playerScript.playerState == Player.PlayerStates.JUMP_UP ||
	    			playerScript.playerState == Player.PlayerStates.JUMP_DOWN ) {
					playerScript.MoveRight(1);
				}
			}
			if(Input.GetTouch(0).position.x < Screen.width / 2) {
				playerScript.keyHitLeft = true;
				if( playerScript.playerState == Player.PlayerStates.STAND ||
	    			playerScript.playerState == Player.PlayerStates.WALK ||
	    			playerScript.playerState == Player.PlayerStates.JUMP_UP ||
	    			playerScript.playerState == Player.PlayerStates.JUMP_DOWN ) {
					playerScript.MoveLeft(1);
				}
			}
			if(debugLabel) {
			}
		}
	}
	
	private void SetCameraRotation(Vector3 _val) {
		camera.transform.eulerAngles = _val;
	}
	
	public void OuyaMenuButtonUp()
    {
		// During play, the menu button toggles pause by clicking the pause or resume button. On
		// the title screen it starts play. It does nothing in the game-over states.
		if(currentGameState == STATE_GAME) {
			if(buttonHitActive) {
				ButtonWait();
				if(!gamePaused) {
					ButtonGamePause.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				} else {
					ButtonPauseResume.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				}
			}
		} else if(currentGameState == STATE_TITLE) {
			if(currentScreen == "title") {
				ButtonTitlePlay.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
			}
		} else if(currentGameState == STATE_GAMEOVER) {
		}else if(currentGameState == STATE_GAMEOVER_SCREEN) {
		}
    }
	
    public void OuyaMenuAppearing()
    {
    }
	
    public void OuyaOnPause()
    {
		// Pauses only if the game is not already paused. On the title screen only the music is
		// paused.
		if(currentGameState == STATE_GAME) {
			if(buttonHitActive) {
				ButtonWait();
				if(!gamePaused) {
					ButtonGamePause.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				}
			}
		} else if(currentGameState == STATE_TITLE) {
			soundScript.PauseMusic();
		} else if(currentGameState == STATE_GAMEOVER) {
		}else if(currentGameState == STATE_GAMEOVER_SCREEN) {
		}
    }
	
    public void OuyaOnResume()
    {
		if(currentGameState == STATE_GAME) {
			if(buttonHitActive) {
				ButtonWait();
				if(gamePaused) {
					ButtonPauseResume.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				}
			}
		} else if(currentGameState == STATE_TITLE) {
			soundScript.ResumeMusic();
		} else if(currentGameState == STATE_GAMEOVER) {
		}else if(currentGameState == STATE_GAMEOVER_SCREEN) {
		}
		// Runs in every state after resuming, telling Unity to discard its cached graphics state.
		GL.InvalidateState();
    }
	
	private void UpdateController() {
        playerXAxis = OuyaInput.GetAxis(OuyaAxis.LS, ouyaPlayer1);
		
        if (OuyaInput.GetButtonDown(OuyaButton.SYSTEM, ouyaPlayer1)) {
            keyDownSystem = true;
        }
        if (OuyaInput.GetButtonUp(OuyaButton.SYSTEM, ouyaPlayer1)) {
            keyDownSystem = false;
        }
		
        // Pressing any of the four face buttons sets the jump flag, and releasing any of them
        // clears it, even if another is still held.
        if (OuyaInput.GetButtonDown(OuyaButton.O, ouyaPlayer1) ||
                OuyaInput.GetButtonDown(OuyaButton.U, ouyaPlayer1) ||
                OuyaInput.GetButtonDown(OuyaButton.Y, ouyaPlayer1) ||
                OuyaInput.GetButtonDown(OuyaButton.A, ouyaPlayer1)) {
            keyDownJump = true;
        }
        if (OuyaInput.GetButtonUp(OuyaButton.O, ouyaPlayer1) ||
                OuyaInput.GetButtonUp(OuyaButton.U, ouyaPlayer1) ||
                OuyaInput.GetButtonUp(OuyaButton.Y, ouyaPlayer1) ||
                OuyaInput.GetButtonUp(OuyaButton.A, ouyaPlayer1)) {
            keyDownJump = false;
        }
		
		//checks for all buttons
		
        if (OuyaInput.GetButtonDown(OuyaButton.O, ouyaPlayer1)) {
			if(buttonHitActive) {
				ButtonWait();
				if(currentGameState == STATE_GAME) {
					if(gamePaused) {
						ButtonPauseResume.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_TITLE) {
					if(currentScreen == "title") {
						ButtonTitlePlay.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_GAMEOVER_SCREEN) {
					ButtonGameoverRestart.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				}
			}
        } else if (OuyaInput.GetButtonUp(OuyaButton.O, ouyaPlayer1)) {
        }
		
        // U restarts while paused or opens the credits from the title screen.
        if (OuyaInput.GetButtonDown(OuyaButton.U, ouyaPlayer1)) {
			if(buttonHitActive) {
				ButtonWait();
				if(currentGameState == STATE_GAME) {
					if(gamePaused) {
						ButtonPauseRestart.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_TITLE) {
					if(currentScreen == "title") {
						ButtonTitleCredits.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_GAMEOVER_SCREEN) {
				}
			}
        } else if (OuyaInput.GetButtonUp(OuyaButton.U, ouyaPlayer1)) {
        }
		
        if (OuyaInput.GetButtonDown(OuyaButton.Y, ouyaPlayer1)) {
        } else if (OuyaInput.GetButtonUp(OuyaButton.Y, ouyaPlayer1)) {
        }
		
        // A quits while paused, goes back from the credits, or quits from the score screen.
        if (OuyaInput.GetButtonDown(OuyaButton.A, ouyaPlayer1)) {
			if(buttonHitActive) {
				ButtonWait();
				if(currentGameState == STATE_GAME) {
					if(gamePaused) {
						ButtonPauseQuit.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_TITLE) {
					if(currentScreen == "credits") {
						ButtonCreditsBack.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_GAMEOVER_SCREEN) {
					ButtonGameoverQuit.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				}
			}
        } else if (OuyaInput.GetButtonUp(OuyaButton.A, ouyaPlayer1)) {
        }
		
        if (OuyaInput.GetButtonDown(OuyaButton.DpadUp, ouyaPlayer1)) {
			keyDownUp = true;
        } else if (OuyaInput.GetButtonUp(OuyaButton.DpadUp, ouyaPlayer1)) {
			keyDownUp = false;
        }
        if (OuyaInput.GetButtonDown(OuyaButton.DpadDown, ouyaPlayer1)) {
			keyDownDown = true;
        } else if (OuyaInput.GetButtonUp(OuyaButton.DpadDown, ouyaPlayer1)) {
			keyDownDown = false;
        }
        //left is the button on the far left of the dpad on the controller
        if (OuyaInput.GetButtonDown(OuyaButton.DpadLeft, ouyaPlayer1)) {
			keyDownLeft = true;
        } else if (OuyaInput.GetButtonUp(OuyaButton.DpadLeft, ouyaPlayer1)) {
			keyDownLeft = false;
        }
        //right is the button on the far right of the dpad on the controller
        if (OuyaInput.GetButtonDown(OuyaButton.DpadRight, ouyaPlayer1)) {
			keyDownRight = true;
        } else if (OuyaInput.GetButtonUp(OuyaButton.DpadRight, ouyaPlayer1)) {
			keyDownRight = false;
        }
		
		// Shows the held-key flags only when a debug object is assigned.
		if(debugObject) {
			GUIText debugText = debugObject.GetComponent<GUIText>();
            debugText.text = string.Format(
			"keys >  keyDownUp: {0} , keyDownDown: {1} , keyDownLeft: {2} , keyDownRight: {3} , keyDownJump: {4}" , 
			keyDownUp, keyDownDown, keyDownLeft, keyDownRight, keyDownJump);
		}
	}
	
	void ButtonWait() {
		// Locks out every menu input for 1.5 seconds, so one press cannot trigger several clicks
		// as the screens change.
		buttonHitActive = false;
		StartCoroutine(ButtonWaitComplete());
	}
	IEnumerator ButtonWaitComplete() {
    	yield return new WaitForSeconds(1.5f);
		buttonHitActive = true;
	}
	
	private void OuyaButtonTests() {
		if(Input.GetKey(KeyCode.O)) {
			if(!testKeyDown && buttonHitActive) {
				testKeyDown = true;
				ButtonWait();
				if(currentGameState == STATE_GAME) {
					if(gamePaused) {
						ButtonPauseResume.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_TITLE) {
					if(currentScreen == "title") {
						ButtonTitlePlay.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_GAMEOVER_SCREEN) {
					ButtonGameoverRestart.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				}
			}
        } else if(Input.GetKey(KeyCode.U)) {
			if(!testKeyDown && buttonHitActive) {
				testKeyDown = true;
				ButtonWait();
				if(currentGameState == STATE_GAME) {
					if(gamePaused) {
						ButtonPauseRestart.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_TITLE) {
					if(currentScreen == "title") {
						ButtonTitleCredits.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_GAMEOVER_SCREEN) {
				}
			}
		} else if(Input.GetKey(KeyCode.Y)) {
			// Y has no action of its own. It only sets the latch, which blocks the other keys
			// until every key in this chain is released.
			testKeyDown = true;
        } else if(Input.GetKey(KeyCode.A)) {
            if(!testKeyDown && buttonHitActive) {
				testKeyDown = true;
				ButtonWait();
				if(currentGameState == STATE_GAME) {
					if(gamePaused) {
						ButtonPauseQuit.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_TITLE) {
					if(currentScreen == "credits") {
						ButtonCreditsBack.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
					}
				} else if(currentGameState == STATE_GAMEOVER_SCREEN) {
					ButtonGameoverQuit.SendMessage("OnClick", true, SendMessageOptions.DontRequireReceiver);
				}
			}
		} else if(Input.GetKey(KeyCode.P)) {
			// P and L call the pause and resume handlers on every frame they are held. During
			// play, those handlers are gated by the button lockout.
			OuyaOnPause();
		} else if(Input.GetKey(KeyCode.L)) {
			OuyaOnResume();
		} else {
			// The latch is cleared only when none of the keys above is held, which arms the next
			// press.
			testKeyDown = false;
		}
	}
}
