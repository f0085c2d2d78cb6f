using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectionHandler : MonoBehaviour {

	public GameObject titleUI;
	public GameObject gamePlay;
	public GameObject preGameCamera;
	public ShowToast showToast;

	private int currentVehicle = 0;

	public Button[] levelButtons;
	public Animator popupAnimator;

	void Awake(){
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnClickBuyVehicle(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("BuyVehicle", 0.25f);
	}

	public void OnClickContinueToGame(){
		// "popup_out" starts immediately, and gameplay takes over 0.25 seconds later.
		popupAnimator.Play ("popup_out");
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("GotoGameplay", 0.25f);
	}

	void GotoGameplay(){
		gameObject.SetActive (false);
		gamePlay.SetActive (true);
		preGameCamera.SetActive (false);
		// Starts from the furthest saved level, or level 1 on first run.
		int lastLevel = PlayerPrefs.GetInt ("currentlevel", 1);
		GameManager.getInstance.StartCurrentLevel (lastLevel);
	}

	public void OnClickBack(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("GotoTitleScene", 0.25f);
	}

	void DisableThizObject(){
		gameObject.SetActive (false);
		titleUI.gameObject.SetActive (true);
	}

	void GotoTitleScene(){
		// The popup animates out before the title panel returns 0.25 seconds later.
		popupAnimator.Play ("popup_out");
		Invoke ("DisableThizObject", 0.25f);
	}

}
