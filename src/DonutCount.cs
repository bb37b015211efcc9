using UnityEngine;

/// <summary>
/// The count that pops up above the player for each donut caught. Fade clears it, then it goes.
/// </summary>
public class DonutCount : MonoBehaviour {
	
	public UILabel label;
	
	public float fadeTime = 0.5f;
	
	public void SetNumber (int num) {
		label.text = num.ToString();
	}
	
	public void Fade () {
		Color clear = renderer.material.color;
		clear.a = 0f;
		
		iTween.ColorTo(gameObject, iTween.Hash("color", clear, "time", fadeTime, "onComplete", "FadeComplete"));
	}
	
	private void FadeComplete () {
		Destroy(gameObject);
	}
}
