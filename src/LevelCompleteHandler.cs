/*
 * Shows the level-complete popup. When it is activated, it advances the saved level progress,
 * picks a random message and schedules an ad, while InitializeLevelCompleteUI fills in the time
 * and earnings and adds the time bonus to the saved coins. Its buttons play popup_out and then
 * either start the next level through GameManager or return to the title.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteHandler : MonoBehaviour {

	public GameObject gameManager;
	public GameObject titleScene;
	private Animator popupAnimator;
	public Text earned;
	public Text totalEarned;
	public Text timeBonus;
	public Text timeTaken;

	void OnEnable () {
		//open level
		int lastLevel = PlayerPrefs.GetInt ("currentlevel", 1);
		// Progress advances only when the finished level is the saved one: with 3 saved, finishing
		// level 3 stores 4, and replaying level 2 keeps 3. A saved 12 becomes 13, which
		// InitializeCurrentLevel wraps to 1.
		if (GameManager.getInstance.currentLevel == lastLevel) {
			if (lastLevel <= 12) {
				lastLevel += 1;
			} else {
				lastLevel = 1;
			}
		}

		PlayerPrefs.SetInt ("currentlevel", lastLevel);
		PlayerPrefs.Save ();

		// GameManager fills the popup before activating it, so this runs afterwards: rolls 0 to 3
		// replace the earned text with a quote, and roll 4 keeps it.
		int rndm = Random.Range (0, 5);
		switch (rndm) {
		case 0:
			earned.text = "You have to develop your whole game to completion.";
			break;

		case 1:
			earned.text = "Your level of success is determined by your level of discipline and perseverance.";
			break;

		case 2:
			earned.text = "If we can play like that every week we'll get some level of consistency.";
			break;

		case 3:
			earned.text = "Once you climb to another level, you have to figure out how to sustain it";
			break;
		}
		AdsManager.getInstance.showToast.showToastOnUiThread ("Showing advertisement in 3 seconds");
		Invoke ("ShowAds", 3);
	}

	void ShowAds(){
		AdsManager.getInstance.ShowAdmobInterstitial ();
	}
	// Use this for initialization
	void Start () {
		popupAnimator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void InitializeLevelCompleteUI(int ernd, int timetaken){
		// Example: timetaken 75 gives minutes 1 and seconds 15, shown as "01:15", and a bonus of
		// 20 - 1 = 19. Only the bonus is added to the saved total; ernd is only displayed.
		float minutes = Mathf.Floor (timetaken / 60);   
		float seconds = Mathf.RoundToInt (timetaken % 60);

		int tmpBonus = 20 - (int)minutes;

		//display the second
		string mstr = minutes.ToString();
		string sstr = seconds.ToString();
		if (minutes < 10) {
			mstr = "0" + mstr;
		}
		if (seconds < 10) {
			sstr = "0" + sstr;
		}

		int currentEarning = PlayerPrefs.GetInt ("totalearnings", 0);
		earned.text = "Money Earned : " + ernd;

		timeTaken.text = "Time Taken : " + mstr + ":" + sstr;
		timeBonus.text = "Time Bonus : " + (tmpBonus);

		currentEarning += tmpBonus;
		PlayerPrefs.SetInt ("totalearnings", currentEarning);
		PlayerPrefs.Save ();

		totalEarned.text = "Total Earnings : " + currentEarning;
	}

	public void OnClickContinueLevel(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("MoveOutAndContinue", 0.25f);
	}

	void MoveOutAndContinue(){
		popupAnimator.Play ("popup_out");
		Invoke ("LoadNextLevel", 0.35f);
	}

	void MoveOutAndGotoHome(){
		popupAnimator.Play ("popup_out");
		Invoke ("GotoHome", 0.35f);
	}

	void LoadNextLevel(){
		gameObject.SetActive (false);
		GameManager.getInstance.currentLevel += 1;
		GameManager.getInstance.StartCurrentLevel (GameManager.getInstance.currentLevel);
	}

	public void OnClickHome(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("MoveOutAndGotoHome", 0.25f);
	}

	void GotoHome(){
		gameManager.SetActive (false);
		gameObject.SetActive (false);
		titleScene.SetActive (true);
	}

}
