/*
 * Keeps one static string and returns it from GetKy, which ignores its app argument.
 */
using UnityEngine;
using System.Security.Cryptography;

public class Settings {
	
	private static string setKy = "YOUR_LICENSE_PUBLIC_KEY";
	
	public Settings () {
		
	}
	
	public static string GetKy (MainDonutGet app) {
		return setKy;
	}
}
