/*
 * Falls in world space while spinning itself. On passing ground height it snaps to that height,
 * turns off its collider and registers with MainDonutGet's ground list. Collect destroys it.
 */
using UnityEngine;

public class Donut : MonoBehaviour {
	
	private bool m_active;
	private bool m_hitGround;
	
	private GameObject body;
	
	private Vector3 movement;
	
	
	private float groundHeight = 0.5f;
	
	private float moveSpeed = 2f;
	
	private float spinSpeed = 240f;
	
	void Start () {
		
		movement = new Vector3(0f, 0f, 0f);
		
		m_active = true;
	}
	
	void Update () {
		
		
		
		if (m_active && !m_hitGround) {
			
			movement.y = -moveSpeed;
			
			// World space is used because the z spin below would otherwise tilt the fall
			// direction.
			transform.Translate(movement * Time.deltaTime, Space.World);
			
			transform.Rotate(0f, 0f, spinSpeed * Time.deltaTime);
			
			if (transform.position.y < groundHeight) {
				
				Vector3 tmp = transform.position;
				// Snapping removes the overshoot; for example, y 0.48 becomes 0.5.
				tmp.y = groundHeight;
				transform.position = tmp;

				m_hitGround = true;

				// With its collider disabled, a landed donut no longer collides.
				GetComponent<Collider>().enabled = false;

				// MainDonutGet.instance must exist by the time any donut lands.
				MainDonutGet.instance.AddToDonutGroundList(gameObject);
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
		switch (num) {
		case 1:
			break;
			
		case 2:
			// Even slots 2, 4 and 6 spin the other way.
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
	
	public void Collect(){
		Die();
	}
	
	private void Reset () {
		
		// Only y returns to the drop height. hitGround is not cleared, so it will not fall again.
		Vector3 tempPos = transform.position;
		tempPos.y = LevelData.DROP_HEIGHT;
		transform.position = tempPos;
	}
	
	public void Die () {
		
		Destroy(this.gameObject);
	}
}
