/*
 * Shows the car's raw internal velocity on a TextMesh each frame; the car is found by the "Car"
 * tag at start.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour {
	
	private CarScript car;
	public TextMesh velocity;
	
	void Start() {
		car = GameObject.FindGameObjectWithTag("Car").GetComponent<CarScript>();
	}
	
	void Update() {
		velocity.text = "Velocity: " + car.velocity;
	}
}
