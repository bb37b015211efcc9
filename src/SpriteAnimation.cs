using UnityEngine;

/// <summary>
/// Steps a run of cells of the texture atlas, through the Tile beside it, while playing. A one-shot animation (loop
/// off) stops on its last frame and sends endMessage to its GameObject, so the owner can move on.
/// </summary>
public class SpriteAnimation : MonoBehaviour {
	
	// Player and PlayerHead pick an animation by this name.
	public new string name;
	
	public int firstFrame = 0;
	public int frameCount = 1;
	public float framesPerSecond = 12f;
	public bool loop = true;
	public string endMessage = "AnimationComplete";
	
	public bool isPlaying;
	private int currentFrame;
	private float frameTime;
	
	void Update () {
		
		if (isPlaying) {
			
			frameTime += Time.deltaTime;
			
			if (frameTime >= 1f / framesPerSecond) {
				frameTime = 0f;
				
				if (currentFrame + 1 < frameCount) {
					ShowFrame(currentFrame + 1);
				}
				else if (loop) {
					ShowFrame(0);
				}
				else {
					isPlaying = false;
					gameObject.SendMessage(endMessage, null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public void Play () {
		isPlaying = true;
		frameTime = 0f;
		ShowFrame(0);
	}
	
	public void Stop () {
		isPlaying = false;
	}
	
	private void ShowFrame (int frame) {
		currentFrame = frame;
		
		Tile tile = GetComponent<Tile>();
		int cell = firstFrame + frame;
		tile.offsetX = cell % (int)tile.tileScaleX;
		tile.offsetY = cell / (int)tile.tileScaleX;
	}
}
