namespace GoogleMobileAds.Common
{

    /// <summary>
    /// IMobileAdsClient is an interface for MobileAds' platform dependent implementation.
    /// </summary>
    public interface IMobileAdsClient
    {

        /// <summary>
        /// Initializes the SDK with the app ID.
        /// </summary>
        void Initialize(string appId);

        /// <summary>
        /// Sets the global app volume.
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets whether all audio is muted.
        /// </summary>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets whether the application should pause when an iOS view controller
        /// replaces the app's key window.
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
