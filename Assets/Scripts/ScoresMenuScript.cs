/*
 * Shows the result of the last race on the stored track and awards a medal. Start reads the race
 * time, the best lap and the three medal limits from PlayerPrefs. It stores the cup as 3, 2 or 1
 * for gold, silver or bronze, and fills the text meshes. A time of 1000 means no valid time. Taps
 * can return to scene 0, restart the track or open the challenge scene.
 */
using UnityEngine;

public class ScoresMenuScript : MonoBehaviour
{
	private Ray ray;
	private string tagHit;
	private RaycastHit hit;
	
	private string track;
	
	private AdmobScript admob;

	public GameObject gold,silver,bronze,turtle;
	
	public TextMesh trackResults,current_time,best_time;
	public TextMesh gold_time,silver_time,bronze_time;
	
	private float bestTime;
	private float trackTime;
	
	// Use this for initialization
	void Start () {
		
		trackResults.text = PlayerPrefs.GetString("track",string.Empty)+" results";
		
		if (GameObject.FindGameObjectWithTag("Admob")) {
			admob = GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobScript>();
		}
		
		if (admob) {
			admob.ShowAdsBottomLeft();
		}
		
		track = PlayerPrefs.GetString("track",string.Empty);
		
		// 1000 is the "no time" value, and it is also used when the key is missing.
		trackTime = PlayerPrefs.GetFloat("track_time",1000.0f);
		bestTime = PlayerPrefs.GetFloat(track+"_lap1",1000.0f);
		
		// The limits are checked from fastest to slowest, so the first one met wins: with limits
		// 19, 21 and 23, a time of 20.2 gets silver.
		if (trackTime <= PlayerPrefs.GetFloat("gold_time",0.0f))
		{
			gold.active = true;
			// Gold always stores 3; silver and bronze only raise a lower stored cup, so a better
			// earlier result is never lowered.
			PlayerPrefs.SetInt(track+"_cup",3);
			PlayerPrefs.Save();
		}
		else if (trackTime <= PlayerPrefs.GetFloat("silver_time",0.0f))
		{
			silver.active = true;
			if (PlayerPrefs.GetInt(track+"_cup",0)<2)
			{
				PlayerPrefs.SetInt(track+"_cup",2);
				PlayerPrefs.Save();
			}
		}
		else if (trackTime <= PlayerPrefs.GetFloat("bronze_time",0.0f))
		{
			bronze.active = true;
			if (PlayerPrefs.GetInt(track+"_cup",0)<1)
			{
				PlayerPrefs.SetInt(track+"_cup",1);
				PlayerPrefs.Save();
			}
		}
		else
		{
			turtle.active = true;
		}
		
		// Compared with the exact value 1000, which the menus store to mean "no time".
		if (trackTime == 1000.0f)
		{
			current_time.text = "Didn't classify";
		}
		else
		{
			current_time.text = TimeFloat2String(trackTime);
		}
		
		if (bestTime == 1000.0f)
		{
			best_time.text = "Didn't classify yet";
		}
		else
		{
			best_time.text = "Best time  "+TimeFloat2String(bestTime);
		}
		
		gold_time.text = TimeFloat2String(PlayerPrefs.GetFloat("gold_time",0.0f));
		
		silver_time.text = TimeFloat2String(PlayerPrefs.GetFloat("silver_time",0.0f));
		
		bronze_time.text = TimeFloat2String(PlayerPrefs.GetFloat("bronze_time",0.0f));
	}
	
	private string TimeFloat2String(float timeFloat) {
		
		// Splits seconds into minutes, seconds and truncated thousandths: 75.5 gives 1, 15 and
		// 500, shown as "1:15.500".
		int mm = (int)(timeFloat/60);
		int ss = (int)(timeFloat-mm*60);
		int mmm = (int)((timeFloat-mm*60-ss)*1000);
		
		return string.Format("{0:0}:{1:00}.{2:000}",mm,ss,mmm);
	}
	
	void CheckPositionClickUp(Vector3 position) {
		
		ray = Camera.main.ScreenPointToRay (position);
		
		if (Physics.Raycast (ray, out hit)) {
			
			tagHit = hit.transform.tag;
			
			switch(tagHit) {
				case "MenuScores":
					if (admob) {
						admob.DisableAds();
					}
				
					Application.LoadLevel(0);
					break;
				case "Respawn":
					if (admob) {
						admob.DisableAds();
					}
				
					// Clears the last time to the "no time" value before the track is reloaded.
					PlayerPrefs.SetFloat("track_time",1000.0f);
					PlayerPrefs.Save();
					Application.LoadLevel(track);
					break;
				case "MenuScoresChallenge":
					// The challenge scene opens only if a best-lap replay file for this track
					// exists in persistent data; otherwise the tap does nothing.
					string bestlap = Application.persistentDataPath+System.IO.Path.DirectorySeparatorChar+PlayerPrefs.GetString("track",string.Empty)+"_bestlap.rep";
					if (System.IO.File.Exists(bestlap)) {	
						Application.LoadLevel("challenge");
					}
					break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Detectamos toque en pantalla para lanzar el RayCast
		if (Input.GetMouseButtonUp (0)) {
			CheckPositionClickUp(Input.mousePosition);
		}		
	}
}
