/*
 * Keeps a single instance of the "FullLite"-tagged object alive across scene loads and destroys
 * any later duplicate. The surviving instance adds one to a launch counter in PlayerPrefs. From
 * the third launch on, the two bool fields pick one of four store links, which is passed to
 * VoteScript.Vote.
 */
using UnityEngine;

public class FullLiteScript : MonoBehaviour {
	
	public bool full;
	public bool amazon;
	
	void Awake() {
		if(GameObject.FindGameObjectsWithTag("FullLite").Length == 1) {
			DontDestroyOnLoad(gameObject);
			
			PlayerPrefs.SetInt("vote", PlayerPrefs.GetInt("vote", 0) + 1);
			PlayerPrefs.Save();
			
			if(PlayerPrefs.GetInt("vote", 0) >= 3) {
				string url;
				if(full) {
					if(amazon) {
						url = "http://www.amazon.com/gp/mas/dl/android?p=com.calrarel.motomobile2012pro";
					} else {
						url = "market://details?id=com.calrarel.motomobile2012pro";
					}
				} else {
					if(amazon) {
						url = "http://www.amazon.com/gp/mas/dl/android?p=com.calrarel.motomobile2012";
					} else {
						url = "market://details?id=com.calrarel.motomobile2012";
					}
				}
				gameObject.GetComponent<VoteScript>().Vote(url);
			}
			
		} else {
			Destroy(gameObject);
		}
	}

	
}
