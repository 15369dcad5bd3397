/*
 * Centres the minimap at the top of the screen. Each frame it places the player marker by scaling
 * the car's world x and z by the map's pixel size over CarScript.mapSize, then shifting it by half
 * the marker's size so the marker's centre sits on the spot.
 */
using UnityEngine;

public class GUIMinimapScript : MonoBehaviour {
	
	public GUITexture textureMap;
	public GUITexture texturePlayer;
	
	private CarScript carScript;
	
	void Start () {
		textureMap.pixelInset = new Rect(Screen.width / 2 - textureMap.pixelInset.width / 2f, Screen.height - textureMap.pixelInset.height, textureMap.pixelInset.width, textureMap.pixelInset.height);
		
		carScript = GameObject.FindGameObjectWithTag("Car").GetComponent<CarScript>();
	}
	
	void LateUpdate () {
		texturePlayer.pixelInset = new Rect(textureMap.pixelInset.x - texturePlayer.pixelInset.width / 2f + textureMap.pixelInset.width * carScript.thisTransform.position.x / carScript.mapSize.x,
											textureMap.pixelInset.y - texturePlayer.pixelInset.height / 2f + textureMap.pixelInset.height * carScript.thisTransform.position.z / carScript.mapSize.y,
											texturePlayer.pixelInset.width, texturePlayer.pixelInset.height);
	}
}
