/*
 * Runs the title screen. Each time it is enabled, it resets the pre-game camera and the panels,
 * shows one random level as a backdrop and schedules an ad. Its buttons wait 0.25 seconds after
 * the tap sound, then open an external page, the selection screen or the settings. The video
 * button credits 100 coins through a callback.
 */
using UnityEngine;

public class TitleHandler : MonoBehaviour {

	public GameObject[] allLevel;
	public GameObject selectionScene;
	public GameObject preGameCamera;
	public GameObject settingsUI;
	public GameObject titleUI;

	void OnEnable () {
		preGameCamera.SetActive (true);
		settingsUI.SetActive (false);
		titleUI.SetActive (true);
		ShowRandomLevel ();

		AdsManager.getInstance.showToast.showToastOnUiThread ("Showing advertisement in 3 seconds");
		Invoke ("ShowAds", 3);
	}

	void ShowAds(){
		AdsManager.getInstance.ShowChartboostInterstitial ();
	}

	void ShowRandomLevel(){
		// The upper bound is exclusive, so the index runs from 0 to Length - 1, and allLevel needs
		// at least one entry. All levels are turned off first so only the chosen one stays
		// visible.
		int rndLevel = Random.Range (0, allLevel.Length);
		for (int a = 0; a < allLevel.Length; a++) {
			allLevel [a].SetActive (false);
		}
		allLevel [rndLevel].SetActive (true);
	}

	void OnDisable () {
		
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnClickRateUs(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("GotoAppPage", 0.25f);
	}

	public void OnClickMoreGames(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("ShowMoreGames", 0.25f);
	}

	public void OnClickPrivacyPolicy(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("GotoPrivacyPolicy", 0.25f);
	}

	void ShowMoreGames(){
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Developer");
	}

	void GotoAppPage () {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.exampledeveloper.carparking");
	}

	void GotoPrivacyPolicy () {
		Application.OpenURL ("http://developer.example/privacy-policy.html");
	}

	public void OnClickPlay(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("GotoSelectionScene", 0.25f);
	}

	void GotoSelectionScene(){
		gameObject.SetActive (false);
		selectionScene.SetActive (true);
	}

	public void OnSelectSettings(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("OpenSettings", 0.25f);
	}

	void OpenSettings(){
		settingsUI.SetActive (true);
		titleUI.SetActive (false);
	}

	public void OnWatchVideoAd(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		// The static callback is set before the video is shown so the reward lands here; it
		// replaces any callback set earlier.
		AdsManager.OnCompleteRewardVideo = OnCompleteRewardedVideo;
		AdsManager.getInstance.ShowRewarededVideo ();
	}

	void OnCompleteRewardedVideo(){
		int currentEarning = PlayerPrefs.GetInt ("totalearnings", 0);
		// Example: 40 saved coins become 140.
		currentEarning += 100;
		PlayerPrefs.SetInt ("totalearnings", currentEarning);
		PlayerPrefs.Save ();
	}
}
