/*
 * Shows the best lap for the current track and, from Awake, posts that lap's replay file to a lap
 * server as a form. Update polls the request each frame, animating an "Uploading" label until it
 * finishes, then shows the returned text as a code and keeps it for sharing. Taps are raycast into
 * the scene and routed by the hit object's tag: back to the first scene, restart the track scene,
 * or share the code through IntentScript.
 */
using UnityEngine;

public class ChallengeMenuScript : MonoBehaviour {

	private string submit_url = "http://www.lapserver.example:8080/MotoMobileWar/ServletStoreLap";

	public TextMesh codeText;
	public TextMesh codeMobileText;
	public TextMesh trackText;
	public TextMesh timeText;
	
	Ray ray;
	string tagHit;
	RaycastHit hit;
	
	AdmobScript admob;
	float bestTime;
	float trackTime;
	string track;
	
	float lastTime;
	int numDots;

	int replayMotorcycle;
	string replayName;
	int replayTrack;
	int replayTime;
	string replayData;
	int replayAndroid;
	
	WWW www;
	bool uploaded;
	string code;
	IntentScript intentScript;

    private void Awake()
    {
        intentScript = gameObject.GetComponent<IntentScript>();
        uploaded = false;
		// LoadReplay must run before the form is built because the form reads the replay fields it
		// fills; with no replay file those fields keep their defaults (null strings, zeros).
		LoadReplay();
		WWWForm post = new WWWForm();
		post.AddField("nombre", replayName);
		post.AddField("moto", replayMotorcycle);
		post.AddField("circuito", replayTrack);
		post.AddField("tiempo", replayTime);
		post.AddField("data", replayData);
		post.AddField("android", replayAndroid);
		www = new WWW(submit_url, post);
		
		if(GameObject.FindGameObjectWithTag("Admob"))
			admob = GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobScript>();
		if (admob)
			admob.ShowAdsBottomRight();
		
		track = PlayerPrefs.GetString("track", "");
		trackText.text = track;
		// The lap time comes from the "<track>_lap1" preference; with none saved, 1000 seconds is
		// shown as 16:40.000.
		timeText.text = TimeFloat2String(PlayerPrefs.GetFloat(track+"_lap1",1000));
		codeMobileText.text = "";
		
		lastTime = Time.time;
		numDots = 1;
    }
    
    void LoadReplay() {
		string path = Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + PlayerPrefs.GetString("track", "") + "_bestlap.rep";
		if (!System.IO.File.Exists(path))
			return;
		string[] contents = System.IO.File.ReadAllText(path).Split('\n');
		replayName = contents[0];
		replayMotorcycle = int.Parse(contents[1]);
		replayTrack = int.Parse(contents[2]);
		replayTime = int.Parse(contents[5]);
		if (Application.platform == RuntimePlatform.WindowsEditor)
			replayAndroid = 0;
		else if (Application.platform == RuntimePlatform.Android)
			replayAndroid = 1;
		else
			replayAndroid = 0;
		replayData = "";
		for (int i = 6; i < contents.Length; i++) {
			string data = contents[i];
			string[] fields = data.Split(' ');
			if (fields.GetLength(0) == 4)
				replayData += data+"\n";
		}
    }
    
    /// <summary>
    /// Example: 75.5 gives 1 minute, 15 seconds and 500 milliseconds, formatted as 1:15.500.
    /// </summary>
    string TimeFloat2String(float timeFloat) {
		int minutes = (int)(timeFloat / 60.0f);
		int seconds = (int)(timeFloat - minutes * 60);
		int milliseconds = (int)((timeFloat - minutes*60 - seconds)*1000);
		return string.Format("{0:0}:{1:00}.{2:000}", minutes, seconds, milliseconds);
    }
	
	void CheckPositionClickUp(Vector3 position) {
		ray = Camera.main.ScreenPointToRay(position);
		
		if (Physics.Raycast(ray, out hit)) {
			tagHit = hit.transform.tag;
			
			switch (tagHit) {
				case "MenuScores":
					if(admob)
						admob.DisableAds();
					Application.LoadLevel(0);
					break;
				
				case "Respawn":
                    if (admob)
					    admob.DisableAds();
					PlayerPrefs.SetFloat("track_time", 1000);
					PlayerPrefs.Save();
					Application.LoadLevel(track);
					break;
					
					
				case "Share":
					// Before the upload finishes the code is still null, so nothing is shared yet.
					if( !string.IsNullOrEmpty(code) )
						intentScript.OpenIntent( code );
					break;
					
			}
		}
	}
	
	void Update() {
		
		if (Input.GetMouseButtonUp(0)) {
			CheckPositionClickUp(Input.mousePosition);
        }
        // Clicks are handled before this check so the buttons keep working after the upload
        // finishes; from then on the request is not polled again.
        if(uploaded) return;
		if(www.isDone) {
			uploaded = true;
			code = www.text;
			codeText.text = code;
			codeMobileText.text = code;
		}
		else if (Time.time - lastTime > 0.5) {
			numDots++;
			if (numDots > 3)
				numDots = 1;
			switch (numDots) {
				case 1:
					codeText.text = "Uploading.";
					break;
				case 2:
					codeText.text = "Uploading..";
					break;
				case 3:
					codeText.text = "Uploading...";
					break;
			}
			lastTime = Time.time;
		}
	}
}
