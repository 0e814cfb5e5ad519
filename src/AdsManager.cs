/*
 * Shows AdMob and Unity Ads banners, interstitials and rewarded videos unless the ADSREMOVED
 * preference is 1, kept as one instance that persists across scenes. Start picks the Android ad
 * unit ids and, depending on useBanner and useRewardedVideo, requests a banner and hooks the
 * rewarded-video events. Interstitials are gated by a play counter kept in PlayerPrefs:
 * checkToLoadAdvert counts and loads, and ShowInterstitial shows and resets. Rewarded videos try
 * Unity Ads first and AdMob second, and their outcome calls Slice.instance.Revive or
 * PlayerController.instance.CommitGameOver.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;


public class AdsManager : MonoBehaviour { 

    public static AdsManager instance;
    string REMOVE_ADS = "ADSREMOVED";
    [Header("ADMOB SETTINGS")]
    public int adCounter = 0;
    bool counterReached = false;
    [Header("iOS ADMOB")]
    public string iosInterstitial = "";
    public string iosBanner = "";
    string testDeviceId = "TEST DEVICE ID HERE";
    [Header("ANDROID ADMOB ID")]
    public string androidInterstitial = "";
    public string androidBanner = "";
    [Header("ADMOB REWARDED VIDEO")] 
    public string iosRewardedVideo = "";
    public string androidRewardedVideo = "";
    /// <summary>
    /// The AdMob rewarded event sets this and the next video load clears it; it is read when the
    /// video closes to choose between revive and game over.
    /// </summary>
    bool canRewardTheUser = false;
    string interstitalAdID;
    string bannerAdID;
    string rewardedAdID;

    /// <summary>
    /// Guards against subscribing the handlers twice on the shared RewardBasedVideoAd instance,
    /// which would run each handler twice per event.
    /// </summary>
    private bool rewardBasedEventHandlersSet;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    private BannerView bannerView;
    [Header("BANNERS ARE OFF BY DEFAULT")]
    public bool useBanner = false;
    [Header("VIDEO ADS ARE OFF BY DEFAULT")]
    public bool useRewardedVideo = false;
    private bool TestMode = false;


    #region UnityMethods
    void Awake()
    {

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        else if (instance != this)
            Destroy(this.gameObject);


        // Unity Ads is initialized only if it is not already, so an AdsManager in a later scene
        // does not initialize it again.
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }

    }
    void Start()
    {


        rewardedAdID = androidRewardedVideo;
        interstitalAdID = androidInterstitial;
        bannerAdID = androidBanner;


        // When ads are bought, no banner or rewarded video is requested and any existing banner is
        // destroyed.
        if (!adsBought())
        {

            if (useBanner) RequestBanner();
            else DestroyBanner();
            if (useRewardedVideo)
            {
                rewardBasedVideo = RewardBasedVideoAd.Instance;
                setRewardedVideoHandlers();
                RequestRewardBasedVideo();
            }
        }
        else
        {
            DestroyBanner();
        }
    }
    #endregion
    #region AdmobMethods
    public void checkToLoadAdvert()
    {
        if (!adsBought())
        {
            // The stored counter defaults to -2 and goes up on every call, and an interstitial is
            // requested once it reaches adCounter; only a successful show resets it to 0. Example
            // with adCounter 3 on a fresh install: the calls give -1, 0, 1, 2, 3, so the fifth
            // call loads an ad, and after a show it is the third call that follows.
            int counter = PlayerPrefs.GetInt("AdCounter", -2);

            counter = counter + 1;

            PlayerPrefs.SetInt("AdCounter", counter);

            // The threshold is read from the singleton, so the inspector value on the persistent
            // instance applies.
            if (counter >= instance.adCounter)
            {

                counterReached = true;
                RequestInterstitial();
            }
            else
            {
                counterReached = false;
            }
        }
    }

    public void ShowInterstitial()
    {
        if (!adsBought()) {
            // If neither network has an ad ready, counterReached and the stored counter stay as
            // they are, so a later call can still show an ad.
            if (counterReached)
            {

                if (this.interstitial != null && this.interstitial.IsLoaded())
                {

                    this.interstitial.Show();
                    PlayerPrefs.SetInt("AdCounter", 0);
                    counterReached = false;
                }
                else
                if (Advertisement.IsReady("video"))
                {


                    // The Unity Ads video is used when the AdMob interstitial is missing or not
                    // yet loaded.
                    Advertisement.Show("video");
                    PlayerPrefs.SetInt("AdCounter", 0);
                    counterReached = false;

                }

            }

        }
    }

    public bool adsBought()
    {
        // Reads the key that AdRemover.ProcessPurchase sets to 1; any other value, including a
        // missing key, means ads are shown.
        if (PlayerPrefs.GetInt(instance.REMOVE_ADS, 0) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void RequestBanner()
    {
        if (!adsBought())
        {
            // Creates a standard-size banner anchored at the bottom and loads it, with a
            // test-device request when TestMode is set.
            bannerView = new BannerView(bannerAdID, AdSize.Banner, AdPosition.Bottom);
            AdRequest request;
            if (TestMode)
            { request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build(); }
            else
            { request = new AdRequest.Builder().Build(); }
            bannerView.LoadAd(request);

        }
    }

    public void RequestInterstitial()
    {
        Debug.Log("INTERSTITIAL REQUESTED");

        interstitial = new InterstitialAd(interstitalAdID);
        AdRequest request;
        if (TestMode)
        { request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build(); }
        else
        { request = new AdRequest.Builder().Build(); }
        interstitial.LoadAd(request);
    }

    public void RequestRewardBasedVideo()
    {
        // Skips the request while a video is already loaded; rewardBasedVideo must be set, which
        // Start does only when useRewardedVideo is on.
        if (!rewardBasedVideo.IsLoaded())
        {
            AdRequest request;
            if (TestMode)
            { request = new AdRequest.Builder().AddTestDevice(testDeviceId).Build(); }
            else
            { request = new AdRequest.Builder().Build(); }
            rewardBasedVideo.LoadAd(request, rewardedAdID);
        }
    }

    public bool isRewardedVideoAdLoaded()
    {
        // Returns true when ads are bought so the caller can offer a revive, which
        // showRewardedVideoAd then grants without showing an ad.
        if (adsBought())
        {
            return true;
        }
        else
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
            return true;
        return false;


    }

    public void showRewardedVideoAd()
    {
        // Bought ads revive at once; otherwise Unity Ads is preferred over AdMob, and when no ad
        // is ready the game ends instead.
        if (adsBought())
        {
            rewardTheUser();
        }
        else
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowUnityRewardedVideo();
        }
        else
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else {
            PlayerController.instance.CommitGameOver();
        }
    }
    #endregion

    #region RewardedVideoMethods
    private void setRewardedVideoHandlers()
    {
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Only records the reward; the revive happens in HandleRewardBasedVideoClosed after the ad
        // is dismissed.
        canRewardTheUser = true;

    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {

        canRewardTheUser = false;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {

    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {

    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Closing without the rewarded event leads to game over, and in either case the next video
        // is requested right away.
        if (canRewardTheUser)
        {
            rewardTheUser();
        }
        else
        {
            dontRewardTheUser();
        }
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {

    }

    void ShowUnityRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }
    private void HandleShowResult(ShowResult result)
    {
        // Only a finished Unity video revives; a skipped or failed one ends the game.
        if (result == ShowResult.Finished)
        {
      

            rewardTheUser();
        }
        else if (result == ShowResult.Skipped)
        {
            dontRewardTheUser();
        }
        else if (result == ShowResult.Failed)
        {
            dontRewardTheUser();
        }
    }

    private void rewardTheUser()
    {


        Slice.instance.Revive();

     
    }
    
    private void dontRewardTheUser()
    {


        PlayerController.instance.CommitGameOver();
    }
    #endregion
    #region BannerMethods
    public void ShowBanner() {
        if (!adsBought())
        {

            if (bannerView != null)
            {
                bannerView.Show();
            }
            else
            {
                RequestBanner();
            }
        }
    }
    public void HideBanner()
    {


        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }
        #endregion

        #region GeneralMethods
        public void DestroyInterstital() {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

    }


    /// <summary>
    /// Releases the native banner and interstitial held by this instance when it is destroyed.
    /// </summary>
    void OnDestroy()
    {
      
       DestroyBanner();
        DestroyInterstital();
    }
    #endregion
}
