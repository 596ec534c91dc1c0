using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// ICustomNativeTemplateClient is an interface for CustomNativeTemplateAd's
    /// platform dependent implementation.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        /// <summary>
        /// The caller reports clicks for each asset name and records impressions itself.
        /// </summary>
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
