using UnityEngine;

public class StaticFollowScript : MonoBehaviour {
	public GameObject objectToFollow;
	
	private Transform thisTransform;
	private Transform followTransform;
	private CarScript carScript;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
		followTransform = objectToFollow.transform;
		carScript = objectToFollow.GetComponent<CarScript>();
	}
	
	void LateUpdate ()
	{
		// Places the camera 10 units ahead along the car's heading, keeping its own height; at
		// carAngle 90 it sits 10 units lower on z, where the car is heading.
		thisTransform.position = new Vector3(followTransform.position.x - 10f * Mathf.Sin((carScript.carAngle - 90f) * Mathf.Deg2Rad), thisTransform.position.y, followTransform.position.z  - 10f * Mathf.Cos((carScript.carAngle-90f) * Mathf.Deg2Rad));
		// Turns the camera with the car, offset by 90 degrees to match the position formula.
		thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, carScript.carAngle + 90f, thisTransform.eulerAngles.z);
	}
}
