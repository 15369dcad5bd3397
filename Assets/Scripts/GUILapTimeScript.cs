/*
 * Shows a finished lap's time as m:ss:mmm near the top-right for five seconds. LapTime shows only
 * the time line, and LapTimeBest also turns on the best-lap line. Each call restarts the
 * five-second window, and Update checks it before hiding both texts.
 */
using UnityEngine;

public class GUILapTimeScript : MonoBehaviour {
	
	public GUIText textLaptime;
	public GUIText textBestlaptime;
	
	private bool showTimes;
	
	[HideInInspector] public int minutes;
	[HideInInspector] public int seconds;
	[HideInInspector] public int milliseconds;
	[HideInInspector] public string laptimeText;
	
	private float initialTime;
	
	void Start () {
		textLaptime.pixelOffset = new Vector2(Screen.width - 144, Screen.height - 150);
		textBestlaptime.pixelOffset = new Vector2(Screen.width - 144, Screen.height - 165);
		textLaptime.enabled = false;
		textBestlaptime.enabled = false;
		showTimes = false;
	}
	
	public void SetupLapTime(float laptime) {
		showTimes = true;
		textLaptime.enabled = true;
		minutes = (int)(laptime / 60);
		seconds = (int)(laptime - minutes * 60);
		// e.g. 62.5 s splits into 1 minute, 2 seconds and 500 ms, which shows as "1:02:500".
		milliseconds = (int) ((laptime - minutes * 60 - seconds) * 1000);
		laptimeText = string.Empty + minutes + ":" + seconds.ToString("#00") + ":" + milliseconds.ToString("#000");
		textLaptime.text = "Lap time: " + laptimeText;
		initialTime = Time.time;
	}
	public void LapTime(float laptime) {
		SetupLapTime(laptime);
	}
	public void LapTimeBest(float laptime) {
		SetupLapTime(laptime);
		textBestlaptime.enabled = true;
	}
	
	void Update () {
		if(!showTimes) {
			return;
		}
		if(Time.time - initialTime > 5) {
			showTimes = false;
			textLaptime.enabled = false;
			textBestlaptime.enabled = false;
		}
	}
}
