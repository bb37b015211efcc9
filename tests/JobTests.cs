/*
 * Plays each job of the game end to end, each in a fresh Play session: launch, starting a game,
 * level stages, walking, jumping, eating, debris, game over, restart and quit, pause, credits,
 * menu links, debug text and tiles. Every test builds the scene from a temporary prefs file and
 * feeds command lines to Play.Run. It then checks the printed output, the text returned by "show",
 * or the object state. The using blocks dispose each Play, which restores the console and deletes
 * the prefs file before the next session starts.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job, played through the scene the start lays out.</summary>
public class JobTests {
	
	[Fact]
	public void LaunchShowsTheTitleWithTheSavedTotalAndCountsThePlay () {
		// The saved prefs hold two plays and seven donuts. After launch, the play counter reads 3
		// in both the analytics event and the rewritten prefs file, and the title shows the saved
		// seven.
		using (Play play = new Play("totalPlays=2\ntotalDonutsGetted=7\n")) {
			string shown = play.Run("1", "show");
			Assert.Contains("analytics: event donutget donutget totalPlays 3plays -1", play.printed);
			Assert.DoesNotContain("firstPlay", play.printed);
			Assert.Contains("music: title play", shown);
			Assert.Contains("analytics: page title", shown);
			Assert.Contains("MainTitle", shown);
			Assert.Contains("text: 7  DONUTS GETTED!", shown);
			Assert.Contains("totalPlays=3", File.ReadAllText(play.prefs));
		}
		// With empty prefs the launch counts as a first play instead, logging the begin event and
		// the firstPlay page.
		using (Play play = new Play()) {
			Assert.Contains("analytics: event donutget donutget begin firstPlay/unknown -1", play.printed);
			Assert.Contains("analytics: page firstPlay/unknown", play.printed);
		}
	}
	
	/// <summary>
	/// Each input is one way of pressing play on the title. After one more "1" the state must be
	/// STATE_GAME, with stage1 music playing and MainTitle gone.
	/// </summary>
	[Theory]
	[InlineData("2 O")]
	[InlineData("2 pad:O")]
	[InlineData("menu")]
	[InlineData("click ButtonTitlePlay")]
	public void EachPlayInputStartsAGameFromTheTitle (string input) {
		using (Play play = new Play()) {
			string printed = play.Run("1", input, "1");
			Assert.Equal(MainDonutGet.STATE_GAME, play.main.currentGameState);
			Assert.Contains("music: stage1 play", printed);
			Assert.Contains("analytics: event donutget donutget game play -1", printed);
			Assert.True(play.player.active);
			Assert.Null(GameObject.Find("MainTitle"));
		}
	}
	
	[Fact]
	public void LevelDropsItemsStepByStepAndChangesStagesUntilComplete () {
		using (Play play = new Play()) {
			play.Run("2 O");
			LevelData level = play.main.GetComponent<LevelData>();
			// The first dropped item sits at x about -0.05 and at LevelData.DROP_HEIGHT. These are
			// checked to two decimal places and to whole units respectively.
			Assert.Equal(-0.05f, play.main.GetItemList()[0].transform.position.x, 2);
			Assert.Equal(LevelData.DROP_HEIGHT, play.main.GetItemList()[0].transform.position.y, 0);
			
			// By the end of "150" the level is on stage 2. The Shop2 sprite is shown by alpha,
			// fire and smoke rates have risen, and the game is not yet complete.
			string shown = play.Run("150", "show");
			Assert.Equal(2, level.currentStage);
			Assert.Contains("music: stage2 play", shown);
			Assert.Contains("Shop2 (0.00, 3.00, 1.00) alpha: 1", shown);
			Assert.Contains("Shop (0.00, 3.00, 1.00) alpha: 0", shown);
			Assert.Contains("ParticleFire (0.00, 4.00, 0.50) rate: 7", shown);
			Assert.Contains("ParticleSmoke (0.00, 5.00, 0.50) rate: 3", shown);
			Assert.False(level.GetGameIsComplete());
			
			// Stage 3 brings a fire rate of 12 and a fire overlay at alpha 0.7, and the level then
			// reports complete.
			shown = play.Run("400", "show");
			Assert.Contains("music: stage3 play", shown);
			Assert.Contains("Shop3 (0.00, 3.00, 1.00) alpha: 1", shown);
			Assert.Contains("ParticleFire (0.00, 4.00, 0.50) rate: 12", shown);
			Assert.Contains("FireOverlay (0.00, 2.00, -8.00) alpha: 0.7", shown);
			Assert.True(level.GetGameIsComplete());
		}
	}
	
	[Fact]
	public void ArrowsDpadStickAndTouchWalkThePlayerWithinItsAreaAndTheCameraFollows () {
		using (Play play = new Play()) {
			// Walking left brings the player to about x -3. The camera trails behind, somewhere
			// between -1.9 and -1, rather than matching the player.
			play.Run("2 O", "60 LeftArrow");
			Player player = play.player;
			Assert.Equal(-3f, player.transform.position.x, 1);
			Assert.Equal("left", player.facing);
			Assert.InRange(play.main.camera.transform.position.x, -1.9f, -1f);
			
			// Further walking stops at Player.MOVE_MIN, and the camera stops at
			// Player.CAM_MOVE_MIN. Once the key is no longer given, the player stands.
			play.Run("60 LeftArrow", "2");
			Assert.Equal(Player.MOVE_MIN, player.transform.position.x);
			Assert.Equal(Player.CAM_MOVE_MIN, play.main.camera.transform.position.x);
			Assert.Equal(Player.PlayerStates.STAND, player.playerState);
			
			play.Run("60 RightArrow");
			Assert.Equal(-0.8f, player.transform.position.x, 1);
			Assert.Equal("right", player.facing);
			
			// The dpad and the stick walk right too, together taking the player from about -0.8 to
			// about 1.2.
			play.Run("20 pad:DpadRight", "20 stick:1");
			Assert.Equal(1.2f, player.transform.position.x, 1);
		}
		// With touchControl set in prefs, a touch at x 1000 walks the player right to about 1. A
		// later touch at x 100 walks it back to about -1.
		using (Play play = new Play("touchControl=1\n")) {
			play.Run("2 O", "20 touch:1000,300,0,0");
			Assert.Equal(1f, play.player.transform.position.x, 1);
			play.Run("40 touch:100,300,0,0");
			Assert.Equal(-1f, play.player.transform.position.x, 1);
		}
		// Without touchControl in prefs, the touch moves the player neither way and it stays
		// standing at 0.
		using (Play play = new Play()) {
			play.Run("2 O", "20 touch:1000,300,0,30");
			Assert.Equal(0f, play.player.transform.position.x);
			Assert.Equal(Player.PlayerStates.STAND, play.player.playerState);
		}
	}
	
	[Fact]
	public void JumpInputsLeaveTheGroundAndGravityLandsThePlayer () {
		using (Play play = new Play()) {
			// Holding DownArrow while rising must print the drop log even though the state is
			// still JUMP_UP.
			string printed = play.Run("2 O", "2 UpArrow", "5 DownArrow");
			Assert.Equal(Player.PlayerStates.JUMP_UP, play.player.playerState);
			Assert.Contains("log: Drop player!", printed);
			
			// Gravity then brings the player back to y 1 in the STAND state, and the landing sound
			// is logged.
			printed = play.Run("60");
			Assert.Equal(Player.PlayerStates.STAND, play.player.playerState);
			Assert.Equal(1f, play.player.transform.position.y);
			Assert.Contains("sound: land 0.6", printed);
		}
		// Each other jump input must leave the ground on its own, each in a fresh session.
		foreach (string input in new string[] { "Space", "pad:O", "pad:U", "pad:Y", "pad:A", "pad:DpadUp" }) {
			using (Play play = new Play()) {
				play.Run("2 O", "3 " + input);
				Assert.Equal(Player.PlayerStates.JUMP_UP, play.player.playerState);
			}
		}
		// Under touch control, a touch whose last value is 30 starts a jump, and one whose last
		// value is -30 prints the drop log.
		using (Play play = new Play("touchControl=1\n")) {
			play.Run("2 O", "1 touch:640,300,0,30");
			Assert.Equal(Player.PlayerStates.JUMP_UP, play.player.playerState);
			Assert.Contains("log: Drop player!", play.Run("1 touch:640,300,0,-30"));
		}
	}
	
	[Fact]
	public void ADonutThatReachesThePlayerIsEaten () {
		using (Play play = new Play()) {
			play.Run("2 O");
			// Until runs single "1" commands until the first donut is counted, and fails if it
			// takes more than 1200.
			play.Until(delegate { return play.main.GetDonutCount() == 1; });
			string shown = play.Run("show");
			Assert.Contains("sound: donut1 1", play.printed);
			Assert.Contains("PlayerHead", shown);
			Assert.Contains("anim: standFace", shown);
			// The count pop-up carries the text 1 at the logged position, and a collect effect
			// exists alongside it.
			Assert.Contains("DonutCountPrefab(Clone) (0.20, 1.50, -1.75) text: 1", shown);
			Assert.Contains("DonutCollectPrefab(Clone)", shown);
			
			// PlayerHead shows in the "show" output while eating and must be gone after "25".
			play.Run("25");
			Assert.DoesNotContain("PlayerHead", play.Run("show"));
		}
	}
	
	[Fact]
	public void DebrisKnocksThePlayerDownAndLandedDebrisLeavesATintedEffect () {
		using (Play play = new Play()) {
			// Walking left for 13 puts the player under falling debris. The waits that follow
			// require the knock-down cycle FALL, GETUP, STAND in that order.
			play.Run("2 O", "13 LeftArrow");
			play.Until(delegate { return play.player.playerState == Player.PlayerStates.FALL; });
			Assert.Contains("sound: debris 0.6", play.printed);
			play.Until(delegate { return play.player.playerState == Player.PlayerStates.GETUP; });
			play.Until(delegate { return play.player.playerState == Player.PlayerStates.STAND; });
			
			// The debris sound at 0.2 marks debris reaching the ground. One "1" later, no debris
			// is left marked hitGround, and the last collect effect has its blue channel at 0.5.
			play.Until(delegate { return play.printed.Contains("sound: debris 0.2"); });
			play.Run("1");
			Assert.Empty(Engine.objects.FindAll(delegate (GameObject obj) { return obj.GetComponent<Debris>() && obj.GetComponent<Debris>().hitGround; }));
			Renderer effect = Engine.objects.FindLast(delegate (GameObject obj) { return obj.name == "DonutCollectPrefab(Clone)"; }).renderer;
			Assert.Equal(0.5f, effect.material.color.b);
		}
	}
	
	[Fact]
	public void LandedDonutsStayOnTheGroundWithoutCollider () {
		using (Play play = new Play()) {
			// Standing far right keeps every donut away from the player. All eleven land at y 0.5
			// with their colliders disabled, and the count stays 0.
			play.Run("2 O", "90 RightArrow");
			play.Finish();
			GameObject[] landed = GameObject.FindGameObjectsWithTag("item");
			Assert.Equal(11, landed.Length);
			foreach (GameObject donut in landed) {
				Assert.Equal(0.5f, donut.transform.position.y);
				Assert.False(donut.GetComponent<Collider>().enabled);
			}
			Assert.Equal(0, play.main.GetDonutCount());
		}
	}
	
	[Fact]
	public void WhenTheLevelIsOverTheGameOverScreenShowsTheScore () {
		using (Play play = new Play()) {
			play.Run("2 O");
			// Finish runs single steps until STATE_GAMEOVER_SCREEN. By then the level is complete
			// and its item list is empty.
			play.Finish();
			Assert.True(play.main.GetComponent<LevelData>().GetGameIsComplete());
			Assert.Empty(play.main.GetItemList());
			int score = play.main.GetDonutCount();
			Assert.True(score > 0);
			// The game over menu must show the same score GetDonutCount returned, and that score
			// is sent to analytics as the donut total.
			string shown = play.Run("show");
			Assert.False(play.player.active);
			Assert.Contains("MenuGameMenu (0.00, 2.00, -6.00) alpha: 1 clip: MenuToLeft", shown);
			Assert.Contains("MenuGameOver (0.00, 2.00, -6.00) text: " + score + " alpha: 1 clip: MenuEnterFromRight", shown);
			Assert.Contains("music: stage3 stop", play.printed);
			Assert.Contains("analytics: event donutget donutget donut totalDonuts " + score, play.printed);
		}
	}
	
	[Fact]
	public void RestartStartsAFreshGameAndQuitSavesTheTotalForTheNextRun () {
		using (Play play = new Play()) {
			play.Run("2 O");
			play.Finish();
			// Each finished game's count is kept, so the prefs file can be checked for the sum
			// after quitting.
			int first = play.main.GetDonutCount();
			string printed = play.Run("2 O", "1");
			Assert.Equal(MainDonutGet.STATE_GAME, play.main.currentGameState);
			Assert.Equal(0, play.main.GetDonutCount());
			Assert.Contains("analytics: page game/restart", printed);
			
			play.Finish();
			int second = play.main.GetDonutCount();
			// This path quits to the title. The player mesh is destroyed, and the saved total is
			// the sum of both games.
			play.Run("2 A", "1");
			Assert.Equal(MainDonutGet.STATE_TITLE, play.main.currentGameState);
			Assert.NotNull(GameObject.Find("MainTitle"));
			Assert.Null(GameObject.Find("PlayerMesh"));
			Assert.Contains("totalDonutsGetted=" + (first + second), File.ReadAllText(play.prefs));
			
			// From the title this starts a game and pauses it, then "2 U" from there must log the
			// restart page and bring the player back.
			play.Run("100", "2 O", "100", "2 P", "100");
			printed = play.Run("2 U", "1");
			Assert.Contains("analytics: page game/restart", printed);
			Assert.True(play.player.active);
			play.Run("100", "2 P", "100", "2 A", "1");
			Assert.Equal(MainDonutGet.STATE_TITLE, play.main.currentGameState);
			
			// Building a new scene from the same prefs file must read the saved total back onto
			// the title.
			play.scene = Scene.Build(play.prefs);
			Assert.Contains("text: " + (first + second) + "  DONUTS GETTED!", play.Run("show"));
			// This last line only needs to reach game over again through the pause menu's restart
			// button.
			play.Run("2 O", "1", "click ButtonPauseRestart");
			play.Finish();
		}
	}
	
	[Fact]
	public void PauseStopsPlayerItemsLevelParticlesAndMusicAndResumeGoesOn () {
		using (Play play = new Play()) {
			play.Run("2 O", "100");
			LevelData level = play.main.GetComponent<LevelData>();
			// A pause and resume within a step's wait leave one loop: the next step keeps its pace.
			play.Run("click ButtonGamePause", "2", "click ButtonPauseResume");
			int resumed = level.currentStep;
			play.Run("50");
			Assert.Equal(resumed, level.currentStep);
			// Four ways to pause and then resume: keys P and L, the menu line twice, the pause and
			// resume lines, and the menu line followed by O.
			string[][] pairs = { new string[] { "2 P", "2 L" }, new string[] { "menu", "menu" }, new string[] { "pause", "resume" }, new string[] { "menu", "2 O" } };
			foreach (string[] pair in pairs) {
				string printed = play.Run(pair[0], "100");
				// The newest dropped item is watched. While paused, its y, the level step and the
				// fire particles must all freeze, and after resuming it must fall again.
				Transform donut = play.main.GetItemList()[play.main.GetItemList().Count - 1].transform;
				float y = donut.position.y;
				int step = level.currentStep;
				string shown = play.Run("100", "show");
				Assert.False(play.player.active);
				Assert.Equal(y, donut.position.y);
				Assert.Equal(step, level.currentStep);
				Assert.Matches("ParticleFire .* paused", shown);
				Assert.Matches("music: stage. pause", printed);
				
				printed = play.Run(pair[1], "2", "show");
				Assert.True(play.player.active);
				Assert.True(donut.position.y < y);
				Assert.DoesNotMatch("ParticleFire .* paused", printed);
				// Resuming may either resume or restart the stage music, so both forms are
				// accepted.
				Assert.Matches("music: stage. (resume|play)", printed);
				play.Run("90");
			}
		}
	}
	
	[Fact]
	public void CreditsOpenAndCloseWithButtonsLockedForASecondAndAHalf () {
		using (Play play = new Play()) {
			// U on the title opens credits. Presses of A are ignored for a while, so the first two
			// close attempts leave credits open and only the one after the extra "10" closes it.
			play.Run("1", "2 U");
			Assert.Equal("credits", play.Field<string>(play.main, "currentScreen"));
			play.Run("2 A", "80", "2 A");
			Assert.Equal("credits", play.Field<string>(play.main, "currentScreen"));
			play.Run("10", "2 A");
			Assert.Equal("title", play.Field<string>(play.main, "currentScreen"));
			// O pressed right after closing credits must not start a game.
			play.Run("2", "2 O");
			Assert.Equal(MainDonutGet.STATE_TITLE, play.main.currentGameState);
		}
	}
	
	[Fact]
	public void MenuLinksOpenTheirAddressAndPagesAndScreensAreLogged () {
		using (Play play = new Play()) {
			string[] links = {
				"ShowMenuMore", "http://links.example/more-games", "title clickMoreGames",
				"ClickIxvobexLogo", "http://links.example/studio", "title clickIxvobex",
				"ClickFacebook", "http://www.facebook.com/examplestudio", "title clickFacebook",
				"ClickTwitter", "http://www.twitter.com/exampledev", "title clickTwitter",
				"ClickLinkLorvovik", "http://programmer.example", "credits clickLorvovik",
				"ClickLinkDorleto", "http://illustrator.example", "credits clickDorleto",
				"ClickLinkCryptic", "http://soundcloud.com/night-signal", "credits clickNightSignal",
				"ClickLinkMatt", "http://sam-porter.example/", "credits clickSamPorter",
				"ClickLinkOblenia", "http://museum-artist.example/", "credits clickOblenia",
				"ClickLinkEricG", "http://jordan-vale.example/", "credits clickJordanVale",
				"ClickLinkTelnevel", "http://nora-lind.example/", "credits clickTelnevel",
				"ClickLinkEricD", "http://alex-moreno.example", "credits clickAlexMoreno"
			};
			// Each triple gives a button to click, the exact address it must print on a line of
			// its own, and the analytics label it must log.
			for (int i = 0; i < links.Length; i += 3) {
				string printed = play.Run("click " + links[i]);
				Assert.Contains("url: " + links[i + 1] + "\n", printed);
				Assert.Contains("analytics: event donutget donutget " + links[i + 2] + " -1", printed);
			}
			// The more-games button clicked in the loop also logs its page.
			Assert.Contains("analytics: page title/more", play.printed);
			Assert.Contains("analytics: page title/options", play.Run("click ShowMenuOptions"));
			Assert.Contains("analytics: page title/credits", play.Run("click ShowMenuCredits"));
			Assert.Contains("analytics: page title/hiScores", play.Run("click ShowScores"));
			
			// Hiding the buy and thanks screens leads to the game over screen with a score of 0,
			// even though no game was played.
			string shown = play.Run("click HideScreenBuy", "click HideScreenThanks", "show");
			Assert.Contains("MenuScreenBuy (0.00, 2.00, -6.00) alpha: 1 clip: MenuToLeft", shown);
			Assert.Contains("MenuScreenThanks (0.00, 2.00, -6.00) alpha: 1 clip: MenuToLeft", shown);
			Assert.Contains("MenuGameOver (0.00, 2.00, -6.00) text: 0 alpha: 1 clip: MenuEnterFromRight", shown);
			Assert.Equal(MainDonutGet.STATE_GAMEOVER_SCREEN, play.main.currentGameState);
			
			// ClickPlay fades the overlay to white and ClickQuit fades it to black. After
			// ClickRestart and one "1", red is back at 1.
			play.Run("click ClickPlay", "60");
			Assert.Equal(new Color(1f, 1f, 1f, 1f), play.main.fadeOverlay.renderer.material.color);
			play.Run("click ClickQuit", "60");
			Assert.Equal(new Color(0f, 0f, 0f, 1f), play.main.fadeOverlay.renderer.material.color);
			play.Run("click ClickRestart", "1");
			Assert.Equal(1f, play.main.fadeOverlay.renderer.material.color.r);
		}
	}
	
	[Fact]
	public void DebugTextShowsTheControllerKeys () {
		using (Play play = new Play()) {
			// The debug text lists every key flag, and only left and jump are set by the dpad-left
			// and Y pad inputs.
			play.Run("1", "2 pad:DpadLeft pad:Y");
			Assert.Equal("keys >  keyDownUp: False , keyDownDown: False , keyDownLeft: True , keyDownRight: False , keyDownJump: True", play.main.debugObject.GetComponent<GUIText>().text);
		}
	}
	
	[Fact]
	public void TileShowsOneCellOfTheAtlas () {
		using (Play play = new Play()) {
			// A bare object with a Renderer and a Tile at cell 2, 1. After one step its offsets
			// must be 0.25 and 0.75 and its x scale 0.125.
			GameObject tiled = new GameObject("Tiled");
			tiled.AddComponent<Renderer>();
			Tile tile = tiled.AddComponent<Tile>();
			tile.offsetX = 2;
			tile.offsetY = 1;
			play.Run("1");
			Assert.Equal(0.25f, tiled.renderer.sharedMaterial.mainTextureOffset.x);
			Assert.Equal(0.75f, tiled.renderer.sharedMaterial.mainTextureOffset.y);
			Assert.Equal(0.125f, tiled.renderer.sharedMaterial.mainTextureScale.x);
		}
	}
}
