/*
 * Runs the game's main menu. Each frame, Update turns a released click or touch into a raycast,
 * and CheckPositionClickUp acts on the tag of the object hit: it plays menu animations, opens a
 * leaderboard or store page, or writes the chosen track and its medal times to PlayerPrefs before
 * loading the next scene. Start hides buttons that don't apply, shows the cup earned on each track
 * and clears the multiplayer flag. For challenges, a number-pad keyboard collects a code, Update
 * sends it as a web request, and a reply that parses is saved as a replay file and enables Play.
 * The fields keyboardProcessed, loadUrl and multiplayerReady carry that exchange across frames.
 */
using UnityEngine;
using System;
using System.IO;

public class MainMenuScript : MonoBehaviour {
	/// <summary>
	/// Reused for every click; CheckPositionClickUp overwrites ray, hit and tagHit each time, so
	/// they only hold the latest click.
	/// </summary>
	private Ray ray;
	private string tagHit;
	private RaycastHit hit;
	/// <summary>
	/// Menu roots that are switched by playing "ShowMenu"/"HideMenu"/"ShowSubmenu"/"HideSubmenu"
	/// animations on them, not by activating or deactivating them.
	/// </summary>
	public GameObject menuMain;
	public GameObject menu1Player;
	public GameObject menuMultiplayer;
	public GameObject menuScores;
	public GameObject menuInfo;
	public GameObject multiplayerInfo;
	public GameObject multiplayerPlayButton;
	/// <summary>
	/// The challenge info panel's texts are reset to their bare labels whenever a new code is
	/// submitted or the multiplayer menu is left, and filled from the reply lines once a reply
	/// parses.
	/// </summary>
	public TextMesh multiplayerLoadingText;
	public TextMesh multiplayerNameText;
	public TextMesh multiplayerTrackText;
	public TextMesh multiplayerTimeText;
	/// <summary>
	/// True while the challenge panel is faded in, so leaving the multiplayer menu fades it out and
	/// resets it only when it is actually shown.
	/// </summary>
	private bool multiplayerInfoShown;
	public GameObject unlockMap;
	public GameObject wheel;
	public AudioClip soundSelection;
	public AudioClip soundStart;
	/// <summary>
	/// Receives the remaining-days count when a locked track is tapped.
	/// </summary>
	public TextMesh daysUnlockMap;
	/// <summary>
	/// Materials assigned by SetupCup for cup levels 3, 2 and 1 respectively.
	/// </summary>
	public Material goldCup;
	public Material silverCup;
	public Material bronzeCup;
	/// <summary>
	/// Each cup object is left as the scene has it unless its track has a saved cup level from 1 to
	/// 3, in which case it is activated and given a medal material.
	/// </summary>
	public GameObject qatarCup;
	public GameObject jerezCup;
	public GameObject estorilCup;
	public GameObject lemansCup;
	public GameObject montmeloCup;
	public GameObject silverstoneCup;
	public GameObject assenCup;
	public GameObject sachsenringCup;
	public GameObject mugelloCup;
	public GameObject lagunasecaCup;
	public GameObject indianapolisCup;
	public GameObject brnoCup;
	public GameObject misanoCup;
	public GameObject motorlandCup;
	public GameObject motegiCup;
	public GameObject sepangCup;
	public GameObject phillipCup;
	public GameObject valenciaCup;
	/// <summary>
	/// Index order matters: a replay's track number is used both as an index here and as the case
	/// number in the ButtonPlay switch, so 0 is qatar, 9 is laguna seca and 17 is valencia;
	/// reordering this array would break both.
	/// </summary>
	private string[] tracksName = new string[]{"qatar", "jerez", "estoril", "lemans", "montmelo", "silverstone", 
		"assen", "sachsenring", "mugello", "laguna seca", "indianapolis", "brno", "misano", "motorland", "motegi", 
		"sepang", "phillip island", "valencia"};
	private AudioSource thisAudio;
	/// <summary>
	/// Open only after a challenge tap; Update polls it for completion.
	/// </summary>
	private TouchScreenKeyboard keyboard;
	/// <summary>
	/// The entered code is appended directly after "id=" to form the request address.
	/// </summary>
	private string url_getcode = "http://www.calrarel.example:8080/MotoMobileWar/ServletDataById?id=";
	private AdmobScript admob;
	/// <summary>
	/// Set when a locked track's countdown panel is faded in, so the single-player back button
	/// knows to fade it out.
	/// </summary>
	private bool unlockMapShown;
	/// <summary>
	/// Current page of the single-player track list, kept within 0 to 8 by the up/down handlers;
	/// each step plays the matching "MenuA-MenuB" animation.
	/// </summary>
	private int menu1playerMenu;
	/// <summary>
	/// Same 0 to 8 page scheme as menu1playerMenu, for the scores list.
	/// </summary>
	private int menuScoresMenu;
	/// <summary>
	/// Last entered challenge code, trimmed; it also seeds the keyboard the next time it opens.
	/// </summary>
	private string code;
	public TextMesh codeText;
	/// <summary>
	/// Holds the current challenge request; ButtonPlay re-reads its text, so it must not be
	/// replaced between a successful parse and the Play tap.
	/// </summary>
	private WWW www;
	/// <summary>
	/// True from the moment a request is created until Update sees it finish, so the reply is
	/// processed exactly once.
	/// </summary>
	private bool loadUrl;
	/// <summary>
	/// Set only after the reply has parsed and the replay file is written; cleared whenever a new
	/// code is submitted.
	/// </summary>
	private bool multiplayerReady;
	private string multiplayerTrack;
	/// <summary>
	/// Guards against handling the same finished keyboard twice: keyboard.done stays true after
	/// input ends, so without this flag Update would resend the request every frame.
	/// </summary>
	private bool keyboardProcessed;
	public GameObject buttonFullVersion;
	public GameObject buttonGameCenter;
	/// <summary>
	/// Supplies the full and amazon flags that hide the upgrade button, bypass track date locks and
	/// choose the store page.
	/// </summary>
	private FullLiteScript fullLiteScript;
	
	/// <summary>
	/// Requires objects tagged "FullLite" and "Admob" in the loaded scenes, because both lookups
	/// chain GetComponent directly onto FindGameObjectWithTag.
	/// </summary>
	void Start(){	
		// The leaderboard button calls Social.ShowLeaderboardUI, so it is offered only on iPhone
		// builds.
		if(Application.platform != RuntimePlatform.IPhonePlayer){
			buttonGameCenter.SetActive(false);
		}
		
		fullLiteScript = GameObject.FindGameObjectWithTag("FullLite").GetComponent<FullLiteScript>();
		if(fullLiteScript.full){
			buttonFullVersion.SetActive(false);
		}
		
		// Cached AudioSource used for every menu click and start sound.
		thisAudio = audio;
		
		menu1playerMenu = 0;
		menuScoresMenu = 0;
		
		admob = GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobScript>();
		// Unity's object truthiness check, so a destroyed or missing component skips the ad call.
		if(admob){
			admob.ShowAdsTopRight();
		}
		
		// Track keys here must match the names written by the Load methods and scores cases, since
		// cups are stored under "<track>_cup".
		SetupCup("qatar", qatarCup);
		SetupCup("jerez", jerezCup);
		SetupCup("estoril", estorilCup);
		SetupCup("lemans", lemansCup);
		SetupCup("montmelo", montmeloCup);
		SetupCup("silverstone", silverstoneCup);
		SetupCup("assen", assenCup);
		SetupCup("sachsenring", sachsenringCup);
		SetupCup("mugello", mugelloCup);
		SetupCup("laguna seca", lagunasecaCup);
		SetupCup("indianapolis", indianapolisCup);
		SetupCup("brno", brnoCup);
		SetupCup("misano", misanoCup);
		SetupCup("motorland", motorlandCup);
		SetupCup("motegi", motegiCup);
		SetupCup("sepang", sepangCup);
		SetupCup("phillip island", phillipCup);
		SetupCup("valencia", valenciaCup);
				
		// Resets the per-visit UI state so panels start hidden every time the menu scene is
		// loaded.
		unlockMapShown = false;
		multiplayerInfoShown = false;
		loadUrl = false;
		multiplayerReady = false;
		
		// Returning to the menu always leaves single-player mode as the default; only ButtonPlay
		// sets this back to 1.
		PlayerPrefs.SetInt("multiplayer", 0);
		PlayerPrefs.Save();
		
		// Starts true so Update ignores the keyboard until a challenge tap opens it.
		keyboardProcessed = true;
	}
	
	/// <summary>
	/// Reads the saved cup level for a track, for example "jerez_cup" = 2, and shows the cup object
	/// with the silver material; 0 or a missing key hits the default branch and the cup is left
	/// untouched.
	/// </summary>
	private void SetupCup(string track, GameObject cup){
		switch(PlayerPrefs.GetInt(track+"_cup", 0)){
			case 3:
				cup.SetActive(true);
				cup.renderer.material = goldCup;
				break;
			case 2:
				cup.SetActive(true);
				cup.renderer.material = silverCup;
				break;
			case 1:
				cup.SetActive(true);
				cup.renderer.material = bronzeCup;
				break;
			default:
				break;	
		}
	}
	
	/// <summary>
	/// Checks a challenge reply: split on newlines it needs at least six lines, and line index 2
	/// must be an integer naming a valid tracksName entry; on success track holds that index,
	/// otherwise it is set to -1.
	/// </summary>
	private bool TryGetReplayTrack(string text, out int track){
		string[] lines = text.Split('\n');
		// Example: a reply of "Ann\nx\n3\ny\nz\n24.1" splits into six lines, lines[2] parses as 3,
		// which is within 0 to 17, so it returns true with track 3 (lemans); with only five lines
		// it fails before any parsing.
		if(lines.Length > 5 && int.TryParse(lines[2], out track) && track >= 0 && track < tracksName.Length){
			return true;
		}
		// An out parameter must be assigned on every path, and -1 falls through the ButtonPlay
		// switch to its default branch.
		track = -1;
		return false;
	}
	
	/// <summary>
	/// Each Load method writes the same set of keys for one track: its name, track_time reset to
	/// 1000, and medal thresholds that are 2 apart with gold lowest. Here that gives gold 19,
	/// silver 21 and bronze 23. Save flushes them before the next scene reads them.
	/// </summary>
	private void LoadQatar(){
		PlayerPrefs.SetString("track", "qatar");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 19);
		PlayerPrefs.SetFloat("silver_time", 21);
		PlayerPrefs.SetFloat("bronze_time", 23);
		PlayerPrefs.Save();
	}
	
	private void LoadJerez(){
		PlayerPrefs.SetString("track", "jerez");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 25.5f);
		PlayerPrefs.SetFloat("silver_time", 27.5f);
		PlayerPrefs.SetFloat("bronze_time", 29.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadEstoril(){
		PlayerPrefs.SetString("track", "estoril");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 22.5f);
		PlayerPrefs.SetFloat("silver_time", 24.5f);
		PlayerPrefs.SetFloat("bronze_time", 26.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadLemans(){
		PlayerPrefs.SetString("track", "lemans");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 21.5f);
		PlayerPrefs.SetFloat("silver_time", 23.5f);
		PlayerPrefs.SetFloat("bronze_time", 25.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadMontmelo(){
		PlayerPrefs.SetString("track", "montmelo");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 21);
		PlayerPrefs.SetFloat("silver_time", 23);
		PlayerPrefs.SetFloat("bronze_time", 25);
		PlayerPrefs.Save();
	}
	
	private void LoadSilverstone(){
		PlayerPrefs.SetString("track", "silverstone");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 16.5f);
		PlayerPrefs.SetFloat("silver_time", 18.5f);
		PlayerPrefs.SetFloat("bronze_time", 20.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadAssen(){
		PlayerPrefs.SetString("track", "assen");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 15.5f);
		PlayerPrefs.SetFloat("silver_time", 17.5f);
		PlayerPrefs.SetFloat("bronze_time", 19.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadSachsenring(){
		PlayerPrefs.SetString("track", "sachsenring");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 17.5f);
		PlayerPrefs.SetFloat("silver_time", 19.5f);
		PlayerPrefs.SetFloat("bronze_time", 21.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadMugello(){
		PlayerPrefs.SetString("track", "mugello");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 20.5f);
		PlayerPrefs.SetFloat("silver_time", 22.5f);
		PlayerPrefs.SetFloat("bronze_time", 24.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadLagunaseca(){
		PlayerPrefs.SetString("track", "laguna seca");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 19);
		PlayerPrefs.SetFloat("silver_time", 21);
		PlayerPrefs.SetFloat("bronze_time", 23);
		PlayerPrefs.Save();
	}
	
	private void LoadIndianapolis(){
		PlayerPrefs.SetString("track", "indianapolis");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 20.5f);
		PlayerPrefs.SetFloat("silver_time", 22.5f);
		PlayerPrefs.SetFloat("bronze_time", 24.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadBrno(){
		PlayerPrefs.SetString("track", "brno");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 19);
		PlayerPrefs.SetFloat("silver_time", 21);
		PlayerPrefs.SetFloat("bronze_time", 23);
		PlayerPrefs.Save();
	}
	
	private void LoadMisano(){
		PlayerPrefs.SetString("track", "misano");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 20.5f);
		PlayerPrefs.SetFloat("silver_time", 22.5f);
		PlayerPrefs.SetFloat("bronze_time", 24.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadMotorland(){
		PlayerPrefs.SetString("track", "motorland");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 14);
		PlayerPrefs.SetFloat("silver_time", 16);
		PlayerPrefs.SetFloat("bronze_time", 18);
		PlayerPrefs.Save();
	}
	
	private void LoadMotegi(){
		PlayerPrefs.SetString("track", "motegi");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 19.5f);
		PlayerPrefs.SetFloat("silver_time", 21.5f);
		PlayerPrefs.SetFloat("bronze_time", 23.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadSepang(){
		PlayerPrefs.SetString("track", "sepang");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 20.5f);
		PlayerPrefs.SetFloat("silver_time", 22.5f);
		PlayerPrefs.SetFloat("bronze_time", 24.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadPhillipIsland(){
		PlayerPrefs.SetString("track", "phillip island");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 17.5f);
		PlayerPrefs.SetFloat("silver_time", 19.5f);
		PlayerPrefs.SetFloat("bronze_time", 21.5f);
		PlayerPrefs.Save();
	}
	
	private void LoadValencia(){
		PlayerPrefs.SetString("track", "valencia");
		PlayerPrefs.SetFloat("track_time", 1000);
		PlayerPrefs.SetFloat("gold_time", 22);
		PlayerPrefs.SetFloat("silver_time", 24);
		PlayerPrefs.SetFloat("bronze_time", 26);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Dispatches a released click or touch by the tag of the first collider the camera ray hits; a
	/// miss, or a tag not listed, does nothing.
	/// </summary>
	void CheckPositionClickUp(Vector3 position){
		ray = Camera.main.ScreenPointToRay(position);
		if(Physics.Raycast(ray, out hit)){
			tagHit = hit.transform.tag;
			switch(tagHit){
				case "GameCenter":
					Social.ShowLeaderboardUI();
					break;
				// Steps the single-player list one page back; at page 0 the default branch leaves
				// it unchanged, so the index cannot go below 0.
				case "Menu1PlayerDown":
					switch(menu1playerMenu){
						case 1:
							menu1playerMenu = 0;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu1-Menu0");
							break;
						case 2:
							menu1playerMenu = 1;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu2-Menu1");
							break;
						case 3:
							menu1playerMenu = 2;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu3-Menu2");
							break;
						case 4:
							menu1playerMenu = 3;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu4-Menu3");
							break;
						case 5:
							menu1playerMenu = 4;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu5-Menu4");
							break;
						case 6:
							menu1playerMenu = 5;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu6-Menu5");
							break;
						case 7:
							menu1playerMenu = 6;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu7-Menu6");
							break;
						case 8:
							menu1playerMenu = 7;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu8-Menu7");
							break;
						default:
							break;
					}
					break;
				// Steps one page forward; at page 8 the default branch stops it, so the index
				// never exceeds 8 and always matches an existing animation name.
				case "Menu1PlayerUp":
					switch(menu1playerMenu){
						case 0:
							menu1playerMenu = 1;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu0-Menu1");
							break;
						case 1:
							menu1playerMenu = 2;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu1-Menu2");
							break;
						case 2:
							menu1playerMenu = 3;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu2-Menu3");
							break;
						case 3:
							menu1playerMenu = 4;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu3-Menu4");
							break;
						case 4:
							menu1playerMenu = 5;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu4-Menu5");
							break;
						case 5:
							menu1playerMenu = 6;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu5-Menu6");
							break;
						case 6:
							menu1playerMenu = 7;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu6-Menu7");
							break;
						case 7:
							menu1playerMenu = 8;
							thisAudio.PlayOneShot(soundSelection);
							menu1Player.animation.Play("Menu7-Menu8");
							break;
						default:
							break;
					}
					break;
				// The first twelve tracks start unconditionally: start sound, ads off, medal times
				// stored, then the profile scene.
				case "Menu1PlayerQatar":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadQatar();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerJerez":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadJerez();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerEstoril":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadEstoril();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerLemans":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadLemans();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerMontmelo":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadMontmelo();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerSilverstone":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadSilverstone();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerAssen":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadAssen();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerSachsenring":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadSachsenring();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerMugello":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadMugello();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerLagunaseca":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadLagunaseca();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerIndianapolis":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadIndianapolis();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerBrno":
					thisAudio.PlayOneShot(soundStart);
					if(admob)
						admob.DisableAds();
					LoadBrno();
					Application.LoadLevel("profile");
					break;
				case "Menu1PlayerMisano":
					// Later tracks unlock either through the full version or once the local clock
					// reaches that track's fixed date; otherwise the countdown panel is shown
					// instead of starting.
					if(fullLiteScript.full || DateTime.Now >= new DateTime(2012, 9, 16)){
						thisAudio.PlayOneShot(soundStart);
						if(admob)
							admob.DisableAds();
						LoadMisano();
						Application.LoadLevel("profile");
					}else{
						unlockMapShown = true;
						TimeSpan ts = new DateTime(2012, 9, 16) - DateTime.Now;
						// ts.Days truncates toward zero, so adding 1 rounds the remaining time up:
						// 2.5 days left shows "3 days", and 0.3 days left shows "1 day", which
						// also picks the singular wording.
						int dias = ts.Days + 1;
						if(dias == 1){
							daysUnlockMap.text = string.Empty + dias + " day, until the";
						}else{
							daysUnlockMap.text = string.Empty + dias + " days, until the";
						}
						unlockMap.animation.Play("Alphafunding-fadein");
					}
					break;
				case "Menu1PlayerMotorland":
					// Same unlock-or-countdown pattern as the previous track, with its own date.
					if(fullLiteScript.full || DateTime.Now >= new DateTime(2012, 9, 30)){
						thisAudio.PlayOneShot(soundStart);
						if(admob)
							admob.DisableAds();
						LoadMotorland();
						Application.LoadLevel("profile");
					}else{
						unlockMapShown = true;
						TimeSpan ts = new DateTime(2012, 9, 30) - DateTime.Now;
						int dias = ts.Days + 1;
						if(dias == 1){
							daysUnlockMap.text = string.Empty + dias + " day, until the";
						}else{
							daysUnlockMap.text = string.Empty + dias + " days, until the";
						}
						unlockMap.animation.Play("Alphafunding-fadein");
					}
					break;
				case "Menu1PlayerMotegi":
					if(fullLiteScript.full || DateTime.Now >= new DateTime(2012, 10, 14)){
						thisAudio.PlayOneShot(soundStart);
						if(admob)
							admob.DisableAds();
						LoadMotegi();
						Application.LoadLevel("profile");
					}else{
						unlockMapShown = true;
						TimeSpan ts = new DateTime(2012, 10, 14) - DateTime.Now;
						int dias = ts.Days + 1;
						if(dias == 1){
							daysUnlockMap.text = string.Empty + dias + " day, until the";
						}else{
							daysUnlockMap.text = string.Empty + dias + " days, until the";
						}
						unlockMap.animation.Play("Alphafunding-fadein");
					}
					break;
				case "Menu1PlayerSepang":
					if(fullLiteScript.full || DateTime.Now >= new DateTime(2012, 10, 21)){
						thisAudio.PlayOneShot(soundStart);
						if(admob)
							admob.DisableAds();
						LoadSepang();
						Application.LoadLevel("profile");
					}else{
						unlockMapShown = true;
						TimeSpan ts = new DateTime(2012, 10, 21) - DateTime.Now;
						int dias = ts.Days + 1;
						if(dias == 1){
							daysUnlockMap.text = string.Empty + dias + " day, until the";
						}else{
							daysUnlockMap.text = string.Empty + dias + " days, until the";
						}
						unlockMap.animation.Play("Alphafunding-fadein");
					}
					break;
				case "Menu1PlayerPhillip":
					if(fullLiteScript.full || DateTime.Now >= new DateTime(2012, 10, 28)){
						thisAudio.PlayOneShot(soundStart);
						if(admob)
							admob.DisableAds();
						LoadPhillipIsland();
						Application.LoadLevel("profile");
					}else{
						unlockMapShown = true;
						TimeSpan ts = new DateTime(2012, 10, 28) - DateTime.Now;
						int dias = ts.Days + 1;
						if(dias == 1){
							daysUnlockMap.text = string.Empty + dias + " day, until the";
						}else{
							daysUnlockMap.text = string.Empty + dias + " days, until the";
						}
						unlockMap.animation.Play("Alphafunding-fadein");
					}
					break;
				case "Menu1PlayerValencia":
					if(fullLiteScript.full || DateTime.Now >= new DateTime(2012, 11, 11)){
						thisAudio.PlayOneShot(soundStart);
						if(admob)
							admob.DisableAds();
						LoadValencia();
						Application.LoadLevel("profile");
					}else{
						unlockMapShown = true;
						TimeSpan ts = new DateTime(2012, 11, 11) - DateTime.Now;
						int dias = ts.Days + 1;
						if(dias == 1){
							daysUnlockMap.text = string.Empty + dias + " day, until the";
						}else{
							daysUnlockMap.text = string.Empty + dias + " days, until the";
						}
						unlockMap.animation.Play("Alphafunding-fadein");
					}
					break;
				// Always opens the track list at page 0, matching the animation state that
				// "ShowSubmenu" starts from.
				case "Menu1Player":
					menu1playerMenu = 0;
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("HideMenu");
					menu1Player.animation.Play("ShowSubmenu");
					wheel.animation.Play("WheelMenu-1Player");
					break;
				case "MenuMultiplayer":
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("HideMenu");
					menuMultiplayer.animation.Play("ShowSubmenu");
					wheel.animation.Play("WheelMenu-Multiplayer");
					break;
				case "MenuScores":
					menuScoresMenu = 0;
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("HideMenu");
					menuScores.animation.Play("ShowSubmenu");
					wheel.animation.Play("WheelMenu-Scores");
					break;
				case "MenuInfo":
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("HideMenu");
					menuInfo.animation.Play("ShowSubmenu");
					wheel.animation.Play("WheelMenu-Info");
					break;
				// Fades out any open countdown panel first, so it does not stay visible over the
				// main menu.
				case "Menu1PlayerBack":
					if(unlockMapShown){
						unlockMapShown = false;
						unlockMap.animation.Play("Alphafunding-fadeout");
					}
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("ShowMenu");
					menu1Player.animation.Play("HideSubmenu");
					wheel.animation.Play("Wheel1Player-Menu");
					break;
				case "MenuMultiplayerBack":
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("ShowMenu");
					menuMultiplayer.animation.Play("HideSubmenu");
					wheel.animation.Play("WheelMultiplayer-Menu");
					// Resets the challenge panel to its blank labels and hides Play, so a later
					// visit does not show the previous reply's details.
					if(multiplayerInfoShown){
						multiplayerInfoShown = false;
						multiplayerInfo.animation.Play("Alphafunding-fadeout");
						multiplayerLoadingText.text = "Loading...";
						multiplayerNameText.text = "Name:";
						multiplayerTimeText.text = "Time:";
						multiplayerTrackText.text = "Track:";
						multiplayerPlayButton.SetActive(false);
					}
					break;
				case "MenuScoresDown":
					switch(menuScoresMenu){
						case 1:
							menuScoresMenu = 0;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu1-Menu0");
							break;
						case 2:
							menuScoresMenu = 1;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu2-Menu1");
							break;
						case 3:
							menuScoresMenu = 2;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu3-Menu2");
							break;
						case 4:
							menuScoresMenu = 3;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu4-Menu3");
							break;
						case 5:
							menuScoresMenu = 4;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu5-Menu4");
							break;
						case 6:
							menuScoresMenu = 5;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu6-Menu5");
							break;
						case 7:
							menuScoresMenu = 6;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu7-Menu6");
							break;
						case 8:
							menuScoresMenu = 7;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu8-Menu7");
							break;
						default:
							break;
					}
					break;
				case "MenuScoresUp":
					switch(menuScoresMenu){
						case 0:
							menuScoresMenu = 1;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu0-Menu1");
							break;
						case 1:
							menuScoresMenu = 2;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu1-Menu2");
							break;
						case 2:
							menuScoresMenu = 3;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu2-Menu3");
							break;
						case 3:
							menuScoresMenu = 4;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu3-Menu4");
							break;
						case 4:
							menuScoresMenu = 5;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu4-Menu5");
							break;
						case 5:
							menuScoresMenu = 6;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu5-Menu6");
							break;
						case 6:
							menuScoresMenu = 7;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu6-Menu7");
							break;
						case 7:
							menuScoresMenu = 8;
							thisAudio.PlayOneShot(soundSelection);
							menuScores.animation.Play("Menu7-Menu8");
							break;
						default:
							break;
					}
					break;
				// Only the track key is set for the scores scene, without medal times or Save;
				// within the same session PlayerPrefs returns the new value to the next scene
				// anyway.
				case "MenuScoresQatar":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "qatar");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresJerez":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "jerez");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresEstoril":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "estoril");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresLemans":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "lemans");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresMontmelo":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "montmelo");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresSilverstone":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "silverstone");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresAssen":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "assen");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresSachsenring":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "sachsenring");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresMugello":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "mugello");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresLagunaseca":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "laguna seca");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresIndianapolis":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "indianapolis");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresBrno":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "brno");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresMisano":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "misano");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresMotorland":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "motorland");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresMotegi":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "motegi");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresSepang":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "sepang");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresPhillip":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "phillip island");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresValencia":
					thisAudio.PlayOneShot(soundSelection);
					PlayerPrefs.SetString("track", "valencia");
					Application.LoadLevel("world_score");
					break;
				case "MenuScoresBack":
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("ShowMenu");
					menuScores.animation.Play("HideSubmenu");
					wheel.animation.Play("WheelScores-Menu");
					break;
				case "MenuInfoBack":
					thisAudio.PlayOneShot(soundSelection);
					menuMain.animation.Play("ShowMenu");
					menuInfo.animation.Play("HideSubmenu");
					wheel.animation.Play("WheelInfo-Menu");
					break;
				// Application.Quit has no effect in the editor and on some platforms, so this tag
				// may do nothing there.
				case "MenuQuit":
					Application.Quit();
					break;
				case "MenuScoresChallenge":
					// Cleared before opening so that Update handles this keyboard's result once it
					// reports done.
					keyboardProcessed = false;
					// Opens a number pad prefilled with the last code; code is null before the
					// first entry.
					keyboard = TouchScreenKeyboard.Open(code, TouchScreenKeyboardType.NumberPad);
					break;
				case "ButtonPlay":
					// multiplayerReady is only true after www's reply has parsed, so the track
					// read below is always in range on this path.
					if(multiplayerReady){
						// Saved before the track data so the profile scene that loads next sees
						// multiplayer mode on.
						PlayerPrefs.SetInt("multiplayer", 1);
						PlayerPrefs.Save();
						int track;
						TryGetReplayTrack(www.text, out track);
						// Case numbers follow the tracksName order; unlike the single-player path,
						// no date lock, start sound or ad change is applied here.
						switch(track){
							case 0:
								LoadQatar();
								Application.LoadLevel("profile");
								break;
							case 1:
								LoadJerez();
								Application.LoadLevel("profile");
								break;
							case 2:
								LoadEstoril();
								Application.LoadLevel("profile");
								break;
							case 3:
								LoadLemans();
								Application.LoadLevel("profile");
								break;
							case 4:
								LoadMontmelo();
								Application.LoadLevel("profile");
								break;
							case 5:
								LoadSilverstone();
								Application.LoadLevel("profile");
								break;
							case 6:
								LoadAssen();
								Application.LoadLevel("profile");
								break;
							case 7:
								LoadSachsenring();
								Application.LoadLevel("profile");
								break;
							case 8:
								LoadMugello();
								Application.LoadLevel("profile");
								break;
							case 9:
								LoadLagunaseca();
								Application.LoadLevel("profile");
								break;
							case 10:
								LoadIndianapolis();
								Application.LoadLevel("profile");
								break;
							case 11:
								LoadBrno();
								Application.LoadLevel("profile");
								break;
							case 12:
								LoadMisano();
								Application.LoadLevel("profile");
								break;
							case 13:
								LoadMotorland();
								Application.LoadLevel("profile");
								break;
							case 14:
								LoadMotegi();
								Application.LoadLevel("profile");
								break;
							case 15:
								LoadSepang();
								Application.LoadLevel("profile");
								break;
							case 16:
								LoadPhillipIsland();
								Application.LoadLevel("profile");
								break;
							case 17:
								LoadValencia();
								Application.LoadLevel("profile");
								break;
							// Reached with -1 if the reply did not parse, leaving the menu as it
							// is.
							default:
								break;
						}
					}
					break;
				case "FullVersion":
					// The amazon flag picks which store page opens for the full version.
					if(fullLiteScript.amazon){
						Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.calrarel.motomobile2012pro");
					}else{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.calrarel.motomobile2012pro");
					}
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Handles input first, then the keyboard result, then the pending request, so a code submitted
	/// this frame starts its request in the same frame it is entered.
	/// </summary>
	void Update(){
		// Unity reports a released single touch as mouse button 0 by default, so this also covers
		// taps.
		if(Input.GetMouseButtonUp(0)){
			CheckPositionClickUp(Input.mousePosition);
		}
		
		// Runs once per keyboard session: keyboardProcessed is set back to true before anything
		// else.
		if(keyboard != null && keyboard.done && !keyboardProcessed){
			keyboardProcessed = true;
			// Trimmed so stray spaces from the keyboard don't end up in the request address or the
			// displayed code.
			code = keyboard.text.Trim();
			codeText.text = code;
			// Creating the WWW starts the request immediately; loadUrl makes the block below poll
			// it on later frames.
			www = new WWW(url_getcode+code);
			loadUrl = true;
			// The panel shows "Loading..." while the request runs, and Play waits for the new
			// response.
			multiplayerReady = false;
			multiplayerPlayButton.SetActive(false);
			multiplayerLoadingText.text = "Loading...";
			multiplayerNameText.text = "Name:";
			multiplayerTimeText.text = "Time:";
			multiplayerTrackText.text = "Track:";
			multiplayerInfo.animation.Play("Alphafunding-fadein");
			multiplayerInfoShown = true;
		}
		
		// Polled every frame until the request finishes; the flag is cleared on completion whether
		// or not the reply parses, so a bad reply leaves the panel on "Loading..." until a new
		// code is entered.
		if(loadUrl){
			if(www.isDone){
				loadUrl = false;
				int replayTrack;
				// Uses the same check as ButtonPlay, so a reply accepted here is also accepted
				// when Play is pressed.
				if(TryGetReplayTrack(www.text, out replayTrack)){
					string[] lines = www.text.Split('\n');
					multiplayerPlayButton.SetActive(true);
					// Overwrites the same replay file on each successful reply, under the app's
					// persistent data folder.
					string filePath = Application.persistentDataPath + Path.DirectorySeparatorChar + "vs_replay.rep";
					// Written before multiplayerReady is set, so Play can only be pressed once the
					// file exists.
					File.WriteAllText(filePath, www.text);
					multiplayerLoadingText.text = "Ready!";
					multiplayerNameText.text = "Name: " + lines[0];
					multiplayerTrackText.text = "Track: " + tracksName[replayTrack];
					multiplayerTimeText.text = "Time: " + lines[5];
					// Set last, after the file and texts are in place, which enables the
					// ButtonPlay branch.
					multiplayerReady = true;
				}
			}
		}
	}

}
