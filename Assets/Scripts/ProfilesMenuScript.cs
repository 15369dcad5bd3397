/*
 * Runs the profile menu, where the player sets a display name and a team and can go back, start a
 * race or open a store page. Update turns each mouse-button release or touch release into a
 * raycast, and CheckPositionClickUp acts on the tag of the collider it hits. The on-screen
 * keyboard is opened there, but its text is read later in Update once it reports done. Name and
 * team are kept in PlayerPrefs under "name" and "team", and fullLiteScript decides which teams may
 * be saved.
 */
using UnityEngine;

public class ProfilesMenuScript : MonoBehaviour {
	
	private Ray ray;
	private string tagHit;
	private RaycastHit hit;
	
	private AdmobScript admob;
	
	private string nameString;
	private TouchScreenKeyboard keyboard;
	
	public TextMesh nameTextmesh;
	
	/// <summary>
	/// Team index from 0 to 13, wrapped at both ends; texture names use index+1, so team 0 loads
	/// "team/equipo_1" and "moto_1".
	/// </summary>
	private int teamSelected;
	public GameObject teamGraphic;
	public GameObject motorcycleGraphic;
	
	public GameObject lockedGraphic;
	public GameObject buttonFullVersion;
	
	private FullLiteScript fullLiteScript;
	
	void Start () 
	{
		// Needs an object tagged "FullLite" in the scene, or GetComponent is called on null; in
		// the full version the upgrade button is hidden.
		fullLiteScript = GameObject.FindGameObjectWithTag("FullLite").GetComponent<FullLiteScript>();
		if (fullLiteScript.full == true)
		{
			buttonFullVersion.active = false;
		}
		
		nameString = PlayerPrefs.GetString("name","unnamed");
		nameTextmesh.text = nameString;
		
		teamSelected = PlayerPrefs.GetInt("team",0);
		teamGraphic.renderer.material.mainTexture = (Texture)Resources.Load("team/equipo_" + (teamSelected+1));
		motorcycleGraphic.renderer.material.mainTexture = (Texture)Resources.Load("moto_" + (teamSelected+1));
		
		// The ad object is optional, so every later use of admob checks it first.
		if (GameObject.FindGameObjectWithTag("Admob")) {
			admob = GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobScript>();
		}
		
		if (admob) {
			admob.ShowAdsBottomRight();
		}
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
				case "ProfileName":
				
					// Only opens the keyboard; Update picks up the edited text once the keyboard
					// is done.
					keyboard = TouchScreenKeyboard.Open(nameString, TouchScreenKeyboardType.ASCIICapable);
				
					break;
				case "ProfileTeamBack":
				
					// Stepping back from 0 wraps to 13, the last team, so the cycle never leaves
					// the 0 to 13 range.
					teamSelected --;
					if (teamSelected < 0)
					{
						teamSelected = 13;
					}
						
					teamGraphic.renderer.material.mainTexture = (Texture)Resources.Load("team/equipo_" + (teamSelected+1));
					motorcycleGraphic.renderer.material.mainTexture = (Texture)Resources.Load("moto_" + (teamSelected+1));
						
					if (fullLiteScript.full == true)
					{
						PlayerPrefs.SetInt("team",teamSelected);
					}
					else
					{
						// In the lite version only team 0 is stored: browsing to team 5 still
						// shows its graphics, but saves 0 and shows the locked graphic.
						if(teamSelected != 0)
						{
							PlayerPrefs.SetInt("team",0);
							lockedGraphic.active = true;
						}
						else
						{
							PlayerPrefs.SetInt("team",teamSelected);
							lockedGraphic.active = false;
						}
					}
					PlayerPrefs.Save();
				
					break;		
				
				case "ProfileTeamNext":
				
					teamSelected ++;
					if (teamSelected >= 14)
					{
						teamSelected = 0;
					}
						
					teamGraphic.renderer.material.mainTexture = (Texture)Resources.Load("team/equipo_" + (teamSelected+1));
					motorcycleGraphic.renderer.material.mainTexture = (Texture)Resources.Load("moto_" + (teamSelected+1));
						
					if (fullLiteScript.full == true)
					{
						PlayerPrefs.SetInt("team",teamSelected);
					}
					else
					{
						if(teamSelected != 0)
						{
							PlayerPrefs.SetInt("team",0);
							lockedGraphic.active = true;
						}
						else
						{
							PlayerPrefs.SetInt("team",teamSelected);
							lockedGraphic.active = false;
						}
					}
					PlayerPrefs.Save();
				
					break;		
				
				case "ButtonPlay":
					if (admob) {
						admob.DisableAds();
					}
					
					// Loads the scene named by the stored track; if no track was ever stored, the
					// name is empty.
					Application.LoadLevel(PlayerPrefs.GetString("track",string.Empty));
					break;
					
				case "FullVersion":
					// The flag on fullLiteScript picks which of two store pages opens.
					if (fullLiteScript.amazon)
					{
						Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.calrarel.motomobile2012pro");
					}
					else
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.calrarel.motomobile2012pro");
					}
					break;
			}
		}
	}
	
	void Update () {
	
		//Detectamos toque en pantalla para lanzar el RayCast
		if (Input.GetMouseButtonUp (0)) {
			CheckPositionClickUp(Input.mousePosition);
		}

		if (keyboard != null)
		{
			if (keyboard.done == true)
			{
				// The name is trimmed and cut to its first 16 characters before it is shown and
				// saved.
				nameString = keyboard.text.Trim();
				if (nameString.Length > 16)
				{
					nameString = nameString.Remove(16);
				}
				nameTextmesh.text = nameString;
				PlayerPrefs.SetString("name",nameString);
				PlayerPrefs.Save();
			}
		}
	}
}
