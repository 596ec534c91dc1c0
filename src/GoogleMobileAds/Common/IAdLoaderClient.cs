using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform loader for native ads. Results arrive through the events, not as a return value
    /// from LoadAd.
    /// </summary>
    public interface IAdLoaderClient
    {
        // CustomNativeTemplate ad callback.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Called when a native ad request has failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Initiate ad loader to load ads.
        void LoadAd(AdRequest request);
    }
}
