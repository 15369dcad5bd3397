/*
 * Pins a quit button to the top-right corner and loads the score scene when a mouse or touch
 * release lands on it.
 */
using UnityEngine;

public class GUIQuit : MonoBehaviour {
	
	public GUITexture textureQuit;
	
	private GUITexture gui;
	private Camera cam;
	
	void Start () {
		textureQuit.pixelInset = new Rect(Screen.width - textureQuit.pixelInset.width, Screen.height - textureQuit.pixelInset.height, textureQuit.pixelInset.width, textureQuit.pixelInset.height);
		cam = Camera.main;
	}
	
	void Update () {
		if(Input.GetMouseButtonUp(0) && textureQuit.HitTest(Input.mousePosition, cam)) {
			Application.LoadLevel("score");
		}
	}
}
