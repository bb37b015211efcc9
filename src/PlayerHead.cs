/*
 * Plays face animations on the player's head. PlayAnimation starts one by name, and StopAnimation
 * or AnimationComplete clears it, after which isPlaying returns false.
 */
using UnityEngine;

public class PlayerHead : MonoBehaviour {
	
	private string currentAnimationName;
	private SpriteAnimation currentAnimation;
	
	void Awake () {
		active = false;
	}
	
	void Start () {
		
		
	}
	
	void Update () {
		
	}
	
	public bool isPlaying () {
		
		if (currentAnimation) {
			return true;
		}
		else {
			return false;
		}
	}
	
	public void StopAnimation () {
		
		active = false;
		
		if(currentAnimation){
			currentAnimation.Stop();
		}
		
		currentAnimation = null;
		// Resetting the name to none lets the next PlayAnimation call with any real name start
		// again.
		currentAnimationName = "none";
	}
	
	public void PlayAnimation(string _name){
		
		// A repeated name returns without restarting; lookup matches the component name as in
		// Player.PlayAnimation.
		if(_name!=currentAnimationName){
			active = true;
		
			SpriteAnimation[] animations = gameObject.GetComponents<SpriteAnimation>();
			
			if(currentAnimation){
				currentAnimation.Stop();
			}
			
			for (int i = 0; i < animations.Length; i++) {
				if (animations[i].name  == _name) {
					currentAnimation = animations[i];
					break;
				}
			}
			
			currentAnimation.Play();
			currentAnimationName = _name;
		}
	}
	
	private void AnimationComplete(){
		
		active = false;
		
		if(currentAnimation){
			currentAnimation.Stop();
		}
		
		currentAnimation = null;
		currentAnimationName = "none";
	}
}
