/*
 * Keeps one ad controller alive across scenes and passes banner placement and disable calls to
 * AdmobFacade, doing nothing in the editor or when the FullLite object's flag marks the full
 * build.
 */
using UnityEngine;

public class AdmobScript : MonoBehaviour
{

	#region Private vars.
	private AdmobFacade admob;
	private bool full;
	#endregion

	#region Editable vars.
	private string publisherId = "YOUR_ADMOB_PUBLISHER_ID";
	#endregion

	// Use this for initialization
	void Awake ()
	{
		// Only the sole object tagged Admob survives scene loads, so a duplicate from a reloaded
		// scene destroys itself.
		if(GameObject.FindGameObjectsWithTag("Admob").Length == 1) DontDestroyOnLoad(gameObject);
		else Destroy(gameObject);
	}

	void Start ()
	{
		admob = new AdmobFacade();
		full = GameObject.FindGameObjectWithTag("FullLite").GetComponent<FullLiteScript>().full;
		if(!Application.isEditor && !full) admob.Init(publisherId);
	}

	#region Admob management methods
	public void ShowAdsBottomRight()
	{
		if(!Application.isEditor && !full) admob.ShowAdsBottomRight();
	}

	public void ShowAdsBottomLeft()
	{
		if(!Application.isEditor && !full) admob.ShowAdsBottomLeft();
	}
	
	public void ShowAdsTopRight()
	{
		if(!Application.isEditor && !full) admob.ShowAdsTopRight();
	}

	public void DisableAds()
	{
		if(!Application.isEditor && !full) admob.DisableAds();
	}
	#endregion
	
}
