using UnityEngine;

/// <summary>
/// Holds a mission index and its objectives for the inspector; this class has no behaviour.
/// </summary>
public class RescueMission : MonoBehaviour {

	public int missionIndex;
	public CheckupPoint[] missionObjectives;

	void OnEnable(){
		
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
