using UnityEngine;

/// <summary>
/// GameManager only switches these objects on and off per level and reads no members.
/// </summary>
public class MissionHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
