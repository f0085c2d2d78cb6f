/*
 * Exercises the game world's behaviour: steering, the traffic signal, the barrier, road texture,
 * passenger boarding and fares, tips, bus stops, ads, sharing, audio and toasts. Each test drives
 * scene objects through the GameTest helpers by holding keys, sending trigger messages and
 * advancing simulated time with Wait. It then checks transforms, materials, saved prefs or the
 * lines the engine printed. Some tests set static state such as ad callbacks, Advertisement
 * results or PlayerPrefs before acting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Unity reports Euler angles in 0 to 360, so a 45 degree turn to the left reads back as 315.
	/// </summary>
	float Yaw (string name) => this[name].transform.eulerAngles.y;

	[Fact]
	public void TheWheelTurnsWhileAKeyIsHeldAndReturnsToRestAfter ()
	{
		StartGame ();
		// Holding each key for half a second should give 45 degrees of turn, A to the left (315)
		// and D to the right (45), and one second after release the wheel is back at 0.
		foreach ((KeyCode key, float turned) in new[] { (KeyCode.A, 315f), (KeyCode.D, 45f) }) {
			Engine.HeldKeys.Add (key);
			Wait (0.5f);
			Engine.HeldKeys.Remove (key);
			Assert.Equal (turned, Yaw ("SteeringWheel"), 1);
			Wait (1f);
			Assert.Equal (0f, Yaw ("SteeringWheel"), 1);
		}
	}

	[Fact]
	public void TheSignalCyclesAndWarnsOnlyWhenThePlayerCrossesOnRedOrOrange ()
	{
		Collider signal = Get<Collider> ("TrafficSignal");
		// Joins the three lamp material names in red, orange, green order, so one string shows the
		// whole signal state.
		string Lights () => string.Join (" ", new[] { "RedLight1", "OrangeLight2", "GreenLight1" }.Select (l => Get<MeshRenderer> (l).material.name));
		Assert.Equal ("red_light no_light no_light", Lights ());
		// The passenger entering is not counted, but the car entering on red is the first warning.
		Send ("TrafficSignal", "OnTriggerEnter", "Passenger");
		Send ("TrafficSignal", "OnTriggerEnter", "Car");
		// At 5.1 seconds the signal is orange and its collider is still enabled, so the next car
		// entry is the second warning.
		Wait (5.1f);
		Assert.Equal ("no_light orange_light no_light", Lights ());
		Assert.True (signal.enabled);
		Send ("TrafficSignal", "OnTriggerEnter", "Car");
		// On green the collider is disabled, so the third car entry is not counted and the total
		// stays at 2.
		Wait (0.5f);
		Assert.Equal ("no_light no_light green_light", Lights ());
		Assert.False (signal.enabled);
		Send ("TrafficSignal", "OnTriggerEnter", "Car");
		Assert.Equal (2, Printed ("Red Signal Crossed"));
		Wait (5f);
		Assert.Equal ("red_light no_light no_light", Lights ());
		Assert.True (signal.enabled);
	}

	[Fact]
	public void TheBarrierLiftsWhileSomethingIsInsideAndLowersAfter ()
	{
		// Turned 10 degrees, the lowered bar reads back just under 359 and must stop there.
		foreach (float heading in new[] { 0f, 10f }) {
			this["Barrier"].transform.rotation = Quaternion.Euler (0, heading, 0);
			Send ("Barrier", "OnTriggerEnter", "Car");
			Wait (1f);
			// The raised bar sits 80 degrees above the lowered angle, compared to three decimals.
			Assert.Equal (279f, this["BarrierBar"].transform.eulerAngles.x, 3);
			Send ("Barrier", "OnTriggerExit", "Car");
			Wait (1f);
			Assert.Equal (359f, this["BarrierBar"].transform.eulerAngles.x, 3);
		}
	}

	[Fact]
	public void TheRoadTextureIsSharpened ()
	{
		// A negative mipmap bias makes sampling favour the sharper, higher resolution levels.
		Assert.Equal (-1.5f, Get<TextureBias> ("Road").roadTexture.mipMapBias);
	}

	[Fact]
	public void APassengerBoardsAtTheNearestEntryAndGetsOutNearestItsStop ()
	{
		StartGame ();
		Passenger passenger = Get<Passenger> ("Passenger");
		passenger.SetPassengerAnimation (PANIM.WALK);
		Wait (3.5f);
		// Positions are compared as formatted text, so differences smaller than the string's
		// rounding still match.
		Assert.Equal (this["EntryRight"].transform.position.ToString (), passenger.transform.position.ToString ());
		Send ("EntryRight", "OnTriggerEnter", "Car");
		Assert.True (On ("Passenger"));
		// The car reaching the entry leaves the passenger active; only the passenger reaching it
		// boards and hides them.
		Send ("EntryRight", "OnTriggerEnter", "Passenger");
		Assert.True (passenger.hasBoarded);
		Assert.False (On ("Passenger"));

		this["Passenger"].SetActive (true);
		// The passenger is reactivated first and is expected to leave at EntryRight, the entry
		// nearest the stop.
		passenger.GetOutOfVehicle (this["BusStopParking"].transform.position, false);
		Assert.Equal (this["EntryRight"].transform.position.ToString (), passenger.transform.position.ToString ());
		Wait (10f);
		Assert.Equal ("stand_idle", passenger.pAnimator.state);
		Assert.True (On ("Passenger"));
		Wait (3f);
		Assert.False (On ("Passenger"));
	}

	[Fact]
	public void APassengerPaysFareAndTipIntoTheSavedCoins ()
	{
		PlayerPrefs.SetInt ("totalearnings", 7);
		Passenger passenger = Get<Passenger> ("Passenger");
		passenger.PayFair ();
		// Expected total is the 7 already saved, plus the 20 fare, plus the tip; Restart then
		// checks it was persisted.
		int paid = 7 + 20 + passenger.myTip;
		Restart ();
		Assert.Equal (paid, Saved ("totalearnings"));
	}

	[Fact]
	public void TipsAreTenBelowTwentyFiveFiveBelowFiftyAndNoneFromFifty ()
	{
		Passenger passenger = Get<Passenger> ("Passenger");
		foreach ((int roll, int tip) in new[] { (24, 10), (25, 5), (49, 5), (50, 0) }) {
			// Finds the first seed whose first Random.Range(0, 100) equals roll, so reseeding with
			// it makes that draw come out as the roll. The cases straddle the 25 and 50
			// boundaries, e.g. 24 gives 10 and 25 gives 5.
			int seed = Enumerable.Range (0, 100000).First (s => {
				Random.InitState (s);
				return Random.Range (0, 100) == roll;
			});
			Random.InitState (seed);
			passenger.CalculateMyTip ();
			Assert.Equal (tip, passenger.myTip);
		}
	}

	[Fact]
	public void AStopShowsItsParkingPointUnlessItIsNone ()
	{
		BusStop stop = Get<BusStop> ("BusStop");
		stop.SetBusStop (STOPTYPE.NONE);
		Assert.False (this["BusStopParking"].activeSelf);
		stop.SetBusStop (STOPTYPE.DESTINATION);
		Assert.True (this["BusStopParking"].activeSelf);
	}

	[Fact]
	public void AnInterstitialShowsAtOnceWhenLoadedElseWhenTheLoadEnds ()
	{
		AdsManager ads = Get<AdsManager> ("Ads");
		// Gives the ads time to load before showing.
		Wait (0.1f);
		foreach ((System.Action show, string shown) in new (System.Action, string)[] { (ads.ShowAdmobInterstitial, "AdMob interstitial"), (ads.ShowChartboostInterstitial, "Chartboost interstitial") }) {
			show ();
			Assert.Equal (1, Printed (shown));
			// A second show right after the first prints nothing until the reload ends 0.05
			// seconds later.
			show ();
			Assert.Equal (1, Printed (shown));
			Wait (0.05f);
			Assert.Equal (2, Printed (shown));
		}
	}

	[Fact]
	public void ARewardedVideoPaysWhenFinishedCancelsWhenSkippedAndFallsBackToChartboost ()
	{
		int paid = 0, cancelled = 0;
		AdsManager.OnCompleteRewardVideo = () => paid++;
		AdsManager.OnCancelRewardVideo = () => cancelled++;
		AdsManager ads = Get<AdsManager> ("Ads");
		Wait (0.1f);
		// A finished video pays, a skipped one cancels, and a failed one still pays. With the ad
		// not ready, the Chartboost fallback pays too, giving two Chartboost lines across these
		// calls.
		ads.ShowRewarededVideo ();
		Assert.Equal ((1, 0), (paid, cancelled));
		Advertisement.nextResult = ShowResult.Skipped;
		ads.ShowRewarededVideo ();
		Assert.Equal ((1, 1), (paid, cancelled));
		Advertisement.nextResult = ShowResult.Failed;
		ads.ShowRewarededVideo ();
		Assert.Equal ((2, 1), (paid, cancelled));
		Advertisement.ready = false;
		Wait (0.1f);
		ads.ShowRewarededVideo ();
		Assert.Equal ((3, 1), (paid, cancelled));
		Assert.Equal (2, Printed ("Chartboost rewarded video"));
		// Clears the static cancel callback so it does not count into other tests.
		AdsManager.OnCancelRewardVideo = null;
	}

	[Fact]
	public void ShareTakesAScreenshotAndSharesItWithTheText ()
	{
		Send ("Ads", "ShareScreenshot");
		Wait (0.1f);
		int written = Engine.Output.FindIndex (l => l.Contains ("CaptureScreenshot"));
		// The screenshot path is the text after the CaptureScreenshot marker.
		string shot = Engine.Output[written].Split ("CaptureScreenshot ")[1];
		Assert.StartsWith (Application.persistentDataPath, shot);
		// The capture must be written before the share activity starts, and the stream extra must
		// point at that same file.
		Assert.True (written < Engine.Output.FindIndex (l => l.Contains ("startActivity")));
		Assert.Equal (1, Printed ("putExtra(\"EXTRA_STREAM\", android.net.Uri.parse(\"file://" + shot + "\"))"));
		Assert.Equal (1, Printed ("putExtra(\"EXTRA_TEXT\", \"Can you park it before the clock runs out?\n https://play.google.com/store/apps/details?id=com.exampledeveloper.carparking\")"));
		Assert.Equal (1, Printed ("currentActivity.startActivity(android.content.Intent.createChooser(android.content.Intent(), \"\"))"));
	}

	[Fact]
	public void MusicCrossFadesFollowsTheSoundSettingAndEffectsStaySilentWhenOff ()
	{
		AudioManager audio = Get<AudioManager> ("Audio");
		AudioSource music = Get<AudioSource> ("Music");
		audio.ChangeMusic (1);
		Wait (1.5f);
		Assert.Equal ("racing_music", music.clip.name);
		// After 1.5 seconds the cross-fade to racing_music has brought the volume to at least 0.8.
		Assert.True (music.volume >= 0.8f);
		Assert.Equal (1, Printed ("Music plays racing_music"));
		audio.ChangeMusic (0);
		Wait (1.5f);
		Assert.Equal ("title_music", music.clip.name);
		Assert.Equal (1f, music.volume);

		audio.PlayEffect (SOUNDEFFECT.FAILED);
		Assert.Equal (1, Printed ("levelFailedAS plays level_failed"));
		// With sound off, toggling the music leaves it at volume 0, and the effect count stays at
		// 1 because nothing more plays.
		PlayerPrefs.SetInt ("sound", 0);
		audio.UpdateMusic (false);
		audio.UpdateMusic (true);
		Assert.Equal (0f, music.volume);
		audio.PlayEffect (SOUNDEFFECT.FAILED);
		Assert.Equal (1, Printed ("levelFailedAS plays level_failed"));
	}

	[Fact]
	public void AToastIsMadeAndShownOnTheActivitysUiThread ()
	{
		// Clearing the output lets the index checks start from this call alone.
		Engine.Output.Clear ();
		Get<ShowToast> ("Ads").showToastOnUiThread ("Hello");
		List<string> lines = Engine.Output;
		int onUiThread = lines.FindIndex (l => l.Contains ("currentActivity.runOnUiThread(runnable)"));
		int made = lines.FindIndex (l => l.Contains ("android.widget.Toast.makeText(") && l.Contains ("java.lang.String(\"Hello\")"));
		int shown = lines.FindIndex (l => l.EndsWith ("java.lang.String(\"Hello\"), 0).show()"));
		// The runnable is posted to the UI thread first, then the toast is made with the text, and
		// only then shown.
		Assert.True (onUiThread >= 0 && onUiThread < made && made < shown);
	}
}
