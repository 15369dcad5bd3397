/*
 * Centres a crash message that stays hidden until Crash makes it visible.
 */
using UnityEngine;

public class GUICrashScript : MonoBehaviour {
	
	public GUIText text;
	
	void Start () {
		text.pixelOffset = new Vector2(Screen.width / 2, Screen.height / 2);
		text.enabled = false;
	}
	
	public void Crash() {
		text.enabled = true;
	}
}
