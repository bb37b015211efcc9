// Stand-in for the Unity engine (UnityEngine), which is not here and which no registry serves.
// Only the members the game's scripts call, plus what the start program needs to lay out a scene
// and run it: objects and components, messages, coroutines, destroy, the hierarchy, transforms,
// raycasts against box colliders, materials, resources, input, PlayerPrefs in a file and a fixed
// 1/60 s frame loop (Engine.Frame). Nothing is drawn; audio, URLs and logs print one line a call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;
		
		public static implicit operator bool (Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}
		
		public static bool operator == (Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}
		
		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}
		
		/// <summary>
		/// Only prefabs that the start registered with Resources can be copied: their builder makes
		/// a fresh inactive hierarchy, which is placed and then woken.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only a Prefab can be cloned; any other Object makes the cast throw, unlike Unity,
			// which copies any object.
			Prefab prefab = (Prefab)original;
			GameObject copy = prefab.build();
			copy.name = prefab.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.active = true;
			return copy;
		}
		
		public static void Destroy (Object obj) {
			Engine.pending.Add(obj);
		}
	}
	
	/// <summary>What Resources.Load hands back for a prefab that the start registered.</summary>
	public class Prefab : Object {
		public Func<GameObject> build;
	}
	
	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		private bool self = true;
		
		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}
		
		public bool active {
			get { return self; }
			set {
				self = value;
				Engine.Wake(this);
			}
		}
		
		public bool activeInHierarchy {
			get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		
		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}
		
		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}
		
		public Component AddComponent (string className) {
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				foreach (Type type in assembly.GetTypes()) {
					if (type.Name == className && typeof(Component).IsAssignableFrom(type)) {
						return AddComponent(type);
					}
				}
			}
			return null;
		}
		
		private Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Wake(this);
			return component;
		}
		
		public T GetComponent<T> () where T : Component {
			T[] found = GetComponents<T>();
			return found.Length > 0 ? found[0] : null;
		}
		
		public T[] GetComponents<T> () where T : Component {
			List<T> found = new List<T>();
			foreach (Component component in components) {
				if (component is T && !component.destroyed) {
					found.Add((T)component);
				}
			}
			return found.ToArray();
		}
		
		/// <summary>
		/// Calls the method on every component that has it; one without parameters is called
		/// without the value, and one that returns IEnumerator runs as a coroutine.
		/// </summary>
		public void SendMessage (string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component component in components.ToArray()) {
				received |= Engine.Call(component, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}
		
		public static GameObject Find (string name) {
			foreach (GameObject obj in Engine.objects) {
				if (obj.name == name && obj.activeInHierarchy) {
					return obj;
				}
			}
			return null;
		}
		
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.FindAll(delegate (GameObject obj) { return obj.tag == tag && obj.activeInHierarchy; }).ToArray();
		}
	}
	
	public class Component : Object {
		public GameObject gameObject;
		
		public Transform transform {
			get { return gameObject.transform; }
		}
		
		public Renderer renderer {
			get { return gameObject.renderer; }
		}
		
		public bool active {
			get { return gameObject.active; }
			set { gameObject.active = value; }
		}
		
		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}
	
	public class Behaviour : Component {
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal int stops;
		
		/// <summary>
		/// Runs the routine at once up to its first yield, as Unity does, but returns nothing,
		/// unlike Unity's Coroutine handle.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Step(new Engine.Routine { owner = this, routine = routine, stops = stops });
		}
		
		/// <summary>Ends this behaviour's coroutines, one that is running included, at its next yield.</summary>
		public void StopAllCoroutines () {
			stops++;
		}
	}
	
	public sealed class Transform : Component {
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		private Quaternion localRotation = Quaternion.identity;
		
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 keepPosition = position;
				Quaternion keepRotation = rotation;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = keepPosition;
				rotation = keepRotation;
			}
		}
		
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		
		/// <summary>
		/// Only a setter; unlike Unity, the current angles cannot be read back.
		/// </summary>
		public Vector3 eulerAngles {
			set { rotation = Quaternion.Euler(value); }
		}
		
		/// <summary>Moves in the object's own rotated space, as the engine does, unless told World.</summary>
		public void Translate (Vector3 translation, Space relativeTo = Space.Self) {
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}
		
		public void Rotate (float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z));
		}
	}
	
	public struct Vector2 {
		public float x, y;
		
		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3 {
		public float x, y, z;
		public static Vector3 forward = new Vector3(0f, 0f, 1f);
		
		public Vector3 (float x, float y, float z = 0f) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		
		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		
		public override string ToString () {
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}
	
	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity = new Quaternion { w = 1f };
		
		/// <summary>Rotates about z, then x, then y, in degrees, as the engine does.</summary>
		public static Quaternion Euler (Vector3 euler) {
			return Axis(0f, euler.y, 0f) * Axis(euler.x, 0f, 0f) * Axis(0f, 0f, euler.z);
		}
		
		private static Quaternion Axis (float ax, float ay, float az) {
			float half = (ax + ay + az) * (float)Math.PI / 360f;
			float s = (float)Math.Sin(half);
			return new Quaternion { x = ax != 0f ? s : 0f, y = ay != 0f ? s : 0f, z = az != 0f ? s : 0f, w = (float)Math.Cos(half) };
		}
		
		public static Quaternion Inverse (Quaternion q) {
			return new Quaternion { x = -q.x, y = -q.y, z = -q.z, w = q.w };
		}
		
		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion {
				w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
				x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w
			};
		}
		
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion { x = v.x, y = v.y, z = v.z } * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}
	
	public struct Color {
		public float r, g, b, a;
		
		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
	
	public static class Mathf {
		public static float Clamp (float value, float min, float max) {
			return value < min ? min : (value > max ? max : value);
		}
	}
	
	public static class Random {
		/// <summary>
		/// Seeded with 1 and reseeded by Engine.Reset, so every run gives the same sequence, unlike
		/// Unity, which seeds differently at startup.
		/// </summary>
		internal static System.Random source = new System.Random(1);
		
		public static float value {
			get { return (float)source.NextDouble(); }
		}
	}
	
	public class Material : Object {
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);
		
		internal Material () {
		}
		
		public Material (Material source) {
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}
	
	public class Renderer : Component {
		public Material sharedMaterial = new Material();
		private bool ownCopy;
		
		/// <summary>The first read gives this renderer its own copy of the shared material.</summary>
		public Material material {
			get {
				if (!ownCopy) {
					sharedMaterial = new Material(sharedMaterial);
					ownCopy = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				ownCopy = true;
			}
		}
	}
	
	/// <summary>A box of the given size, centred on the object and lined up with the world axes.</summary>
	public class Collider : Component {
		public bool enabled = true;
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}
	
	public struct RaycastHit {
		public Collider collider;
	}
	
	public static class Physics {
		/// <summary>
		/// Tests only axis-aligned boxes centred on the object, ignoring rotation and scale, unlike
		/// Unity's BoxCollider, which turns with its object.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach (GameObject obj in Engine.objects) {
				foreach (Collider box in obj.GetComponents<Collider>()) {
					if (!box.enabled || !obj.activeInHierarchy) {
						continue;
					}
					Vector3 c = obj.transform.position;
					// enter starts at 0, so a ray that begins inside a box hits it at distance 0,
					// unlike Unity, which ignores colliders that contain the origin.
					float enter = 0f, exit = nearest;
					float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z };
					float[] d = { direction.x, direction.y, direction.z };
					float[] h = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
					for (int i = 0; i < 3 && enter <= exit; i++) {
						if (d[i] == 0f) {
							if (Math.Abs(o[i]) > h[i]) {
								enter = exit + 1f;
							}
							continue;
						}
						float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
						enter = Math.Max(enter, Math.Min(t1, t2));
						exit = Math.Min(exit, Math.Max(t1, t2));
					}
					if (enter <= exit && (hitInfo.collider == null || enter < nearest)) {
						nearest = enter;
						hitInfo.collider = box;
					}
				}
			}
			return hitInfo.collider != null;
		}
	}
	
	public class ParticleSystem : Component {
		public float emissionRate;
		public bool isPlaying = true;
		
		public void Play () {
			isPlaying = true;
		}
		
		public void Pause () {
			isPlaying = false;
		}
	}
	
	public class AnimationState {
		public string name;
		public float time;
	}
	
	/// <summary>Keeps the clip it last played; nothing moves.</summary>
	public class Animation : Behaviour, IEnumerable {
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string lastPlayed;
		
		public AnimationState this[string clip] {
			get {
				if (!states.ContainsKey(clip)) {
					states[clip] = new AnimationState { name = clip };
				}
				return states[clip];
			}
		}
		
		/// <summary>
		/// Records the name and returns true even for a clip that was never added, unlike Unity,
		/// which returns false for an unknown clip.
		/// </summary>
		public bool Play (string clip, PlayMode mode = PlayMode.StopSameLayer) {
			lastPlayed = this[clip].name;
			return true;
		}
		
		public IEnumerator GetEnumerator () {
			return states.Values.GetEnumerator();
		}
	}
	
	public enum PlayMode { StopSameLayer, StopAll }
	
	public class GUIText : Component {
		public string text;
	}
	
	public class TextAsset : Object {
		public string text;
	}
	
	public static class Resources {
		internal static Dictionary<string, Prefab> prefabs = new Dictionary<string, Prefab>();
		
		public static void Register (string path, Func<GameObject> build) {
			prefabs[path] = new Prefab { name = path, build = build };
		}
		
		/// <summary>A registered prefab, else a text asset from the Resources folder beside the program.</summary>
		public static Object Load (string path, Type type = null) {
			if (prefabs.ContainsKey(path)) {
				return prefabs[path];
			}
			// The type argument is ignored. A missing Resources folder makes Directory.GetFiles
			// throw, unlike Unity, which returns null.
			string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*");
			return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
		}
		
		public static void UnloadUnusedAssets () {
		}
	}
	
	public class AudioClip : Object {
		public AudioClip (string name) {
			this.name = name;
		}
	}
	
	public class AudioSource : Component {
		public AudioClip clip;
		private bool paused;
		
		public void PlayOneShot (AudioClip sound, float volume) {
			Console.WriteLine("sound: " + sound.name + " " + volume);
		}
		
		public void Play () {
			Console.WriteLine("music: " + clip.name + (paused ? " resume" : " play"));
			paused = false;
		}
		
		public void Stop () {
			if (clip != null) {
				Console.WriteLine("music: " + clip.name + " stop");
			}
			paused = false;
		}
		
		public void Pause () {
			Console.WriteLine("music: " + clip.name + " pause");
			paused = true;
		}
	}
	
	public static class Time {
		public static float deltaTime = 1f / 60f;
	}
	
	public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow, Space, O, U, Y, A, P, L }
	
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	
	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}
	
	/// <summary>The start sets what is held for the frames it runs.</summary>
	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static List<Touch> touches = new List<Touch>();
		public static Vector3 acceleration;
		
		public static bool GetKey (KeyCode key) {
			return held.Contains(key);
		}
		
		public static int touchCount {
			get { return touches.Count; }
		}
		
		public static Touch GetTouch (int index) {
			return touches[index];
		}
	}
	
	public static class Screen {
		public static int width = 1280;
		public static int sleepTimeout;
	}
	
	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
	
	public enum RuntimePlatform { LinuxPlayer, Android }
	
	public static class Application {
		public static int targetFrameRate;
		public static bool isEditor = false;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		
		public static void OpenURL (string url) {
			Console.WriteLine("url: " + url);
		}
	}
	
	/// <summary>Integers kept as key=value lines in a file, so that they last from one run to the next.</summary>
	public static class PlayerPrefs {
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		internal static Dictionary<string, int> values;
		
		private static Dictionary<string, int> Values () {
			if (values == null) {
				values = new Dictionary<string, int>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						string[] pair = line.Split('=');
						// A line without "=" makes pair[1] throw, and a value that is not an
						// integer makes int.Parse throw.
						values[pair[0]] = int.Parse(pair[1]);
					}
				}
			}
			return values;
		}
		
		public static bool HasKey (string key) {
			return Values().ContainsKey(key);
		}
		
		public static int GetInt (string key) {
			int value;
			Values().TryGetValue(key, out value);
			return value;
		}
		
		public static void SetInt (string key, int value) {
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) {
				lines.Add(pair.Key + "=" + pair.Value);
			}
			// Rewrites the whole file on each SetInt, unlike Unity, which writes on
			// PlayerPrefs.Save or when the application quits.
			File.WriteAllLines(path, lines);
		}
	}
	
	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine("log: " + message);
		}
	}
	
	public static class GL {
		public static void InvalidateState () {
		}
	}
	
	public class ExecuteInEditMode : Attribute {
	}
	
	public class WaitForSeconds {
		public float seconds;
		
		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
	
	public class WaitForFixedUpdate {
	}
	
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	
	public enum Space { World, Self }
	
	/// <summary>
	/// The engine's part: wakes components, sends messages and runs one frame a call to Frame:
	/// Start, FixedUpdate, coroutines waiting for it, Update, other coroutines, then destroys.
	/// </summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pending = new List<Object>();
		private static List<Routine> routines = new List<Routine>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static float time;
		private static int frame;
		
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
			public bool waitsForFixedUpdate;
			public int yieldFrame;
			public int stops;
		}
		
		/// <summary>Back to an empty scene, with PlayerPrefs read again from PlayerPrefs.path.</summary>
		public static void Reset () {
			objects.Clear();
			pending.Clear();
			routines.Clear();
			Resources.prefabs.Clear();
			Input.held.Clear();
			Input.touches.Clear();
			PlayerPrefs.values = null;
			Random.source = new System.Random(1);
			time = 0f;
			frame = 0;
		}
		
		/// <summary>
		/// Sends only Awake on activation; unlike Unity, OnEnable and OnDisable are never sent.
		/// </summary>
		internal static void Wake (GameObject obj) {
			if (!obj.activeInHierarchy) {
				return;
			}
			foreach (Component component in obj.components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.awoken && obj.activeInHierarchy) {
					behaviour.awoken = true;
					Call(behaviour, "Awake", null);
				}
			}
			foreach (Transform child in obj.transform.children.ToArray()) {
				Wake(child.gameObject);
			}
		}
		
		/// <summary>Calls a method found by name, private ones included; false where there is none.</summary>
		internal static bool Call (Component target, string methodName, object value) {
			string key = target.GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type type = target.GetType(); method == null && type != null; type = type.BaseType) {
					method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), delegate (MethodInfo m) { return m.Name == methodName; });
				}
				methods[key] = method;
			}
			if (method == null) {
				return false;
			}
			object result;
			try {
				result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e) {
				Console.WriteLine("exception: " + e.InnerException);
				return true;
			}
			if (result is IEnumerator && target is MonoBehaviour) {
				((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			}
			return true;
		}
		
		internal static void Step (Routine r) {
			bool more;
			try {
				more = r.routine.MoveNext();
			}
			catch (Exception e) {
				Console.WriteLine("exception: " + e);
				return;
			}
			if (!more || r.stops != r.owner.stops) {
				return;
			}
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			// The 0.0001 s margin lets a wait finish even when the float time, summed 1/60 at a
			// time, lands just short of it. WaitForSeconds(0.5) still resumes after 30 frames.
			r.resumeAt = time + (wait != null ? wait.seconds : 0f) - 0.0001f;
			r.waitsForFixedUpdate = r.routine.Current is WaitForFixedUpdate;
			r.yieldFrame = frame;
			routines.Add(r);
		}
		
		private static void Resume (bool fixedUpdatePhase) {
			foreach (Routine r in routines.ToArray()) {
				if (!r.owner || r.stops != r.owner.stops) {
					routines.Remove(r);
				}
				else if (r.yieldFrame != frame && r.waitsForFixedUpdate == fixedUpdatePhase && time >= r.resumeAt) {
					routines.Remove(r);
					Step(r);
				}
			}
		}
		
		private static void Send (string methodName, bool startedOnly) {
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject obj in objects.ToArray()) {
				live.AddRange(obj.GetComponents<MonoBehaviour>());
			}
			foreach (MonoBehaviour behaviour in live) {
				if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.started == startedOnly) {
					if (!startedOnly) {
						behaviour.started = true;
					}
					Call(behaviour, methodName, null);
				}
			}
		}
		
		public static void Frame () {
			frame++;
			time += Time.deltaTime;
			Send("Start", false);
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on its own
			// timestep, zero or several times per frame.
			Send("FixedUpdate", true);
			Resume(true);
			Send("Update", true);
			Resume(false);
			DestroyPending();
		}
		
		/// <summary>The end of a frame: the destroys asked for since the last one.</summary>
		public static void DestroyPending () {
			while (pending.Count > 0) {
				Object obj = pending[0];
				pending.RemoveAt(0);
				Remove(obj);
			}
		}
		
		private static void Remove (Object obj) {
			if (!obj) {
				return;
			}
			GameObject gameObj = obj as GameObject;
			if (gameObj != null) {
				foreach (Transform child in gameObj.transform.children.ToArray()) {
					Remove(child.gameObject);
				}
				foreach (Component component in gameObj.components.ToArray()) {
					Remove(component);
				}
				gameObj.transform.parent = null;
				objects.Remove(gameObj);
				gameObj.destroyed = true;
				return;
			}
			Component removed = (Component)obj;
			removed.destroyed = true;
			if (removed is MonoBehaviour) {
				Call(removed, "OnDestroy", null);
			}
			removed.gameObject.components.Remove(removed);
		}
	}
}
