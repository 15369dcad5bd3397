/*
 * A speed readout aligned to the top of the screen. Each frame it shows the car's velocity, times
 * the same 4.1 factor CarScript uses to choose gears and truncated to an int, along with the
 * current gear.
 */
using UnityEngine;

public class GUISpeedometerScript : MonoBehaviour {
	
	public GUITexture texture;
	public GUIText velocityText;
	public GUIText gearText;
	
	private float initialTime;
	private float timeTemp;
	private int minutes;
	private int seconds;
	private int milliseconds;
	private CarScript car;
	private int velocity;
	
	void Start () {
		// Keeps the inset's x and moves it flush with the top; both texts are then placed relative
		// to that height.
		texture.pixelInset = new Rect(texture.pixelInset.x, Screen.height - texture.pixelInset.height, texture.pixelInset.width, texture.pixelInset.height);
		velocityText.pixelOffset = new Vector2(velocityText.pixelOffset.x, Screen.height - texture.pixelInset.height + 65);
		velocityText.text = "0";
		gearText.pixelOffset = new Vector2(gearText.pixelOffset.x, Screen.height - texture.pixelInset.height + 50);
		gearText.text = "0";
		
		car = GameObject.FindGameObjectWithTag("Car").GetComponent<CarScript>();
	}
	
	void LateUpdate () {
		velocity = (int)(car.velocity * 4.1f);
		velocityText.text = string.Empty + velocity;
		gearText.text = string.Empty + car.gear;
	}
}
