// Stand-in for the NGUI kit (UILabel, UIButtonMessage), which is not here. Only the members the
// game calls: a label's text and material, and a button that sends its function to a target
// when it is tapped (OnClick).
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
	public Material material = new Material();
}

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;
	
	void OnClick () {
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
