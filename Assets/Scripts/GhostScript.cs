/*
 * Plays back a recorded lap as a ghost bike. At start it loads a replay file from persistent
 * storage into Point samples: the per-track best lap, or a shared file in multiplayer. StartReplay
 * rewinds playback, and Update interpolates position and yaw between consecutive samples. In
 * single-player, SetNewReplay swaps in the player's newest best lap and marks it to be written
 * back to the per-track file when the object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class GhostScript : MonoBehaviour {
	
	public TextMesh nameText;
	
	private Texture textureCenter;
	private Texture textureRight;
	private Texture textureLeft;
	
	private ArrayList replay;
	private bool replayPlaying;
	private float replayInitTime;
	private int n;
	private Transform thisTransform;
	private Renderer thisRenderer;
	private Point nextPoint;
	private Point thisPoint;
	private float t;
	private bool saveReplayOnExit;
	
	/// <summary>
	/// One-based texture index: the replay header's team plus one, 1 when no file exists, or the
	/// player's team plus one after SetNewReplay.
	/// </summary>
	private int team;
	
	void Start() {
		replayPlaying = false;
		saveReplayOnExit = false;
		
		thisTransform = transform;
		thisRenderer = renderer;
		LoadReplay();
		
		// The textures are loaded after LoadReplay so that team is already known.
		textureCenter = (Texture)Resources.Load("moto_" + team, typeof(Texture));
		textureRight = (Texture)Resources.Load("moto_" + team + "_d", typeof(Texture));
		textureLeft = (Texture)Resources.Load("moto_" + team + "_i", typeof(Texture));
		renderer.material.mainTextureScale = new Vector2(-1f, 1f);
	}
	
	void OnDestroy() {
		if(saveReplayOnExit) {
			SaveReplay();
		}
	}
	
	/// <summary>
	/// At least two points are needed, since playback always blends a point with the next one.
	/// </summary>
	public void StartReplay() {
		if(replay == null) {
			return;
		}
		if(replay.Count < 2) {
			return;
		}
		replayPlaying = true;
		replayInitTime = Time.time;
		n = 0;
		thisPoint = replay[n] as Point;
		nextPoint = replay[n + 1] as Point;
	}
	
	public void SetNewReplay(ArrayList r) {
		// In multiplayer the loaded opponent replay is kept and nothing is saved.
		if(PlayerPrefs.GetInt("multiplayer", 0) == 0) {
			team = PlayerPrefs.GetInt("team", 0) + 1;
			saveReplayOnExit = true;
			replay = r;
			
			textureCenter = (Texture)Resources.Load("moto_" + team, typeof(Texture));
			textureRight = (Texture)Resources.Load("moto_" + team + "_d", typeof(Texture));
			textureLeft = (Texture)Resources.Load("moto_" + team + "_i", typeof(Texture));
		}
	}
	
	void Update() {
		if(!replayPlaying) {
			return;
		}
		// Moves forward at most one segment per frame, once playback time passes the next point.
		if(nextPoint.time < Time.time - replayInitTime) {
			n++;
			thisPoint = replay[n] as Point;
			nextPoint = replay[n + 1] as Point;
		}
		// t takes point n to be at n × 0.1 s, as CarScript samples it; e.g. 0.35 s into playback
		// with n 3 and points 0.1 s apart gives t = 0.5.
		t = (Time.time - replayInitTime - n * 0.1f) / (nextPoint.time - thisPoint.time);
		thisTransform.position = Vector3.Lerp(thisPoint.position, nextPoint.position, t);
		// When yaw goes from above 310° to below 50°, the target gets 360 added and the upright
		// texture is shown.
		if(thisPoint.angle > 310f && nextPoint.angle < 50f) {
			thisTransform.eulerAngles = new Vector3(
					thisTransform.eulerAngles.x,
					Mathf.LerpAngle(thisPoint.angle, nextPoint.angle + 360, t),
					thisTransform.eulerAngles.z);
			thisRenderer.material.mainTexture = textureCenter;
		} else {
			thisTransform.eulerAngles = new Vector3(
					thisTransform.eulerAngles.x,
					Mathf.LerpAngle(thisPoint.angle, nextPoint.angle, t),
					thisTransform.eulerAngles.z);
			// A falling yaw between samples shows the right-lean texture, and a rising one shows
			// the left-lean texture.
			if(thisPoint.angle > nextPoint.angle) {
				thisRenderer.material.mainTexture = textureRight;
			} else if(thisPoint.angle < nextPoint.angle) {
				thisRenderer.material.mainTexture = textureLeft;
			} else {
				thisRenderer.material.mainTexture = textureCenter;
			}
		}
		// Stops when the next segment would need a point past the end of the list.
		if(n + 2 >= replay.Count) {
			replayPlaying = false;
		}
	}
	
	/// <summary>
	/// Writes six header lines: name, zero-based team, a track index from the switch (blank for
	/// unknown names), system language, a platform flag (1 on iPhone, else 0) and the lap length in
	/// whole milliseconds from the last point. One "x z angle time" line follows for each point.
	/// </summary>
	private void SaveReplay() {
		string s = String.Empty;
		string route = Application.persistentDataPath + Path.DirectorySeparatorChar + PlayerPrefs.GetString("track") + "_bestlap.rep";
		Point lastPoint = replay[replay.Count - 1] as Point;
		
		s += PlayerPrefs.GetString("name", "Unnamed") + "\n";
		s += String.Empty + PlayerPrefs.GetInt("team", 0) + "\n";
		switch(PlayerPrefs.GetString("track")) {
		case "qatar":
			s += "0\n";
			break;
		case "jerez":
			s += "1\n";
			break;
		case "estoril":
			s += "2\n";
			break;
		case "lemans":
			s += "3\n";
			break;
		case "montmelo":
			s += "4\n";
			break;
		case "silverstone":
			s += "5\n";
			break;
		case "assen":
			s += "6\n";
			break;
		case "sachsenring":
			s += "7\n";
			break;
		case "mugello":
			s += "8\n";
			break;
		case "laguna seca":
			s += "9\n";
			break;
		case "indianapolis":
			s += "10\n";
			break;
		case "brno":
			s += "11\n";
			break;
		case "misano":
			s += "12\n";
			break;
		case "motorland":
			s += "13\n";
			break;
		case "motegi":
			s += "14\n";
			break;
		case "sepang":
			s += "15\n";
			break;
		case "phillip island":
			s += "16\n";
			break;
		case "valencia":
			s += "17\n";
			break;
		default:
			s += "\n";
			break;
		}
		s += String.Empty + Application.systemLanguage + "\n";
		if(Application.platform == RuntimePlatform.Android) {
			s += "0\n";
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			s += "1\n";
		} else { 
			s += "0\n";
		}
		s += String.Empty + (int)(lastPoint.time * 1000) + "\n"; // Seconds of the round in milliseconds
		
		// Position, Angle and Time
		foreach(Point p in replay) {
			// Height is not stored; LoadReplay rebuilds every point at y 1.
			s += String.Empty + p.position.x + " " + p.position.z + " " + p.angle + " " + p.time + "\n";
		}
		
		File.WriteAllText(route, s);
	}
	
	/// <summary>
	/// replay is cleared first, so a missing file leaves StartReplay with nothing to play.
	/// </summary>
	private void LoadReplay() {
		string route;
		
		if(PlayerPrefs.GetInt("multiplayer", 0) == 0) {
			route = Application.persistentDataPath + Path.DirectorySeparatorChar + PlayerPrefs.GetString("track") + "_bestlap.rep";
		} else {
			route = Application.persistentDataPath + Path.DirectorySeparatorChar + "vs_replay.rep";
		}
		replay = null;
		if(!File.Exists(route)) {
			team = 1;
			return;
		}
		
		replay = new ArrayList();
		// Splits on newline; in multiplayer the first line becomes the ghost's name label.
		string[] lines = File.ReadAllText(route).Split("\n"[0]);
		if(PlayerPrefs.GetInt("multiplayer", 0) == 1) {
			nameText.text = lines[0];
		}
		team = int.Parse(lines[1]) + 1;
		
		// Position, Angle and Time follow the six header lines
		for(int i = 6; i < lines.Length; i++) {
			// Only lines with exactly four space-separated fields become points, so the empty
			// piece after the final newline is skipped.
			string[] subs = lines[i].Split(' ');
			if(subs.Length == 4) {
				replay.Add(new Point(new Vector3(float.Parse(subs[0]), 1f, float.Parse(subs[1])), float.Parse(subs[2]), float.Parse(subs[3])));
			}
		}
	}
}
