/*
 * A lap stopwatch in the top-right of the screen. The first NewLap call only starts timing; each
 * later call stores the finished lap in lastLapTime and restarts the clock. LateUpdate shows the
 * running time as m:ss:mmm, e.g. 75.25 s shows 1:15:250.
 */
using UnityEngine;
using System;

public class GUIChronoScript : MonoBehaviour {
	
	public GUITexture texture;
	public GUIText text;
	[HideInInspector] public float lastLapTime;
	
	private float initialTime;
	private float timeTemp;
	private int minutes;
	private int seconds;
	private int milliseconds;
	private bool start;
	
	void Start () {
		// The panel sits 64 px in from the right edge and flush with the top, and the text is
		// offset inside it.
		texture.pixelInset = new Rect(Screen.width - texture.pixelInset.width - 64, Screen.height - texture.pixelInset.height, texture.pixelInset.width, texture.pixelInset.height);
		text.pixelOffset = new Vector2(Screen.width - texture.pixelInset.width + 36 - 64, Screen.height - texture.pixelInset.height + 69);
		text.text = "0:00:000";
		start = false;
	}
	
	public void NewLap() {
		if(!start) {
			start = true;
		} else {
			lastLapTime = Time.time - initialTime;
		}
		initialTime = Time.time;
	}
	
	void LateUpdate () {
		if(!start) {
			return;
		}
		timeTemp = Time.time - initialTime;
		minutes = (int)(timeTemp / 60);
		seconds = (int)(timeTemp - minutes * 60);
		milliseconds = (int) ((timeTemp - minutes * 60 - seconds) * 1000);
		text.text = String.Empty + minutes + ":" + seconds.ToString("#00") + ":" + milliseconds.ToString("#000");
	}
}
