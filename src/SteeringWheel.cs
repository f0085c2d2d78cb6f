using UnityEngine;

public class SteeringWheel : MonoBehaviour {

	private float rotations;
	private Quaternion defaultRotation;
	// speed of turning
	public float turnSpeed = 1f;
	// Use this for initialization
	void Start () {
		defaultRotation = transform.localRotation;
	}
	
	// Update is called once per frame
	void Update () {
		// "a" key
		if(Input.GetKey(KeyCode.A)){
			// rotations counts turnSpeed steps per frame, while the visible turn scales with
			// deltaTime, so the two are not in degrees alike.
			transform.Rotate (-Vector3.up * Time.deltaTime * turnSpeed);   
			rotations -= turnSpeed;
		}

		// "d" key
		else if(Input.GetKey(KeyCode.D)){
			transform.Rotate (Vector3.up * Time.deltaTime * turnSpeed);
			rotations += turnSpeed;
		}
		// if steering wheel is negative after "a" key is let go
		else if(rotations < -1){
			transform.Rotate (Vector3.up * Time.deltaTime * turnSpeed);
			rotations += turnSpeed;
		}
		// if steering wheel is positive after "d" key is let go
		else if(rotations > 1){
			transform.Rotate (-Vector3.up * Time.deltaTime * turnSpeed);
			rotations -= turnSpeed;
		}

		else if(rotations != 0 ){
			// Snaps to the starting rotation to remove leftover offset between the count and the
			// visible turn.
			transform.localRotation = defaultRotation;
			rotations = 0;
		} 
	}
}
