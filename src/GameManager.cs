/*
 * Runs one parking level at a time. StartCurrentLevel waits briefly, then resets the car, shows
 * the matching mission and ground texture, and starts a one-second countdown coroutine. The level
 * ends in one of three ways that share the isLevelCompleted and isLevelFailed flags: the time runs
 * out, Update notices a crash, or OnLevelComplete is called. Each ending takes away car control
 * and opens its popup through a delayed Invoke, and those popups call StartCurrentLevel again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	private static GameManager _instance = null;

	public static GameManager getInstance{
		get{
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<GameManager> ();
			}
			return _instance;
		}
	}

	public Text timeText;

	public RCC_Camera drivingCamera;

	public GameObject titleCamera;

	public RCC_CarControllerV3 playerCar;

	private float currentTime;
	private int levelTime;
	private int timeLeft;

	public MissionHandler[] allMissions;

	public MeshRenderer parkingGround;
	public Texture[] groundTextures;

	public GameObject gamePlayUI;
	public GameObject levelCompleteUI;
	public LevelFailedHandler levelFailedUI;

	public SelectionHandler selectionUI;

	public Transform carInitialPos;

	private bool isLevelFailed = false;
	private bool isLevelCompleted = false;

	public int currentLevel;

	void Awake(){
		
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The car's crash flag is polled every frame, and OnCollission clears it, so one crash
		// fails the level once.
		if (playerCar.hasCrashed) {
			//crashed
			OnCollission ();
		}
	}

	void OnEnable(){
		drivingCamera.gameObject.SetActive (true);
		timeText.text = "00:00";
	}

	void OnDisable(){
		if (drivingCamera != null) {
			drivingCamera.gameObject.SetActive (false);
		}
	}

	public void StartCurrentLevel(int thisLevel){
		currentLevel = thisLevel;

		selectionUI.popupAnimator.Play ("popup_out");

		// Invoke calls the method by name, so the string must match it; the 0.25 second wait lets
		// the popup_out animation play first.
		Invoke ("InitializeCurrentLevel", 0.25f);
	}

	IEnumerator UpdateTimer(){
		
		while (true) {
			yield return new WaitForSeconds (1);

			if (currentTime > 0) {
				currentTime--;
			}

			// currentTime holds whole seconds. Example: 75 gives minutes 1 and seconds 15, shown
			// as "01:15".
			float minutes = Mathf.Floor (currentTime / 60);   
			float seconds = Mathf.RoundToInt (currentTime % 60);

			// display the second
			string mstr = "";
			string sstr = "";
			if(minutes < 10){
				mstr = "0"+minutes;
			}else if(minutes == 0){
				mstr = "00";
			}else{
				mstr = minutes + "";
			}

			if(seconds < 10){
				sstr = "0"+seconds;
			}else if(seconds == 0){
				sstr = "00";
			}else{
				sstr = seconds + "";
			}

			timeText.text = mstr + ":" + sstr;    

			if (currentTime <= 0) {
				//level failed
				if (!isLevelCompleted && !isLevelFailed) {
					isLevelFailed = true;
					AudioManager.getInstance.PlayEffect (SOUNDEFFECT.FAILED);
					playerCar.canControl = false;
					levelFailedUI.isCrashed = false;
					Invoke ("LevelFailedPopup", 0.9f);
				}
			}
		}
	}

	void InitializeCurrentLevel(){

		AudioManager.getInstance.UpdateMusic (false);

		// Levels run from 1 to 12; level 13, reached by advancing past the last level, wraps to 1.
		if (currentLevel > 12) {
			currentLevel = 1;
		}

		if (currentLevel <= 6) {
			currentTime = 30;
		} else {
			currentTime = 60f;
		}
		// levelTime keeps the starting seconds so the time taken can be worked out at completion:
		// level 8 starts at 60, and finishing with 42 left means 18 seconds taken.
		levelTime = (int)currentTime;

		// Drops any popup still pending from the previous attempt so it cannot appear over the new
		// level, and stops the previous attempt's clock.
		CancelInvoke ();
		StopAllCoroutines ();

		isLevelFailed = false;
		isLevelCompleted = false;

		playerCar.repairNow = true;

		playerCar.transform.position = carInitialPos.position;

		selectionUI.gameObject.SetActive (false);
		titleCamera.SetActive (false);

		gamePlayUI.SetActive (true);

		for (int a = 0; a < allMissions.Length; a++) {
			allMissions[a].gameObject.SetActive (false);
		}
		// currentLevel must be at least 1 and within the lengths of allMissions and
		// groundTextures, because both are indexed with currentLevel - 1.
		allMissions[currentLevel - 1].gameObject.SetActive (true);

		playerCar.transform.position = carInitialPos.position;
		playerCar.transform.rotation = carInitialPos.rotation;
		playerCar.canControl = true;

		parkingGround.material.mainTexture = groundTextures [currentLevel - 1];
		StartCoroutine (UpdateTimer ());
	}

	public void OnLevelComplete(){
		if (!isLevelFailed) {
			AudioManager.getInstance.PlayEffect (SOUNDEFFECT.LEVELCOMPLETE);
			playerCar.canControl = false;
			gamePlayUI.SetActive (false);
			isLevelCompleted = true;
			timeLeft = (int)currentTime;
			Invoke ("LevelCompletePopup", 2);
		}
	}

	public void OnCollission(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.FAILED);
		playerCar.hasCrashed = false;
		playerCar.canControl = false;
		// isCrashed must be set before the popup activates, because LevelFailedHandler reads it in
		// OnEnable to choose its message.
		levelFailedUI.isCrashed = true;
		isLevelFailed = true;
		Invoke ("LevelFailedPopup", 0.9f);
	}

	public void OnClickLevelBtn(){
		int a = PlayerPrefs.GetInt ("currentlevel", 1);
		StartCurrentLevel (a);
	}

	public void LevelCompletePopup(){
		// Checked again because a crash reported during the two-second wait sets isLevelFailed
		// without cancelling the pending popup.
		if (!isLevelFailed) {
			AudioManager.getInstance.UpdateMusic (true);
			levelCompleteUI.GetComponent<LevelCompleteHandler> ().InitializeLevelCompleteUI (timeLeft, levelTime - timeLeft);
			levelCompleteUI.SetActive (true);
		}
	}
	public void LevelFailedPopup(){
		AudioManager.getInstance.UpdateMusic (true);
		levelFailedUI.gameObject.SetActive (true);
	}
}
