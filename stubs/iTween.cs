// Stand-in for the iTween library, which is not here. Only ColorTo and Hash: the renderer's
// colour goes to the given colour over game time after the delay, then the onComplete message
// is sent to the target. A new ColorTo stops the one already running on the same object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	
	private Color from;
	private Color to;
	private float time;
	private float delay;
	private float elapsed = -1f;
	private string onComplete;
	
	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}
	
	public static void ColorTo (GameObject target, Hashtable args) {
		foreach (iTween running in target.GetComponents<iTween>()) {
			running.enabled = false;
			Destroy(running);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.to = (Color)args["color"];
		tween.time = Convert.ToSingle(args["time"]);
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.onComplete = args["onComplete"] as string;
	}
	
	void Update () {
		if (delay > 0f) {
			delay -= Time.deltaTime;
			return;
		}
		if (elapsed < 0f) {
			from = renderer.material.color;
			elapsed = 0f;
		}
		elapsed += Time.deltaTime;
		float k = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		renderer.material.color = new Color(from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k, from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k);
		if (k >= 1f) {
			enabled = false;
			Destroy(this);
			if (onComplete != null) {
				gameObject.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
