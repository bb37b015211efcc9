// Stand-in for the OUYA controller SDK (OuyaSDK, OuyaInput), a device that is not here. Only the
// members the game calls: the start fires the listeners for the menu button and the system's
// pause and resume, and sets the held buttons and the left stick of player 1.
using System.Collections.Generic;

public static class OuyaSDK {
	
	public enum OuyaPlayer { none, player1, player2, player3, player4 }
	
	public interface IMenuButtonUpListener {
		void OuyaMenuButtonUp ();
	}
	
	public interface IMenuAppearingListener {
		void OuyaMenuAppearing ();
	}
	
	public interface IPauseListener {
		void OuyaOnPause ();
	}
	
	public interface IResumeListener {
		void OuyaOnResume ();
	}
	
	public static List<IMenuButtonUpListener> menuButtonUpListeners = new List<IMenuButtonUpListener>();
	public static List<IMenuAppearingListener> menuAppearingListeners = new List<IMenuAppearingListener>();
	public static List<IPauseListener> pauseListeners = new List<IPauseListener>();
	public static List<IResumeListener> resumeListeners = new List<IResumeListener>();
	
	public static void registerMenuButtonUpListener (IMenuButtonUpListener listener) {
		menuButtonUpListeners.Add(listener);
	}
	
	public static void registerMenuAppearingListener (IMenuAppearingListener listener) {
		menuAppearingListeners.Add(listener);
	}
	
	public static void registerPauseListener (IPauseListener listener) {
		pauseListeners.Add(listener);
	}
	
	public static void registerResumeListener (IResumeListener listener) {
		resumeListeners.Add(listener);
	}
}

public enum OuyaAxis { LS }

public enum OuyaButton { O, U, Y, A, SYSTEM, DpadUp, DpadDown, DpadLeft, DpadRight }

public enum DeadzoneType { Scaled }

public static class OuyaInput {
	
	public static HashSet<OuyaButton> held = new HashSet<OuyaButton>();
	public static float stickX;
	private static HashSet<OuyaButton> last = new HashSet<OuyaButton>();
	private static HashSet<OuyaButton> down = new HashSet<OuyaButton>();
	private static HashSet<OuyaButton> up = new HashSet<OuyaButton>();
	private static float deadzone;
	
	public static void SetContinuousScanning (bool scan) {
	}
	
	public static void SetDeadzone (DeadzoneType type, float radius) {
		deadzone = radius;
	}
	
	public static void SetTriggerThreshold (float threshold) {
	}
	
	/// <summary>The buttons that went down or up since the last call.</summary>
	public static void UpdateControllers () {
		down = new HashSet<OuyaButton>(held);
		down.ExceptWith(last);
		up = new HashSet<OuyaButton>(last);
		up.ExceptWith(held);
		last = new HashSet<OuyaButton>(held);
	}
	
	/// <summary>A scaled dead zone: nothing inside it, then 0 to 1 over the rest.</summary>
	public static float GetAxis (OuyaAxis axis, OuyaSDK.OuyaPlayer player) {
		float size = System.Math.Abs(stickX);
		if (size <= deadzone) {
			return 0f;
		}
		return System.Math.Sign(stickX) * (size - deadzone) / (1f - deadzone);
	}
	
	public static bool GetButtonDown (OuyaButton button, OuyaSDK.OuyaPlayer player) {
		return down.Contains(button);
	}
	
	public static bool GetButtonUp (OuyaButton button, OuyaSDK.OuyaPlayer player) {
		return up.Contains(button);
	}
	
	public static void Reset () {
		held.Clear();
		last.Clear();
		down.Clear();
		up.Clear();
		stickX = 0f;
		OuyaSDK.menuButtonUpListeners.Clear();
		OuyaSDK.menuAppearingListeners.Clear();
		OuyaSDK.pauseListeners.Clear();
		OuyaSDK.resumeListeners.Clear();
	}
}
