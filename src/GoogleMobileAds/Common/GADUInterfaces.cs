/*
 * Declares two client interfaces: one loads an ad from an AdRequest and reports failure or a
 * loaded custom native template through events, the other reads a template's id, text, image bytes
 * and asset names and records clicks and impressions.
 */
using GoogleMobileAds.Api;
using System.Collections.Generic;
using System;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
