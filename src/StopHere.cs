using System.Collections.Generic;
using UnityEngine;

public class StopHere : MonoBehaviour {

	public LevelHandler currentLevelObj;
	public CheckupPoint checkupPoint;
	public float accuracy;
	List<int> parkingPointsDetected;

	void OnEnable () {
		
	}

	void OnDisable () {
		
	}

	void Awake(){
		// Created in Awake so detectors can report before Start runs.
		parkingPointsDetected = new List<int> ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnDetectParkingPoint(int pdindex){
		if (!parkingPointsDetected.Contains (pdindex)) {
			parkingPointsDetected.Add (pdindex);
		}

		// accuracy is the number of distinct detectors needed. Example: accuracy 3 is met once
		// indices 0, 1 and 2 report. Clearing lets the next attempt start fresh. A stop belongs to
		// a parking level or to a rescue mission's checkup point, and reports to that one.
		if (parkingPointsDetected.Count >= accuracy) {
			//complete level
			parkingPointsDetected.Clear ();
			if (checkupPoint != null) {
				checkupPoint.OnCompleteParkingHere ();
			} else {
				currentLevelObj.OnFinishParking ();
			}
		}
	}
}
