/*
 * These tests play levels from a fresh save through the GameTest helpers and check what a player
 * would see. The helpers are the taps, parking on three detectors, crashes, the clock and the
 * popups. Saved keys such as currentlevel and totalearnings are set before StartGame to choose the
 * level. The helpers check the outcome on the printed log, the scene's active objects and texts,
 * and PlayerPrefs. Waits measure game time on the stub's 0.02 s frames, so each timed step is
 * checked on both sides of the moment it is expected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	RCC_CarControllerV3 Car => Get<RCC_CarControllerV3> ("Car");

	[Fact]
	public void ContinueAndTheLevelButtonStartTheFurthestSavedLevel ()
	{
		StartGame ();
		Assert.False (On ("Selection"));
		Assert.Equal (1, Game.currentLevel);
		PlayerPrefs.SetInt ("currentlevel", 4);
		Game.OnClickLevelBtn ();
		Wait (0.3f);
		Assert.Equal (4, Game.currentLevel);
		// Of Mission1 to Mission12, only the mission of the started level may be active.
		Assert.Equal (new[] { "Mission4" }, Enumerable.Range (1, 12).Select (l => "Mission" + l).Where (On));
	}

	[Fact]
	public void ALevelStartsWithItsMissionGroundCarAndClock ()
	{
		// CarStart is moved before the game starts, so the car must be placed from it when the
		// level is set up.
		this["CarStart"].transform.position = new Vector3 (5, 0, 5);
		StartGame ();
		Assert.Equal (new[] { "Mission1" }, Enumerable.Range (1, 12).Select (l => "Mission" + l).Where (On));
		Assert.Equal ("ground1", Get<MeshRenderer> ("ParkingGround").material.mainTexture.name);
		Assert.Equal ("(5.00, 0.00, 5.00)", Car.transform.position.ToString ());
		Assert.Equal ("Level 1", Text ("LevelPopUpText"));
		Wait (1f);
		// The level's 30 s clock has run about a second since setup, so it shows 00:29, and after
		// 20 s more it shows 00:09.
		Assert.Equal ("00:29", Text ("TimeText"));
		Wait (20f);
		Assert.Equal ("00:09", Text ("TimeText"));
		Assert.False (On ("LevelPopUp"));
	}

	[Fact]
	public void EarlyLevelsGetThirtySecondsLaterOnesSixtyAndTheTimeOutFailsOnce ()
	{
		PlayerPrefs.SetInt ("currentlevel", 6);
		StartGame ();
		// Level 6 still gets 30 s, so after 31 s it has timed out. Level 7 shows 00:59 once it
		// starts.
		Wait (31f);
		Assert.Equal ("Times Up!\n\n Better Luck Next Time.", Text ("FailedText"));
		Wait (3f);
		// The failure sound is printed once over 34 s, so the time-out does not repeat.
		Assert.Equal (1, Printed ("plays level_failed"));
		Game.StartCurrentLevel (7);
		Wait (1.5f);
		Assert.Equal ("00:59", Text ("TimeText"));
	}

	[Fact]
	public void AfterRestartOrContinueTheClockDropsOneSecondASecond ()
	{
		StartGame ();
		Send ("Car", "OnCollisionEnter");
		Wait (1f);
		Send ("LevelFailed", "OnClickRestartLevel");
		Wait (6f);
		// Six seconds after the tap, a restarted level and a continued level both show the same
		// 00:25.
		Assert.Equal ("00:25", Text ("TimeText"));

		Park ("Detector1");
		Wait (2.1f);
		Send ("LevelComplete", "OnClickContinueLevel");
		Wait (6f);
		Assert.Equal (2, Game.currentLevel);
		Assert.Equal ("00:25", Text ("TimeText"));
	}

	[Fact]
	public void ParkingCompletesTheLevelWithTheTimeBonusAndUnlocksTheNext ()
	{
		StartGame ();
		Wait (5f);
		Park ("Detector1");
		Assert.Equal (1, Printed ("plays level_completed"));
		Assert.False (Car.canControl);
		Assert.False (On ("GameplayUI"));
		// The complete popup must open between 1.9 and 2.1 s after parking.
		Wait (1.9f);
		Assert.False (On ("LevelComplete"));
		Wait (0.2f);
		Assert.True (On ("LevelComplete"));
		Assert.Equal ("Time Taken : 00:05", Text ("TimeTakenText"));
		// Parking about 5 s into level 1 gives a 20 coin bonus. From an empty save, that is also
		// the whole saved total.
		Assert.Equal ("Time Bonus : 20", Text ("TimeBonusText"));
		Assert.Equal ("Total Earnings : 20", Text ("TotalEarnedText"));
		Assert.Equal (20, Saved ("totalearnings"));
		Assert.Equal (2, Saved ("currentlevel"));
		// Output is only cleared on Reset, so the count includes the toast shown on the title at
		// start.
		Assert.Equal (2, Toasts ("Showing advertisement in 3 seconds"));
		Wait (3f);
		Assert.Equal (1, Printed ("AdMob interstitial"));
	}

	[Fact]
	public void AStopCountsDistinctDetectorsOfThePlayerAndReportsOnce ()
	{
		StartGame ();
		Send ("Detector1-0", "OnTriggerStay", "Car");
		Send ("Detector1-0", "OnTriggerStay", "Car");
		Send ("Detector1-1", "OnTriggerStay", "Car");
		// A repeated detector counts once, and a trigger from Passenger does not count, so nothing
		// completes until all three detectors report Car.
		Send ("Detector1-2", "OnTriggerStay", "Passenger");
		Assert.Equal (0, Printed ("plays level_completed"));
		Send ("Detector1-2", "OnTriggerStay", "Car");
		Assert.False (On ("Stop1"));
		// The stop is already reported, so parking again prints no second completion.
		Park ("Detector1");
		Assert.Equal (1, Printed ("plays level_completed"));
	}

	[Fact]
	public void ContinueWrapsAfterTwelveReplaysKeepTheSavedLevelAndHomeReturnsToTheTitle ()
	{
		PlayerPrefs.SetInt ("currentlevel", 12);
		StartGame ();
		Park ("Detector12");
		Wait (2.1f);
		// Finishing level 12 saves 13. Continue then wraps to level 1, and replaying level 1
		// leaves 13 saved.
		Assert.Equal (13, Saved ("currentlevel"));
		Send ("LevelComplete", "OnClickContinueLevel");
		Wait (1f);
		Assert.Equal (1, Game.currentLevel);
		Assert.True (On ("Mission1"));
		Assert.False (On ("LevelComplete"));

		Park ("Detector1");
		Wait (2.1f);
		Assert.Equal (13, Saved ("currentlevel"));
		Send ("LevelComplete", "OnClickHome");
		Wait (0.7f);
		Assert.True (On ("Title"));
		Assert.False (On ("GamePlay"));
	}

	[Fact]
	public void ACrashFailsTheLevelRestartReplaysItAndHomeReturnsToTheTitle ()
	{
		PlayerPrefs.SetInt ("currentlevel", 3);
		StartGame ();
		Wait (2f);
		Send ("Car", "OnCollisionEnter");
		Wait (1f);
		Assert.True (On ("LevelFailed"));
		Assert.Equal ("Opps!\n\n Your Car Has Crashed.", Text ("FailedText"));
		// As after parking, this count also includes the title's toast.
		Assert.Equal (2, Toasts ("Showing advertisement in 3 seconds"));
		Wait (3f);
		Assert.Equal (1, Printed ("AdMob interstitial"));

		Send ("LevelFailed", "OnClickRestartLevel");
		Wait (2f);
		Assert.False (On ("LevelFailed"));
		Assert.Equal (3, Game.currentLevel);
		Assert.True (Car.canControl);
		Assert.Equal ("00:29", Text ("TimeText"));

		Send ("Car", "OnCollisionEnter");
		Wait (1f);
		Send ("LevelFailed", "OnClickHome");
		Wait (0.7f);
		Assert.True (On ("Title"));
		Assert.False (On ("GamePlay"));
	}

	[Fact]
	public void ACompletionAfterAFailureOpensNoPopupAndNoTimeOutFollowsACompletion ()
	{
		StartGame ();
		Send ("Car", "OnCollisionEnter");
		Wait (0.1f);
		Park ("Detector1");
		Wait (2.5f);
		// Once the crash has failed the level, parking opens no complete popup.
		Assert.Equal (0, Printed ("plays level_completed"));
		Assert.False (On ("LevelComplete"));

		Send ("LevelFailed", "OnClickRestartLevel");
		Wait (1f);
		Park ("Detector1");
		// After a completion, a full 31 s passes with no time-out, and the single failure printed
		// is the crash from before.
		Wait (31f);
		Assert.True (On ("LevelComplete"));
		Assert.Equal (1, Printed ("plays level_failed"));
	}

	/// <summary>
	/// Level 2 has the patient. Parking at its detectors must hide the patient's stop marker.
	/// </summary>
	void ParkAtThePatient ()
	{
		PlayerPrefs.SetInt ("currentlevel", 2);
		StartGame ();
		Park ("PatientDetector");
		Assert.False (On ("PatientStop"));
	}

	[Fact]
	public void TheDoctorTakesThePatientOnTheStretcherAndTheHospitalCompletesTheLevel ()
	{
		ParkAtThePatient ();
		// The doctor must appear between 1.4 and 1.6 s after parking.
		Wait (1.4f);
		Assert.False (On ("Doctor"));
		Wait (0.2f);
		Assert.True (On ("Doctor"));
		Wait (1.5f);
		Assert.Equal (this["PatientPoint"].transform.position.ToString (), this["Doctor"].transform.position.ToString ());

		Send ("CheckupAction", "OnTriggerEnter", "Doctor");
		Assert.Equal ("pushingstretcher", Get<Animator> ("Doctor").state);
		Assert.Equal ("laying", Get<Animator> ("Injured").state);
		Assert.True (On ("Stretcher") && On ("DoctorReturn"));
		Wait (1.5f);
		Assert.Equal ("(2.00, 0.00, 18.00)", this["Doctor"].transform.position.ToString ());
		Assert.True (Vector3.Distance (this["Injured"].transform.position, this["Doctor"].transform.position) < 2);

		Send ("DoctorReturn", "OnTriggerEnter", "Doctor");
		Assert.False (On ("DoctorReturn"));
		Park ("HospitalDetector");
		Wait (2.1f);
		Assert.True (On ("LevelComplete"));
		Assert.Equal (3, Saved ("currentlevel"));
	}

	[Fact]
	public void ACheckupTreatsForItsDurationThenWalksBack ()
	{
		// The action is changed before the level starts, so the doctor treats instead of bringing
		// the stretcher.
		Get<CheckupPoint> ("Patient").doctorActionType = DOCTORSTATES.CHECKING;
		ParkAtThePatient ();
		Wait (3f);
		Send ("CheckupAction", "OnTriggerEnter", "Doctor");
		Assert.Equal ("treating2", Get<Animator> ("Doctor").state);
		// Treating must last between 1.9 and 2.1 s before the doctor walks back.
		Wait (1.9f);
		Assert.Equal ("treating2", Get<Animator> ("Doctor").state);
		Wait (0.2f);
		Assert.Equal ("walking", Get<Animator> ("Doctor").state);
		Assert.False (On ("Stretcher"));
		Assert.True (On ("DoctorReturn"));
	}
}
