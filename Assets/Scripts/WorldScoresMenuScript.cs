/*
 * Shows an online top five for one track and lets the player race against a listed entry.
 * ResetScores resolves the track to an index in tracksName, clears the five rows and starts a
 * scores request. Update polls that request and calls ProcessData, which fills the rows and
 * records each entry's id. A Play tap runs SetupLaps to write the track's medal limits and check
 * whether the track is unlocked, then reuses the same www field for an id request. When that
 * request finishes, Update saves the text as a rival replay file and loads the "profile" scene.
 * Two flags keep each finished request from being handled more than once.
 */
using UnityEngine;

public class WorldScoresMenuScript : MonoBehaviour
{	
	private Ray ray;
	private string tagHit;
	private RaycastHit hit;
	
	private string track;
	
	public TextMesh trackText;
	
	/// <summary>
	/// Five row buttons; Start retags them "Play1" to "Play5" so the tap handler can tell which row
	/// was pressed.
	/// </summary>
	public GameObject[] buttonList;
	
	public TextMesh[] timeList;
	public TextMesh[] nameList;
	public GameObject[] motoList;
	public GameObject[] countryList;
	public GameObject[] mobileList;
	public Material materialAndroid;
	public Material materialApple;

	private AdmobScript admob;

	private WWW www;
	/// <summary>
	/// Server ids of the five listed rows, filled by ProcessData and used by the Play taps.
	/// </summary>
	private int[] id = new int[5];
	private string url_circuit = "http://www.calrarel.com:8080/MotoMobileWar/ServletScoresByCircuit?circuito=";
	private string url_id = "http://www.calrarel.com:8080/MotoMobileWar/ServletDataById?id=";
	private bool wwwProcessed, wwwIDProcessed;
	
	/// <summary>
	/// The order matters: an index here is the circuit number sent to the server, the trackID used
	/// by SetupLaps and the stored "track" name.
	/// </summary>
	private string[] tracksName = {"qatar","jerez","estoril","lemans","montmelo","silverstone","assen","sachsenring","mugello","laguna seca","indianapolis","brno","misano","motorland","motegi","sepang","phillip island","valencia"};
	
	private bool mapPlayable;
	
	private int trackID;
	
	private FullLiteScript fullLiteScript;
	
	// Use this for initialization
	void Start () {
		
		fullLiteScript = GameObject.FindGameObjectWithTag("FullLite").GetComponent<FullLiteScript>();

		track = PlayerPrefs.GetString("track",string.Empty);
		
		ResetScores();
		
		if (GameObject.FindGameObjectWithTag("Admob")) {
			admob = GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobScript>();
		}
		
		if (admob) {
			admob.ShowAdsBottomRight();
		}
		
		for (int i = 0; i < buttonList.Length; i++)
		{
			buttonList[i].tag = "Play"+(i+1);
		}
	}
	
	void LoadQatar()
	{
			// Each LoadX method follows this pattern: it stores the track name, resets
			// "track_time" to the no-time value 1000 and writes medal limits that are each 2
			// seconds apart, which the scores screen later reads.
			PlayerPrefs.SetString("track","qatar");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",19.0f);
			PlayerPrefs.SetFloat("silver_time",21.0f);
			PlayerPrefs.SetFloat("bronze_time",23.0f);
			PlayerPrefs.Save();
	}
	
	void LoadJerez()
	{
			PlayerPrefs.SetString("track","jerez");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",25.5f);
			PlayerPrefs.SetFloat("silver_time",27.5f);
			PlayerPrefs.SetFloat("bronze_time",29.5f);
			PlayerPrefs.Save();
	}
	
	void LoadEstoril()
	{
			PlayerPrefs.SetString("track","estoril");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",22.5f);
			PlayerPrefs.SetFloat("silver_time",24.5f);
			PlayerPrefs.SetFloat("bronze_time",26.5f);
			PlayerPrefs.Save();
	}
	
	void LoadLemans()
	{
			PlayerPrefs.SetString("track","lemans");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",21.5f);
			PlayerPrefs.SetFloat("silver_time",23.5f);
			PlayerPrefs.SetFloat("bronze_time",25.5f);
			PlayerPrefs.Save();
	}
	
	void LoadMontmelo()
	{
			PlayerPrefs.SetString("track","montmelo");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",21.0f);
			PlayerPrefs.SetFloat("silver_time",23.0f);
			PlayerPrefs.SetFloat("bronze_time",25.0f);
			PlayerPrefs.Save();
	}
	
	void LoadSilverstone()
	{
			PlayerPrefs.SetString("track","silverstone");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",16.5f);
			PlayerPrefs.SetFloat("silver_time",18.5f);
			PlayerPrefs.SetFloat("bronze_time",20.5f);
			PlayerPrefs.Save();
	}
	
	void LoadAssen()
	{
			PlayerPrefs.SetString("track","assen");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",15.5f);
			PlayerPrefs.SetFloat("silver_time",17.5f);
			PlayerPrefs.SetFloat("bronze_time",19.5f);
			PlayerPrefs.Save();
	}
	
	void LoadSachsenring()
	{
			PlayerPrefs.SetString("track","sachsenring");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",17.5f);
			PlayerPrefs.SetFloat("silver_time",19.5f);
			PlayerPrefs.SetFloat("bronze_time",21.5f);
			PlayerPrefs.Save();
	}
	
	void LoadMugello()
	{
			PlayerPrefs.SetString("track","mugello");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",20.5f);
			PlayerPrefs.SetFloat("silver_time",22.5f);
			PlayerPrefs.SetFloat("bronze_time",24.5f);
			PlayerPrefs.Save();
	}
	
	void LoadLagunaseca()
	{
			PlayerPrefs.SetString("track","laguna seca");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",19.0f);
			PlayerPrefs.SetFloat("silver_time",21.0f);
			PlayerPrefs.SetFloat("bronze_time",23.0f);
			PlayerPrefs.Save();
	}
	
	void LoadIndianapolis()
	{
			PlayerPrefs.SetString("track","indianapolis");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",20.5f);
			PlayerPrefs.SetFloat("silver_time",22.5f);
			PlayerPrefs.SetFloat("bronze_time",24.5f);
			PlayerPrefs.Save();
	}
	
	void LoadBrno()
	{
			PlayerPrefs.SetString("track","brno");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",19.0f);
			PlayerPrefs.SetFloat("silver_time",21.0f);
			PlayerPrefs.SetFloat("bronze_time",23.0f);
			PlayerPrefs.Save();
	}
	
	void LoadMisano()
	{
			PlayerPrefs.SetString("track","misano");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",20.5f);
			PlayerPrefs.SetFloat("silver_time",22.5f);
			PlayerPrefs.SetFloat("bronze_time",24.5f);
			PlayerPrefs.Save();
	}
	
	void LoadMotorland()
	{
			PlayerPrefs.SetString("track","motorland");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",14.0f);
			PlayerPrefs.SetFloat("silver_time",16.0f);
			PlayerPrefs.SetFloat("bronze_time",18.0f);
			PlayerPrefs.Save();
	}
	
	void LoadMotegi()
	{
			PlayerPrefs.SetString("track","motegi");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",19.5f);
			PlayerPrefs.SetFloat("silver_time",21.5f);
			PlayerPrefs.SetFloat("bronze_time",23.5f);
			PlayerPrefs.Save();
	}
	
	void LoadSepang()
	{
			PlayerPrefs.SetString("track","sepang");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",20.5f);
			PlayerPrefs.SetFloat("silver_time",22.5f);
			PlayerPrefs.SetFloat("bronze_time",24.5f);
			PlayerPrefs.Save();
	}
	
	void LoadPhillip()
	{
			PlayerPrefs.SetString("track","phillip island");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",17.5f);
			PlayerPrefs.SetFloat("silver_time",19.5f);
			PlayerPrefs.SetFloat("bronze_time",21.5f);
			PlayerPrefs.Save();
	}
	
	void LoadValencia()
	{
			PlayerPrefs.SetString("track","valencia");
			PlayerPrefs.SetFloat("track_time",1000.0f);
			PlayerPrefs.SetFloat("gold_time",22.0f);
			PlayerPrefs.SetFloat("silver_time",24.0f);
			PlayerPrefs.SetFloat("bronze_time",26.0f);
			PlayerPrefs.Save();
	}
	
	void ResetScores()
	{
		// A new scores request starts, so it must be processed; no id request is waiting.
		wwwProcessed = false;
		wwwIDProcessed = true;
		
		trackText.text = track;

		// Finds the index of the track name; if the name is not in the list, trackID keeps its
		// previous value, which starts at 0.
		for (int i = 0;i < tracksName.Length;i++)
		{
			if (tracksName[i] == track)
			{
				trackID = i;
			}
		}
		
		// Indexes every row array with nameList's indices, so each array needs at least as many
		// entries as nameList.
		for (int i = 0; i < nameList.Length;i++)
		{
			nameList[i].text = string.Empty;
			timeList[i].text = string.Empty;
			motoList[i].active = false;
			countryList[i].active = false;
			mobileList[i].active = false;
			buttonList[i].active = false;
		}
			
		// The scores request asks for the circuit number, for example 5 for "silverstone".
		www = new WWW(url_circuit + trackID.ToString());	
	}
	
	void ProcessData()
	{
		
		// One entry per line, with tab-separated columns: id, time in milliseconds, name, bike
		// index, flag texture name and mobile flag.
		string[] rows = www.text.Split('\n');	
		
		for (int i = 0;i < 5 && i < rows.Length;i++) 
		{	
			string[] columns = rows[i].Split('\t');	
			
			int rowId, rowTime, rowMoto, rowMobile;
			// A row with too few columns or a non-numeric field is skipped, so its slot stays
			// hidden and its id keeps its old value.
			if (columns.Length < 6
				|| !int.TryParse(columns[0], out rowId)
				|| !int.TryParse(columns[1], out rowTime)
				|| !int.TryParse(columns[3], out rowMoto)
				|| !int.TryParse(columns[5], out rowMobile))
			{
				continue;
			}
			
			id[i] = rowId;
			
			timeList[i].text = TimeInt2String(rowTime);
			nameList[i].text = columns[2];

			motoList[i].active = true;
			// The bike index is zero-based like teamSelected, so 0 loads "moto_1".
			motoList[i].renderer.material.mainTexture = (Texture)Resources.Load("moto_" + (rowMoto+1));
			
			countryList[i].active = true;
			countryList[i].renderer.material.mainTexture = (Texture)Resources.Load("flags/" + columns[4]);

			mobileList[i].active = true;
			
			// A mobile value of 0 gets the Android material; any other number gets the Apple one.
			if (rowMobile==0)
			{
				mobileList[i].renderer.material = materialAndroid;
			}
			else
			{
				mobileList[i].renderer.material = materialApple;
			}
			
			buttonList[i].active = true;
		}
	
	}
	
	void SetupLaps()
	{
		// Writes the limits for the current trackID and sets mapPlayable; cases 0 to 11 are always
		// playable.
		switch(trackID)
		{
			case 0:
				LoadQatar();
				mapPlayable = true;
				break;
			case 1:
				LoadJerez();
				mapPlayable = true;
				break;
			case 2:
				LoadEstoril();
				mapPlayable = true;
				break;
			case 3:
				LoadLemans();
				mapPlayable = true;
				break;
			case 4:
				LoadMontmelo();
				mapPlayable = true;
				break;
			case 5:
				LoadSilverstone();
				mapPlayable = true;
				break;
			case 6:
				LoadAssen();
				mapPlayable = true;
				break;
			case 7:
				LoadSachsenring();
				mapPlayable = true;
				break;
			case 8:
				LoadMugello();
				mapPlayable = true;
				break;
			case 9:
				LoadLagunaseca();
				mapPlayable = true;
				break;
			case 10:
				LoadIndianapolis();
				mapPlayable = true;
				break;
			case 11:
				LoadBrno();
				mapPlayable = true;
				break;
			case 12:
				// From here on, a track is playable only in the full version or on or after a
				// fixed calendar date.
				LoadMisano();
                if(fullLiteScript.full == true || System.DateTime.Now >= new System.DateTime(2012,09,16))
				{
					mapPlayable = true;
				}
				else
				{
					mapPlayable = false;
				}
				break;
			case 13:
				LoadMotorland();
                if(fullLiteScript.full == true || System.DateTime.Now >= new System.DateTime(2012,09,30))
				{
					mapPlayable = true;
				}
				else
				{
					mapPlayable = false;
				}
				break;
			case 14:
				LoadMotegi();
                if(fullLiteScript.full == true || System.DateTime.Now >= new System.DateTime(2012,10,14))
				{
					mapPlayable = true;
				}
				else
				{
					mapPlayable = false;
				}
				break;
			case 15:
				LoadSepang();
                if(fullLiteScript.full == true || System.DateTime.Now >= new System.DateTime(2012,10,21))
				{
					mapPlayable = true;
				}
				else
				{
					mapPlayable = false;
				}
				break;
			case 16:
				LoadPhillip();
                if(fullLiteScript.full == true || System.DateTime.Now >= new System.DateTime(2012,10,28))
				{
					mapPlayable = true;
				}
				else
				{
					mapPlayable = false;
				}
				break;
			case 17:
				LoadValencia();
                if(fullLiteScript.full == true || System.DateTime.Now >= new System.DateTime(2012,11,11))
				{
					mapPlayable = true;
				}
				else
				{
					mapPlayable = false;
				}
				break;
		}
		
	}
	
	void Clear()
	{
		// Empties the names and times and hides the mobile and country planes; bikes and buttons
		// are left as they are.
		foreach (TextMesh nameMesh in nameList)
		{
			nameMesh.text = string.Empty;
		}
		
		foreach (TextMesh timeMesh in timeList)
		{
			timeMesh.text = string.Empty;
		}
		
		foreach (GameObject mobilePlane in mobileList)
		{
			mobilePlane.active = false;
		}
		
		foreach (GameObject countryPlane in countryList)
		{
			countryPlane.active = false;
		}
	}
	
	private string TimeInt2String(int timeInt) {
		
		// Splits milliseconds into minutes, seconds and milliseconds: 83456 gives 1, 23 and 456,
		// shown as "1:23.456".
		int mm = (timeInt/1000)/60;
		int ss = (timeInt/1000)-mm*60;
		int mmm = timeInt-(mm*60+ss)*1000;
		
		return string.Format("{0:0}:{1:00}.{2:000}",mm,ss,mmm);
	}
	
	void CheckPositionClickUp(Vector3 position) {
		
		ray = Camera.main.ScreenPointToRay (position);
		
		if (Physics.Raycast (ray, out hit)) {
			
			tagHit = hit.transform.tag;
			
			switch(tagHit) {
				case "MenuQuit":
					if (admob) {
						admob.DisableAds();
					}
				
					Application.LoadLevel(0);
					break;
				case "Next":
					// Wraps past the last track to 0, stores the new track name and reloads the
					// board.
					trackID++;
					if (trackID >= tracksName.Length)
					{
						trackID = 0;
					}
					
					PlayerPrefs.SetString("track",tracksName[trackID]);
					PlayerPrefs.Save();
					track = tracksName[trackID];
					ResetScores();
					break;
				case "Previous":
					// Wraps from 0 to the last track; the new name is kept only in the field, not
					// in PlayerPrefs.
					trackID--;
					if (trackID < 0)
					{
						trackID = tracksName.Length-1;
					}
					
					track = tracksName[trackID];
					ResetScores();
					break;
				case "Play1":
					// SetupLaps runs first so the medal limits and mapPlayable match this track; a
					// locked track sends no request.
					SetupLaps();
					if (mapPlayable) {
						wwwIDProcessed = false;
						www = new WWW(url_id + id[0].ToString());
					}
					break;
				case "Play2":
					SetupLaps();
					if (mapPlayable) {
						wwwIDProcessed = false;
						www = new WWW(url_id + id[1].ToString());
					}
					break;
				case "Play3":
					SetupLaps();
					if (mapPlayable) {
						wwwIDProcessed = false;
						www = new WWW(url_id + id[2].ToString());
					}
					break;
				case "Play4":
					SetupLaps();
					if (mapPlayable) {
						wwwIDProcessed = false;
						www = new WWW(url_id + id[3].ToString());
					}
					break;
				case "Play5":
					SetupLaps();
					if (mapPlayable) {
						wwwIDProcessed = false;
						www = new WWW(url_id + id[4].ToString());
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
		
		// Both checks read the single www field, so a Play tap replaces the scores request with
		// the id request.
		if (wwwProcessed == false)
		{
			if (www.isDone == true)
			{
				wwwProcessed = true;
				ProcessData();
			}
		}
		
		
		
		if (wwwIDProcessed == false)
		{
			if (www.isDone == true)
			{
				wwwIDProcessed = true;
				// A failed download is not saved as the rival replay, and the board stays open.
				if (www.error != null) return;
				
				// The downloaded text is written unchanged as the rival replay in persistent data.
				string bestLapReplayFile = Application.persistentDataPath+System.IO.Path.DirectorySeparatorChar+"vs_replay.rep";
				System.IO.File.WriteAllText(bestLapReplayFile,www.text);
				
				PlayerPrefs.SetInt("multiplayer",1);
				
				PlayerPrefs.Save();
				
				// The multiplayer flag is set and saved before the profile scene loads.
				Application.LoadLevel("profile");
			}
		}
		
	}
}
