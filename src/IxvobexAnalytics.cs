/*
 * Attaches no behaviour: its Start and Update methods are empty.
 */
using UnityEngine;

public class IxvobexAnalytics : MonoBehaviour {
	
	void Start () {
		
	}
	
	
	void Update () {
		
	}
	
}
