/*
 * Builds a fresh game scene on the shared static engine and then drives it from text commands.
 * Build clears the engine and input state, points PlayerPrefs at the given file and registers the
 * builders that Resources.Load returns. It then makes each top-level object inactive, attaches its
 * components and wires it into the MainDonutGet fields, some of them by reflection. Only at the
 * end does it activate the top-level objects, so no Awake runs before those references are set.
 * Run takes one command per call, and every line that is not blank or a # comment ends with
 * Engine.DestroyPending.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start's part of the engine: lays out the scene the engine would load, registers the
/// prefabs that Resources.Load hands out, and runs the input commands a line at a time.
/// </summary>
public class Scene {
	
	/// <summary>
	/// Set by Build; Show reads its currentGameState and GetDonutCount for the header line.
	/// </summary>
	public MainDonutGet main;
	
	/// <summary>
	/// Pairs of button object name and the function it sends to Main. Each even entry must also be
	/// a public field of MainDonutGet, or GetField returns null and Build fails with an exception.
	/// </summary>
	private static string[] waypointButtons = {
		"ButtonTitlePlay", "StartGame", "ButtonTitleCredits", "ClickTitleCredits", "ButtonCreditsBack", "ClickCreditsBack",
		"ButtonGamePause", "PauseGame", "ButtonPauseResume", "ResumeGame", "ButtonPauseRestart", "RestartGame",
		"ButtonPauseQuit", "QuitFromPause", "ButtonGameoverRestart", "RestartGame", "ButtonGameoverQuit", "QuitFromGameOver"
	};
	
	/// <summary>
	/// Each of these buttons is named after the function it sends, so "click ClickPlay" sends
	/// ClickPlay to Main.
	/// </summary>
	private static string[] menuButtons = {
		"ClickPlay", "ClickQuit", "ClickRestart", "ShowMenuOptions", "ShowMenuCredits", "ShowMenuMore", "ShowScores",
		"ClickIxvobexLogo", "ClickFacebook", "ClickTwitter", "ClickLinkLorvovik", "ClickLinkDorleto", "ClickLinkCryptic",
		"ClickLinkMatt", "ClickLinkOblenia", "ClickLinkEricG", "ClickLinkTelnevel", "ClickLinkEricD", "HideScreenBuy", "HideScreenThanks"
	};
	
	/// <summary>A fresh scene, with PlayerPrefs kept in the given file.</summary>
	public static Scene Build (string prefsPath) {
		// Reset clears the prefab registry and the cached PlayerPrefs values, so the path and the
		// registrations must come after it; values are read lazily from the new path on first use.
		Engine.Reset();
		OuyaInput.Reset();
		PlayerPrefs.path = prefsPath;
		RegisterPrefabs();
		
		Scene scene = new Scene();
		// A root object from Make is inactive, so the AddComponent calls below do not trigger
		// Awake yet.
		GameObject mainObject = Make("Main", null, 0f, 0f, 0f);
		MainDonutGet game = mainObject.AddComponent<MainDonutGet>();
		scene.main = game;
		
		game.soundObject = Make("Sound", null, 0f, 0f, 0f);
		SoundController sound = game.soundObject.AddComponent<SoundController>();
		// SoundController finds these by name, so the game's PlaySound and PlayMusic names must
		// match them; the donut clips play in this order.
		sound.clips = Clips("land", "debris", "title", "stage1", "stage2", "stage3");
		sound.donutClips = Clips("donut1", "donut2", "donut3", "donut4", "donut5");
		
		game.camera = Make("Camera", null, 0f, 2f, -10f);
		game.fadeOverlay = Make("FadeOverlay", null, 0f, 2f, -9f);
		game.fadeOverlay.AddComponent<Renderer>();
		game.fireOverlay = Make("FireOverlay", null, 0f, 2f, -8f);
		game.fireOverlay.AddComponent<Renderer>();
		game.layerItems = Make("LayerItems", null, 0f, 0f, 0f);
		game.layerActors = Make("LayerActors", null, 0f, 0f, 0f);
		game.donutsGettedLabel = Make("DonutsGettedLabel", null, 0f, 4f, -5f).AddComponent<UILabel>();
		game.debugObject = Make("Debug", null, 0f, 5f, -5f);
		game.debugObject.AddComponent<GUIText>();
		
		game.menuBGPanel = Menu("MenuBGPanel");
		game.menuGameMenu = Menu("MenuGameMenu");
		game.menuScreenBuy = Menu("MenuScreenBuy");
		game.menuScreenThanks = Menu("MenuScreenThanks");
		game.menuGameOver = Menu("MenuGameOver");
		game.menuGameOver.AddComponent<ScreenGameOver>().scoreLabel = game.menuGameOver.AddComponent<UILabel>();
		
		// Steps by two through the name and function pairs, so the array length must stay even.
		for (int i = 0; i < waypointButtons.Length; i += 2) {
			GameObject button = Button(waypointButtons[i], waypointButtons[i + 1], mainObject);
			typeof(MainDonutGet).GetField(waypointButtons[i]).SetValue(game, button);
		}
		foreach (string handler in menuButtons) {
			Button(handler, handler, mainObject);
		}
		
		// The overlays start hidden; the game shows them.
		foreach (GameObject obj in Engine.objects.ToArray()) {
			if (obj.transform.parent == null && obj != game.fadeOverlay && obj != game.fireOverlay) {
				obj.active = true;
			}
		}
		return scene;
	}
	
	/// <summary>A new object; one without a parent starts inactive, so it wakes once it is set up.</summary>
	private static GameObject Make (string name, GameObject parent, float x, float y, float z) {
		GameObject obj = new GameObject(name);
		if (parent == null) {
			obj.active = false;
		}
		else {
			// The parent is set before localPosition, because the parent setter keeps the world
			// position; the coordinates below are therefore relative to the parent.
			obj.transform.parent = parent.transform;
		}
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}
	
	private static AudioClip[] Clips (params string[] names) {
		return Array.ConvertAll(names, delegate (string clipName) { return new AudioClip(clipName); });
	}
	
	private static GameObject Menu (string name) {
		GameObject menu = Make(name, null, 0f, 2f, -6f);
		menu.AddComponent<Renderer>();
		menu.AddComponent<Animation>();
		return menu;
	}
	
	/// <summary>
	/// Every button is a root object with its own collider-free body; "click NAME" sends OnClick
	/// here, and UIButtonMessage passes functionName on to Main.
	/// </summary>
	private static GameObject Button (string name, string functionName, GameObject target) {
		UIButtonMessage button = Make(name, null, 0f, 0f, -6f).AddComponent<UIButtonMessage>();
		button.target = target;
		button.functionName = functionName;
		return button.gameObject;
	}
	
	/// <summary>
	/// All animations of one object share a single Tile. An animation loops only when it has no end
	/// message, so getUp plays frames 32 to 37 once and then sends AnimationReturn.
	/// </summary>
	private static void Animate (GameObject obj, string name, int firstFrame, int frameCount, string endMessage) {
		if (!obj.GetComponent<Tile>()) {
			obj.AddComponent<Tile>();
		}
		SpriteAnimation animation = obj.AddComponent<SpriteAnimation>();
		animation.name = name;
		animation.firstFrame = firstFrame;
		animation.frameCount = frameCount;
		animation.loop = endMessage == null;
		animation.endMessage = endMessage;
	}
	
	/// <summary>
	/// The "item" tag and the collider box make donuts and debris visible to FindGameObjectsWithTag
	/// and Physics.Raycast.
	/// </summary>
	private static GameObject Item (string name, Vector3 box) {
		GameObject item = Make(name, null, 0f, 0f, 0f);
		item.tag = "item";
		item.AddComponent<Collider>().size = box;
		return item;
	}
	
	private static void RegisterPrefabs () {
		foreach (string plain in new string[] { "MainTitle", "DonutCollectPrefab" }) {
			// Copies the loop value into a local that each builder delegate captures, so each
			// prefab keeps its own name.
			string name = plain;
			Resources.Register(name, delegate {
				GameObject obj = Make(name, null, 0f, 0f, 0f);
				obj.AddComponent<Renderer>();
				return obj;
			});
		}
		// The children get a parent, so they stay active themselves and wake when Instantiate
		// activates the whole set.
		Resources.Register("MainGameSet", delegate {
			GameObject set = Make("MainGameSet", null, 0f, 0f, 0f);
			foreach (string shop in new string[] { "Shop", "Shop2", "Shop3" }) {
				Make(shop, set, 0f, 3f, 1f).AddComponent<Renderer>();
			}
			Make("ParticleFire", set, 0f, 4f, 0.5f).AddComponent<ParticleSystem>();
			Make("ParticleSmoke", set, 0f, 5f, 0.5f).AddComponent<ParticleSystem>();
			
			// Standing at y 1, the player's hit points (y 0.5 and 1.5) meet the donuts falling
			// to the ground at 0.5.
			GameObject body = Make("PlayerMesh", set, 0f, 1f, -2f);
			body.AddComponent<Renderer>();
			Player player = body.AddComponent<Player>();
			Animate(body, "stand", 0, 1, null);
			Animate(body, "walk", 8, 4, null);
			Animate(body, "jumpUp", 16, 1, null);
			Animate(body, "jumpDown", 17, 1, null);
			Animate(body, "fall", 24, 2, null);
			Animate(body, "getUp", 32, 6, "AnimationReturn");
			
			GameObject head = Make("PlayerHead", body, 0f, 0.6f, -0.01f);
			head.AddComponent<Renderer>();
			head.AddComponent<PlayerHead>();
			Animate(head, "standFace", 40, 4, "AnimationComplete");
			Animate(head, "walkFace", 44, 4, "AnimationComplete");
			Animate(head, "jumpUpFace", 48, 4, "AnimationComplete");
			Animate(head, "jumpDownFace", 52, 4, "AnimationComplete");
			player.playerHead = head;
			return set;
		});
		for (int i = 1; i <= 5; i++) {
			// Declared inside the loop so each delegate captures its own name; capturing i instead
			// would give every builder the final value 6.
			string name = "Donut" + i;
			Resources.Register(name, delegate {
				GameObject donut = Item(name, new Vector3(0.96f, 0.6f, 0.6f));
				donut.AddComponent<Renderer>();
				donut.AddComponent<Donut>();
				return donut;
			});
		}
		for (int i = 1; i <= 4; i++) {
			string name = "Debris" + i;
			Resources.Register(name, delegate {
				GameObject debris = Item(name, new Vector3(0.96f, 0.6f, 0.6f));
				GameObject body = Make("Body", debris, 0f, 0f, 0f);
				body.AddComponent<Renderer>();
				debris.AddComponent<Debris>().body = body;
				return debris;
			});
		}
		// Registered as DonutCountPrefab while the object is named DonutCount; Instantiate renames
		// the copy to "DonutCountPrefab(Clone)" anyway.
		Resources.Register("DonutCountPrefab", delegate {
			GameObject count = Make("DonutCount", null, 0f, 0f, 0f);
			count.AddComponent<Renderer>();
			count.AddComponent<DonutCount>().label = count.AddComponent<UILabel>();
			return count;
		});
	}
	
	/// <summary>
	/// One command: "N [input...]" runs N frames with the inputs held, "menu", "pause", "resume"
	/// come from the controller and the system, "click NAME" taps a button, "show" prints the screen.
	/// </summary>
	public void Run (string line) {
		// Splits on spaces and tabs with empty entries dropped, so runs of whitespace between
		// words are harmless.
		string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		int frames;
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return;
		}
		// For example, "30 RightArrow pad:O" holds both inputs for 30 frames, half a second at
		// 1/60 s each. "0 A" runs no frame and only clears the inputs.
		if (int.TryParse(words[0], out frames)) {
			for (int i = 1; i < words.Length; i++) {
				Hold(words[i]);
			}
			for (int i = 0; i < frames; i++) {
				Engine.Frame();
			}
			// Clears everything held, so each command starts from no input. The next
			// OuyaInput.UpdateControllers call therefore reports the released pad buttons as up.
			Input.held.Clear();
			Input.touches.Clear();
			OuyaInput.held.Clear();
			OuyaInput.stickX = 0f;
		}
		else if (words[0] == "menu") {
			// ToArray so that a listener may register or remove listeners while it is being
			// called.
			foreach (OuyaSDK.IMenuButtonUpListener listener in OuyaSDK.menuButtonUpListeners.ToArray()) {
				listener.OuyaMenuButtonUp();
			}
		}
		else if (words[0] == "pause") {
			foreach (OuyaSDK.IPauseListener listener in OuyaSDK.pauseListeners.ToArray()) {
				listener.OuyaOnPause();
			}
		}
		else if (words[0] == "resume") {
			foreach (OuyaSDK.IResumeListener listener in OuyaSDK.resumeListeners.ToArray()) {
				listener.OuyaOnResume();
			}
		}
		else if (words[0] == "click" && words.Length > 1 && GameObject.Find(words[1])) {
			GameObject.Find(words[1]).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
		else if (words[0] == "show") {
			Show();
		}
		else {
			Console.WriteLine("unknown: " + line);
		}
		// An event is handled within a frame, so what it destroys is gone before the next one.
		Engine.DestroyPending();
	}
	
	/// <summary>
	/// Invariant culture makes "0.5" parse the same in every locale. Malformed text throws, and
	/// nothing in Run or Main catches it.
	/// </summary>
	private static float Number (string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// Prefixes choose the device: "pad:O", "stick:-0.5", "touch:x,y,dx,dy", and anything else is a
	/// KeyCode name. An unknown name makes Enum.Parse throw, and a touch with fewer than four
	/// numbers throws too.
	/// </summary>
	private static void Hold (string input) {
		if (input.StartsWith("pad:")) {
			OuyaInput.held.Add((OuyaButton)Enum.Parse(typeof(OuyaButton), input.Substring(4)));
		}
		else if (input.StartsWith("stick:")) {
			OuyaInput.stickX = Number(input.Substring(6));
		}
		else if (input.StartsWith("touch:")) {
			string[] n = input.Substring(6).Split(',');
			Touch touch = new Touch();
			// Every held touch is reported as Moved on each frame, with the same position and
			// delta.
			touch.phase = TouchPhase.Moved;
			touch.position = new Vector2(Number(n[0]), Number(n[1]));
			touch.deltaPosition = new Vector2(Number(n[2]), Number(n[3]));
			Input.touches.Add(touch);
		}
		else {
			Input.held.Add((KeyCode)Enum.Parse(typeof(KeyCode), input));
		}
	}
	
	/// <summary>The state and count, then a line for each active object that shows something.</summary>
	public void Show () {
		Console.WriteLine("state: " + main.currentGameState + " donuts: " + main.GetDonutCount());
		// Objects are listed in creation order.
		foreach (GameObject obj in Engine.objects) {
			UILabel label = obj.GetComponent<UILabel>();
			GUIText text = obj.GetComponent<GUIText>();
			ParticleSystem particles = obj.GetComponent<ParticleSystem>();
			Animation animation = obj.GetComponent<Animation>();
			// Skips inactive objects and any object without a renderer, label, text or particles;
			// an Animation alone does not make an object listed.
			if (!obj.activeInHierarchy || !(obj.renderer || label || text || particles)) {
				continue;
			}
			string shown = obj.name + " " + obj.transform.position;
			if (label) {
				shown += " text: " + label.text;
			}
			if (text) {
				shown += " text: " + text.text;
			}
			foreach (SpriteAnimation sprite in obj.GetComponents<SpriteAnimation>()) {
				if (sprite.isPlaying) {
					shown += " anim: " + sprite.name;
				}
			}
			if (obj.renderer) {
				// Reads sharedMaterial, which Renderer.material replaces with the renderer's own
				// copy on first use, so fades done through material show here. With "0.##", 0.5
				// prints as 0.5 and 1 prints as 1.
				shown += " alpha: " + obj.renderer.sharedMaterial.color.a.ToString("0.##", CultureInfo.InvariantCulture);
			}
			if (particles) {
				// "paused" follows the rate while ParticleSystem.Pause is in effect, until Play is
				// called.
				shown += " rate: " + particles.emissionRate + (particles.isPlaying ? "" : " paused");
			}
			if (animation && animation.lastPlayed != null) {
				shown += " clip: " + animation.lastPlayed;
			}
			Console.WriteLine(shown);
		}
	}
}
