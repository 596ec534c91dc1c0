using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// AdManager shows a bottom banner and rewarded videos through the Google Mobile Ads plugin. A
/// rewarded video plays as soon as it finishes loading.
/// </summary>
public class AdManager : SimpleSingleton<AdManager> {

    private BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideo; 
         
    // Start is called before the first frame update
    void Start() {
        string appId = "YOUR_ADMOB_APP_ID";
        //Initialize SDK.
        MobileAds.Initialize(appId);
        // RewardBasedVideoAd.Instance is one shared object, so its handlers are attached once,
        // here. Attaching them again would run each handler twice.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RewardEvent();
    }

    /// <summary>
    /// MainProcess.Start calls this. Each call builds a new BannerView and attaches handlers to it.
    /// </summary>
    public void RequestBanner() {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Handlers are attached before LoadAd so the loaded or failed result is not missed.
        BannerEvent();
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// This only starts the request. Show is called from the loaded handler.
    /// </summary>
    public void RequestRewardBasedVideo() {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    void BannerEvent() {
        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }

    void HandleOnAdLoaded(object sender, System.EventArgs args) {
        print("HandleAdLoaded event received");
    }

    void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        print("HandleFailedToReceiveAd event received with message: "+ args.Message);
    }

    void HandleOnAdOpened(object sender, System.EventArgs args) {
        print("HandleAdOpened event received");
    }

    void HandleOnAdClosed(object sender, System.EventArgs args) {
        print("HandleAdClosed event received");
    }

    void HandleOnAdLeavingApplication(object sender, System.EventArgs args) {
        print("HandleAdLeavingApplication event received");
    }

    void RewardEvent() {
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// The video is shown as soon as it loads, so a request leads straight to playback. IsLoaded is
    /// checked again before Show.
    /// </summary>
    void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args) {
        if (rewardBasedVideo.IsLoaded()) {
            rewardBasedVideo.Show();
        }
        print("HandleRewardBasedVideoLoaded event received");
    }

    void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    void HandleRewardBasedVideoOpened(object sender, System.EventArgs args) {
        print("HandleRewardBasedVideoOpened event received");
    }

    void HandleRewardBasedVideoStarted(object sender, System.EventArgs args) {
        print("HandleRewardBasedVideoStarted event received");
    }

    void HandleRewardBasedVideoClosed(object sender, System.EventArgs args) {
        print("HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// The reward type and amount are only logged. No game reward is granted here.
    /// </summary>
    void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args) {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

}
