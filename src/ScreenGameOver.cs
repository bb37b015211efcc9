using UnityEngine;

/// <summary>
/// The game-over screen: shows the game's score on its label.
/// </summary>
public class ScreenGameOver : MonoBehaviour {
	
	public UILabel scoreLabel;
	
	private MainDonutGet mainScript;
	
	public void SetMainScript (MainDonutGet _mainScript) {
		mainScript = _mainScript;
	}
	
	public void ShowScore (int score) {
		scoreLabel.text = score.ToString();
	}
}
