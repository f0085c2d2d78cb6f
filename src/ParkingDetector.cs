using UnityEngine;

public class ParkingDetector : MonoBehaviour {

	public int pdIndex;
	public StopHere myStop;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Fires every physics step while the Player stays inside; StopHere ignores repeated indices.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (other.CompareTag ("Player")) {
			myStop.OnDetectParkingPoint (pdIndex);
		}
	}
}
