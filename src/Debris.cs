/*
 * Falls while active, spinning its body child, and on dropping below ground height plays a sound
 * and spawns a tinted DonutCollectPrefab marker. Activate and Deactivate gate the motion, SetSlot
 * can reverse the spin, and Hit destroys the object.
 */
using UnityEngine;

public class Debris : MonoBehaviour {
	
	/// <summary>
	/// Optional: when it is left unassigned, the landing sound is skipped but the marker still
	/// spawns.
	/// </summary>
	public MainDonutGet mainScript;
	
	private bool m_active;
	private bool m_hitGround;
	
	public GameObject body;
	
	public GameObject flame;
	
	private Vector3 movement;
	
	
	private float groundHeight = 0.5f;
	
	private float moveSpeed = 2f;
	
	private float spinSpeed = 480f;
	
	void Awake () {
		
	}
	
	void Start () {
		movement = new Vector3(0f, 0f, 0f);
		
		m_active = true;
	}
	
	void Update () {
		
		
		if (m_active && !m_hitGround) {
			
			movement.y = -moveSpeed;
			
			// Moves along local axes. At 2 units per second and 60 frames per second that is about
			// 0.033 per frame.
			transform.Translate(movement * Time.deltaTime);
			
			body.transform.Rotate(0f, 0f, spinSpeed * Time.deltaTime);
			
			if (transform.position.y < groundHeight) {
				// Setting this stops all further motion, so the block below runs once unless
				// hitGround is set back to false.
				m_hitGround = true;
				
				if(mainScript){
					mainScript.GetSoundController().PlaySound("debris", 0.2f);
				}
				
				Object conBlue = Resources.Load("DonutCollectPrefab");
				// Spawns 0.2 toward negative z from the debris position.
				Vector3 locationBlue = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.2f);
				GameObject newBlueObject = (GameObject) Instantiate(conBlue, locationBlue, Quaternion.identity);
				
				Color temp = newBlueObject.renderer.material.color;
				// Alpha keeps the prefab's value; only red, green and blue are overwritten.
				temp.r = 1f;
				temp.g = 1f;
				temp.b = 0.5f;
				newBlueObject.renderer.material.color = temp;
			}
		}
		
	}
	
	public void Activate(){
		m_active = true;
	}
	
	public void Deactivate(){
		m_active = false;
	}
	
	public bool hitGround{
		get{
			return m_hitGround;
		}
		set{
			m_hitGround = value;
		}
	}
	
	public void SetSlot(int num){
		// Slots 2, 4 and 6 reverse the spin, so calling twice with one of them restores the
		// original direction.
		switch (num) {
		case 1:
			break;
			
		case 2:
			spinSpeed = -spinSpeed;
			break;
			
		case 3:
			break;
			
		case 4:
			spinSpeed = -spinSpeed;
			break;
			
		case 5:
			break;
			
		case 6:
			spinSpeed = -spinSpeed;
			break;
			
		case 7:
			break;
			
		case 8:
			break;
			
		case 9:
			break;
		}
	}
	
	public void Hit(){
		Die();
	}
	
	private void Reset () {
		
		Vector3 tempPos = transform.position;
		// Only y moves back to the drop height; hitGround stays as it was.
		tempPos.y = LevelData.DROP_HEIGHT;
		transform.position = tempPos;
	}
	
	public void Die () {
		
		Destroy(this.gameObject);
	}
}
