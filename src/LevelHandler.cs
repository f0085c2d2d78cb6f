using UnityEngine;

public class LevelHandler : MonoBehaviour {

	public StopHere stopPoint;

	/// <summary>
	/// Re-enabled on every activation because OnFinishParking hides it.
	/// </summary>
	void OnEnable(){
		stopPoint.gameObject.SetActive (true);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnFinishParking(){
		// Hiding the stop point keeps it from reporting completion a second time.
		stopPoint.gameObject.SetActive (false);
		GameManager.getInstance.OnLevelComplete ();
	}
}
