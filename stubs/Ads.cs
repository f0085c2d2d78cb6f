// Stand-ins for the ad networks the game calls, not the networks' SDKs: Unity Ads
// (UnityEngine.Advertisements), AdMob (GoogleMobileAds.Api) and Chartboost (ChartboostSDK). Nothing
// is fetched or shown: a load or cache finishes a frame later, as a network answer would, and showing
// an ad prints it and raises the events a player's view and close would raise.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Stand-in only: whether a video is ready, and how the player ends the next one.</summary>
		public static bool ready = true;
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool IsReady() => ready;

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("Ad: Unity Ads video " + (placementId ?? "(default placement)") + " shown, " + nextResult);
			// The callback runs inside Show, before it returns, whereas Unity Ads reports the
			// result only after the player closes the video.
			options?.resultCallback?.Invoke(nextResult);
		}

		internal static void Forget() { ready = true; nextResult = ShowResult.Finished; }
	}
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public readonly List<string> testDevices = new List<string>();

		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
			public AdRequest Build() => request;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		/// <summary>
		/// The request is ignored, test devices included, and every load succeeds; the AdMob SDK
		/// sends the request to the network and raises OnAdFailedToLoad when it fails, which this
		/// stub never does.
		/// </summary>
		public void LoadAd(AdRequest request) => Engine.Later(() =>
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		});

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Engine.Print("Ad: AdMob interstitial " + adUnitId + " shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace ChartboostSDK
{
	public enum CBImpressionError { Internal, NoAdFound }

	public sealed class CBLocation
	{
		readonly string locationName;
		CBLocation(string name) { locationName = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() => locationName;
	}

	public static class Chartboost
	{
		// The reward a Chartboost dashboard would set for a completed video.
		const int Reward = 100;
		static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), videos = new HashSet<CBLocation>();

		public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial,
			didCacheInterstitial, didDisplayInterstitial, didDismissRewardedVideo, didCloseRewardedVideo,
			didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo, willDisplayVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void cacheInterstitial(CBLocation location) => Engine.Later(() =>
		{
			interstitials.Add(location);
			didCacheInterstitial?.Invoke(location);
		});

		public static void cacheRewardedVideo(CBLocation location) => Engine.Later(() =>
		{
			videos.Add(location);
			didCacheRewardedVideo?.Invoke(location);
		});

		public static bool hasInterstitial(CBLocation location) => interstitials.Contains(location);
		public static bool hasRewardedVideo(CBLocation location) => videos.Contains(location);

		public static void showInterstitial(CBLocation location)
		{
			interstitials.Remove(location);
			Engine.Print("Ad: Chartboost interstitial shown at " + location);
			didDisplayInterstitial?.Invoke(location);
			didCloseInterstitial?.Invoke(location);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			videos.Remove(location);
			Engine.Print("Ad: Chartboost rewarded video shown at " + location);
			didDisplayRewardedVideo?.Invoke(location);
			didCompleteRewardedVideo?.Invoke(location, Reward);
			didCloseRewardedVideo?.Invoke(location);
		}

		internal static void Forget() { interstitials.Clear(); videos.Clear(); }
	}
}
