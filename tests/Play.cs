using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh scene and PlayerPrefs file, run as the start runs it, with what it prints.</summary>
public class Play : IDisposable {
	
	public Scene scene;
	public string prefs = Path.GetTempFileName();
	private StringWriter output = new StringWriter();
	private TextWriter console = Console.Out;
	
	public Play (string savedPrefs = "") {
		File.WriteAllText(prefs, savedPrefs);
		Console.SetOut(output);
		scene = Scene.Build(prefs);
	}
	
	public MainDonutGet main {
		get { return scene.main; }
	}
	
	/// <summary>Runs the commands and gives what they printed.</summary>
	public string Run (params string[] lines) {
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines) {
			scene.Run(line);
		}
		return output.ToString().Substring(start);
	}
	
	public string printed {
		get { return output.ToString(); }
	}
	
	/// <summary>Runs frames until the test holds, at most the given number.</summary>
	public void Until (System.Func<bool> test, int frames = 1200) {
		for (int i = 0; i < frames && !test(); i++) {
			scene.Run("1");
		}
		Assert.True(test());
	}
	
	public void Finish () {
		Until(delegate { return main.currentGameState == MainDonutGet.STATE_GAMEOVER_SCREEN; });
	}
	
	public T Field<T> (object target, string name) {
		return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
	}
	
	public Player player {
		get { return GameObject.Find("PlayerMesh").GetComponent<Player>(); }
	}
	
	public void Dispose () {
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
