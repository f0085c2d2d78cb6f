/*
 * Drives the pre-game selection screen: buying a vehicle with saved coins, starting gameplay at
 * the saved level, or going back to the title. Each button plays the tap sound and acts through a
 * delayed Invoke so the popup_out animation can play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectionHandler : MonoBehaviour {

	public GameObject titleUI;
	public GameObject gamePlay;
	public GameObject preGameCamera;
	public ShowToast showToast;

	private int currentVehicle = 0;
	public int vehiclePrice;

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

	/// <summary>
	/// A vehicle bought is kept under "vehicle" + its index and is not charged again. The price is
	/// paid from the "totalearnings" coins.
	/// </summary>
	void BuyVehicle(){
		if (PlayerPrefs.GetInt ("vehicle" + currentVehicle, 0) == 1) {
			showToast.showToastOnUiThread ("This vehicle is already unlocked");
			return;
		}
		int currentEarning = PlayerPrefs.GetInt ("totalearnings", 0);
		// Example: with 150 coins and a price of 100, 50 coins are left and the key "vehicle0" is
		// set while currentVehicle is 0. With 80 coins nothing is charged.
		if (currentEarning >= vehiclePrice) {
			PlayerPrefs.SetInt ("totalearnings", currentEarning - vehiclePrice);
			PlayerPrefs.SetInt ("vehicle" + currentVehicle, 1);
			PlayerPrefs.Save ();
			AudioManager.getInstance.PlayEffect (SOUNDEFFECT.ITEMUNLOCKED);
			showToast.showToastOnUiThread ("Vehicle unlocked");
		} else {
			AudioManager.getInstance.PlayEffect (SOUNDEFFECT.NOCOINS);
			showToast.showToastOnUiThread ("Not enough coins to buy this vehicle");
		}
	}

	public void OnClickContinueToGame(){
		popupAnimator.Play ("popup_out");
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.UITAP);
		Invoke ("GotoGameplay", 0.25f);
	}

	void GotoGameplay(){
		gameObject.SetActive (false);
		gamePlay.SetActive (true);
		preGameCamera.SetActive (false);
		int lastLevel = PlayerPrefs.GetInt ("currentlevel", 1);
		// Starts at the saved progress, or at level 1 when none is stored.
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
		popupAnimator.Play ("popup_out");
		// Going back takes 0.25 seconds for the tap, then 0.25 for the animation, before the title
		// returns.
		Invoke ("DisableThizObject", 0.25f);
	}

}
