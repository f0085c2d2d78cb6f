/*
 * Shows the level-failed popup with a crash or time-up message chosen from isCrashed, schedules an
 * ad, and lets the player go home or restart the same level. Each button waits for the tap sound,
 * then for the popup_out animation, before acting.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailedHandler : MonoBehaviour {

	public bool isCrashed = false;
	public GameObject gameManager;
	public GameObject titleScene;
	public GameObject LevelFailedUI;
	public Text detailedTxt;
	private Animator popupAnimator;

	// Use this for initialization
	void Start () {
		popupAnimator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable () {
		if (isCrashed) {
			detailedTxt.text = "Opps!\n\n Your Car Has Crashed.";
		} else {
			detailedTxt.text = "Times Up!\n\n Better Luck Next Time.";
		}
		AdsManager.getInstance.showToast.showToastOnUiThread ("Showing advertisement in 3 seconds");
		Invoke ("ShowAds", 3);
	}

	void ShowAds(){
		AdsManager.getInstance.ShowAdmobInterstitial ();
	}

	public void OnClickHome(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("MoveOutPopup", 0.25f);
	}

	void MoveOutPopup(){
		popupAnimator.Play ("popup_out");
		Invoke ("GotoHome", 0.35f);
	}
	void GotoHome(){
		gameManager.SetActive (false);
		gameObject.SetActive (false);
		titleScene.SetActive (true);
	}

	public void OnClickRestartLevel(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("MoveOutAndRestart", 0.25f);
	}

	void MoveOutAndRestart(){
		popupAnimator.Play ("popup_out");
		Invoke ("RestartLevel", 0.35f);
	}

	public void RestartLevel(){
		LevelFailedUI.SetActive (false);
		// The level number is left unchanged, so the failed level starts again with a fresh timer.
		GameManager.getInstance.StartCurrentLevel (GameManager.getInstance.currentLevel);
	}
}
