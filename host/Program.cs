using System;
using UnityEngine;

/// <summary>
/// Starts the game: builds the scene, then reads input commands from standard input. The one
/// argument, if given, is the PlayerPrefs file.
/// </summary>
public static class Program {
	
	public static void Main (string[] args) {
		Scene scene = Scene.Build(args.Length > 0 ? args[0] : PlayerPrefs.path);
		string line;
		while ((line = Console.ReadLine()) != null) {
			scene.Run(line);
		}
	}
}
