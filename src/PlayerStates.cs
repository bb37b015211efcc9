/*
 * Holds the player state strings. Player stores one in playerState and passes the same strings to
 * PlayAnimation, and string == compares contents, not references.
 */
using UnityEngine;

public partial class Player {
public static class PlayerStates {
	
	public static string SPAWN = "spawn";
	public static string STAND = "stand";
	public static string TIRED = "tired";
	public static string WALK = "walk";
	public static string HURT = "hurt";
	public static string FALL = "fall";
	public static string GETUP = "getUp";
	public static string JUMP_UP = "jumpUp";
	public static string JUMP_DOWN = "jumpDown";
	public static string DASH = "dash";
	public static string DOWN_THRUST = "downThrust";
}
}
