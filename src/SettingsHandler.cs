/*
 * Keeps the sound and steering settings in PlayerPrefs and mirrors them on the settings buttons,
 * the music and RCC_Settings. Each change saves the preference first and then calls UpdateSound or
 * UpdateControls, which read it back, so the saved value is the only state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsHandler : MonoBehaviour {

	public Animator popupAnimator;
	public GameObject titleUI;
	public Image soundBtn;
	public Image steeringControls;
	public Image arrowControls;
	public Sprite steeringSelected;
	public Sprite steering;
	public Sprite arrow;
	public Sprite arrowSelected;

	public Sprite soundOn;
	public Sprite soundOff;

	void Awake () {
		// Applies the saved settings at load, so the buttons and controls match before any tap.
		UpdateControls ();
		UpdateSound ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnChangeSound(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		// An unset "sound" key reads as 1, so sound starts on and the first tap turns it off.
		int isSoundOn = PlayerPrefs.GetInt ("sound", 1);
		if (isSoundOn == 1) {
			isSoundOn = 0;
		} else {
			isSoundOn = 1;
		}
		PlayerPrefs.SetInt ("sound", isSoundOn);
		PlayerPrefs.Save ();
		UpdateSound ();
	}

	public void OnSelectWheelControls(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		PlayerPrefs.SetInt ("iswheel", 1);
		PlayerPrefs.Save ();
		UpdateControls ();
	}

	void UpdateSound(){
		int isSoundOn = PlayerPrefs.GetInt ("sound", 1);
		if (isSoundOn == 1) {
			soundBtn.sprite = soundOn;
			AudioManager.getInstance.UpdateMusic (true);
		} else {
			soundBtn.sprite = soundOff;
			AudioManager.getInstance.UpdateMusic (false);
		}
	}

	void UpdateControls(){
		// Any value other than 1 selects arrow controls; an unset key means the steering wheel.
		int iswheel = PlayerPrefs.GetInt ("iswheel", 1);
		if (iswheel == 1) {
			steeringControls.sprite = steeringSelected;
			arrowControls.sprite = arrow;
			RCC_Settings.Instance.useSteeringWheelForSteering = true;
		} else {
			steeringControls.sprite = steering;
			arrowControls.sprite = arrowSelected;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;
		}
	}

	/// <summary>
	/// Each control button selects its own mode: this one saves "iswheel" 0, the wheel button 1.
	/// </summary>
	public void OnSelectArrowControls(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		PlayerPrefs.SetInt ("iswheel", 0);
		PlayerPrefs.Save ();
		UpdateControls ();
	}


	public void OnClickBack(){
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("GoBack", 0.25f);
	}

	void GoBack(){
		popupAnimator.Play ("popup_out");
		// The 0.25 second waits let the tap sound, then the popup_out animation, finish before the
		// title shows again.
		Invoke ("DisableThizObject", 0.25f);
	}

	void DisableThizObject(){
		titleUI.SetActive (true);
		gameObject.SetActive (false);
	}
}
