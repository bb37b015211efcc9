/*
 * Every frame, in the editor too, sets the shared material to show one cell of a tileScaleX by
 * tileScaleY texture grid.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Tile : MonoBehaviour {
	
	public int offsetX;
	public int offsetY;
	
	public float tileScaleX = 8f;
	public float tileScaleY = 8f;
	
	
	void Start () {
		
	}
	
	
	void Update () {
		// For example, offsetX 2 and offsetY 0 at scale 8 give offset (0.25, 0.875), the third
		// cell of the top row, because rows count down from the top.
		renderer.sharedMaterial.mainTextureOffset = new Vector2(offsetX/tileScaleX,1f-((offsetY+1)/tileScaleY));
		renderer.sharedMaterial.mainTextureScale = new Vector2 (1f/tileScaleX, 1f/tileScaleY);
	}
}
