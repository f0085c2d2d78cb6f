/*
 * These tests check the title and selection screens from a fresh start: the start-up ad, links,
 * settings, control modes, video rewards, buying and level locks. Taps go through SendMessage as
 * in the example. Most menu actions happen only after a short wait, so checks fall on either side
 * of that delay. The last test restarts the program to show that the sound, control and progress
 * saved in PlayerPrefs come back at load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void TitleOpensWithOneBackgroundAndAnAdThreeSecondsLater ()
	{
		Assert.True (On ("TitlePanel") && On ("PreGameCamera"));
		Assert.False (On ("Settings"));
		// Exactly one of the three backgrounds is active.
		Assert.Single (new[] { "Background1", "Background2", "Background3" }, On);
		Assert.Equal (1, Toasts ("Showing advertisement in 3 seconds"));
		// The interstitial must appear between 2.9 and 3.1 s after start, matching the three
		// seconds the toast announces.
		Wait (2.9f);
		Assert.Equal (0, Printed ("Chartboost interstitial"));
		Wait (0.2f);
		Assert.Equal (1, Printed ("Chartboost interstitial"));
	}

	[Fact]
	public void EachLinkOpensItsOwnPageAfterTheTap ()
	{
		// For each link, the tap sound plays at once, but its page opens only within the next 0.3
		// s.
		foreach ((string tap, string page) in new[] { ("OnClickRateUs", "apps/details?id=com.exampledeveloper.carparking"), ("OnClickMoreGames", "apps/developer?id="), ("OnClickPrivacyPolicy", "privacy-policy.html") }) {
			int taps = Printed ("plays ui_tap");
			Send ("Title", tap);
			Assert.Equal (taps + 1, Printed ("plays ui_tap"));
			Assert.Equal (0, Printed (page));
			Wait (0.3f);
			Assert.Equal (1, Printed (page));
		}
		Assert.Equal (3, Printed ("OpenURL"));
	}

	[Fact]
	public void SettingsSwapWithTheTitleAndTheSoundSettingRulesMusicAndEffects ()
	{
		Send ("Title", "OnSelectSettings");
		Wait (0.3f);
		Assert.True (On ("Settings"));
		Assert.False (On ("TitlePanel"));

		Send ("Settings", "OnChangeSound");
		Assert.Equal (0, PlayerPrefs.GetInt ("sound", 1));
		Assert.Equal ("sound_off", Get<Image> ("SoundButton").sprite.name);
		Assert.Equal (0f, Get<AudioSource> ("Music").volume);
		int taps = Printed ("plays ui_tap");
		Send ("Settings", "OnChangeSound");
		// The tap count is unchanged, so turning the sound back on plays no tap sound.
		Assert.Equal (taps, Printed ("plays ui_tap"));
		Assert.Equal ("sound_on", Get<Image> ("SoundButton").sprite.name);
		Assert.Equal (1f, Get<AudioSource> ("Music").volume);

		Send ("Settings", "OnClickBack");
		Wait (0.6f);
		Assert.True (On ("TitlePanel"));
		Assert.False (On ("Settings"));
	}

	[Fact]
	public void EachControlButtonSelectsItsOwnMode ()
	{
		Send ("Title", "OnSelectSettings");
		Wait (0.3f);
		foreach ((string button, int wheel) in new[] { ("OnSelectWheelControls", 1), ("OnSelectArrowControls", 0) }) {
			Send ("Settings", button);
			// Each button is tapped twice to show that a repeat keeps the mode it selects.
			Send ("Settings", button);
			Assert.Equal (wheel, PlayerPrefs.GetInt ("iswheel", -1));
			Assert.Equal (wheel == 1, RCC_Settings.Instance.useSteeringWheelForSteering);
			Assert.Equal (wheel == 1 ? "steering_selected" : "steering", Get<Image> ("WheelButton").sprite.name);
			Assert.Equal (wheel == 1 ? "arrow" : "arrow_selected", Get<Image> ("ArrowButton").sprite.name);
		}
	}

	[Fact]
	public void AFinishedVideoPaysAHundredCoinsATap ()
	{
		// With the Advertisement stub's default result, each finished video pays 100 coins, 200
		// for two taps.
		Send ("Title", "OnWatchVideoAd");
		Send ("Title", "OnWatchVideoAd");
		Assert.Equal (2, Printed ("Unity Ads video"));
		Assert.Equal (200, Saved ("totalearnings"));
	}

	[Fact]
	public void ASkippedVideoPaysNothing ()
	{
		// Only the next video is reported as skipped.
		Advertisement.nextResult = ShowResult.Skipped;
		Send ("Title", "OnWatchVideoAd");
		Assert.Equal (1, Printed ("Unity Ads video"));
		Assert.Equal (0, Saved ("totalearnings"));
	}

	[Fact]
	public void PlayOpensTheSelectionAndBackReturnsToTheTitle ()
	{
		Send ("Title", "OnClickPlay");
		Wait (0.3f);
		Assert.False (On ("Title"));
		Assert.True (On ("Selection"));
		Send ("Selection", "OnClickBack");
		Wait (0.3f);
		Assert.Equal ("popup_out", Get<Animator> ("Selection").state);
		Wait (0.3f);
		Assert.False (On ("Selection"));
		Assert.True (On ("Title"));
	}

	[Fact]
	public void BuyingSpendsThePriceOnceAndNothingWithoutEnoughCoins ()
	{
		Send ("Title", "OnClickPlay");
		Wait (0.3f);
		PlayerPrefs.SetInt ("totalearnings", 150);
		Send ("Selection", "OnClickBuyVehicle");
		Wait (0.3f);
		// 150 coins are not enough, while 250 buys the vehicle and leaves 50, so the price is 200.
		// A third try on an unlocked vehicle spends nothing.
		Assert.Equal (150, Saved ("totalearnings"));
		Assert.Equal (0, Saved ("vehicle0"));
		Assert.Equal (1, Toasts ("Not enough coins to buy this vehicle"));

		PlayerPrefs.SetInt ("totalearnings", 250);
		Send ("Selection", "OnClickBuyVehicle");
		Wait (0.3f);
		Assert.Equal (50, Saved ("totalearnings"));
		Assert.Equal (1, Saved ("vehicle0"));
		Assert.Equal (1, Toasts ("Vehicle unlocked"));

		PlayerPrefs.SetInt ("totalearnings", 250);
		Send ("Selection", "OnClickBuyVehicle");
		Wait (0.3f);
		Assert.Equal (250, Saved ("totalearnings"));
		Assert.Equal (1, Toasts ("This vehicle is already unlocked"));
	}

	[Fact]
	public void OnlyUnlockedLevelsStartAndTheLockIsReadWhenTheTapFires ()
	{
		PlayerPrefs.SetInt ("currentlevel", 3);
		Send ("Title", "OnClickPlay");
		Wait (0.3f);
		// With level 3 saved, Lock1 to Lock3 are hidden, and Lock4, Lock5 and Lock12 show.
		Assert.Equal (new[] { false, false, false, true, true }, Enumerable.Range (1, 5).Select (l => On ("Lock" + l)));
		Assert.True (On ("Lock12"));

		Send ("Level4", "OnSelectCurrentLevel");
		Wait (0.6f);
		Assert.False (On ("GamePlay"));

		// The lock is lifted after the tap but before it fires, so level 4 starts.
		Send ("Level4", "OnSelectCurrentLevel");
		Get<UILevel> ("Level4").UpdateLevelState (false);
		Wait (0.6f);
		Assert.Equal (4, Game.currentLevel);
		Assert.True (On ("Mission4"));
	}

	[Fact]
	public void ProgressAndSettingsAreThereAtTheNextStart ()
	{
		Assert.True (RCC_Settings.Instance.useSteeringWheelForSteering);
		Send ("Title", "OnSelectSettings");
		Wait (0.3f);
		Send ("Settings", "OnChangeSound");
		Send ("Settings", "OnSelectArrowControls");
		Send ("Settings", "OnClickBack");
		Wait (0.6f);
		StartGame ();
		Park ("Detector1");
		Wait (2.1f);

		// Applied at load, before the settings are opened.
		Restart ();
		Assert.Equal (0, Get<AudioSource> ("Music").volume);
		Assert.Equal ("sound_off", Get<Image> ("SoundButton").sprite.name);
		Assert.Equal ("arrow_selected", Get<Image> ("ArrowButton").sprite.name);
		Assert.False (RCC_Settings.Instance.useSteeringWheelForSteering);
		// Parking on level 1 earned 20 and saved level 2, so Lock2 is hidden while Lock3 still
		// shows.
		Assert.Equal (20, Saved ("totalearnings"));
		Send ("Title", "OnClickPlay");
		Wait (0.3f);
		Assert.False (On ("Lock2"));
		Assert.True (On ("Lock3"));
	}
}
