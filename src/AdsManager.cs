/*
 * Chooses and shows full-screen ads from two networks, AdMob and Unity Ads, for the level menu,
 * and loads the chosen level when a rewarded view completes. Start sets up the shared instance,
 * starts both networks and preloads an AdMob interstitial and rewarded video. Each show method
 * tries whichever network is ready and, if none is, starts loading again so a later call can
 * succeed. isAdLoaded is the flag LevelManager polls: it turns true when a rewarded show begins.
 * Level loading reads LevelManager.Static._levelNum, so a level button must set it before any show
 * call.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdsManager : MonoBehaviour
{

    [HideInInspector]
    public bool isAdLoaded;
    public static AdsManager _adsManager;

    private const string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
    private const string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private const string rewardBasedAdId = "YOUR_REWARDED_AD_UNIT_ID";
    private const string appId = "YOUR_ADMOB_APP_ID";


    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd _adMobRewardVideo;

    public string _gameId="YOUR_UNITY_ADS_GAME_ID";

    // Use this for initialization
    void Start()
    {
        // LevelManager reaches ads only through this static handle. The first AdsManager to start
        // keeps it; a copy made when its scene loads again clears isAdLoaded for the next level
        // choice and destroys itself, so no handlers are added twice.
        if (_adsManager != null)
        {
            _adsManager.isAdLoaded = false;
            Destroy(gameObject);
            return;
        }
        _adsManager = this;
        isAdLoaded = false;
        _adMobRewardVideo = RewardBasedVideoAd.Instance;
        MobileAds.Initialize(appId);
        Advertisement.Initialize(_gameId, false);
        // These handlers are added only by the first instance: a completed reward loads the level,
        // and closing the video requests the next one.
        _adMobRewardVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        _adMobRewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        _adMobRewardVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        RequestRewardedVideo();
        RequestInterstitial();
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Result callback for the Unity Ads path of showUnityRewarded. Only Finished stores and loads
    /// the level; after Skipped or Failed the player stays on the menu, and because isAdLoaded is
    /// already true, LevelManager's one-second fallback does not load the level either.
    /// </summary>
    public void handleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                PlayerPrefs.SetInt("Selected_Level", LevelManager.Static._levelNum);
                SceneManager.LoadScene("Scene-"+LevelManager.Static._levelNum);
                Advertisement.Initialize(_gameId);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                //Ad is Skipped
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Prefers the AdMob interstitial and then Unity Ads; when neither is ready it shows nothing
    /// and requests both.
    /// </summary>
    public void interstitialAd()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            Advertisement.Initialize(_gameId);
            interstitial.LoadAd(CreateAdRequest());
        }       
    }


    /// <summary>
    /// Same fallback as interstitialAd, but Unity Ads is tried first.
    /// </summary>
    public void showUnityAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            Advertisement.Initialize(_gameId);
            interstitial.LoadAd(CreateAdRequest());
        }
    }

    /// <summary>
    /// Same order and fallback as showUnityAd; it calls no other network.
    /// </summary>
    public void showChartboost()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            Advertisement.Initialize(_gameId);
            interstitial.LoadAd(CreateAdRequest());
        }
    }

    /// <summary>
    /// Tries Unity Ads with a result callback, then the AdMob rewarded video, then the AdMob
    /// interstitial. The first two paths load the level from their reward callbacks. The
    /// interstitial path loads it right after Show. If nothing is ready, isAdLoaded stays false and
    /// LevelManager loads the level after one second.
    /// </summary>
    public void showUnityRewarded()
    {
        if (Advertisement.IsReady())
        {
            isAdLoaded = true;
            var options = new ShowOptions { resultCallback = handleShowResult };
            Advertisement.Show(options: options);
        }
        else if (_adMobRewardVideo.IsLoaded()) {
            isAdLoaded = true;
            _adMobRewardVideo.Show();
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
            isAdLoaded = true;
            PlayerPrefs.SetInt("Selected_Level", LevelManager.Static._levelNum);
            SceneManager.LoadScene("Scene-" + LevelManager.Static._levelNum);
        }
        else
        {
            Advertisement.Initialize(_gameId, false);
            interstitial.LoadAd(CreateAdRequest());
        }
    }

    /// <summary>
    /// Every AdMob load uses this request: two test devices, a game keyword, gender and birthday
    /// targeting, child-directed treatment off and a color_bg extra.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    /// <summary>
    /// Creates a standard banner at the top of the screen, then loads and shows it. OnDisable
    /// destroys it.
    /// </summary>
    private void RequestBanner()
    {
        bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Top);
        bannerView.LoadAd(CreateAdRequest());
        bannerView.Show();
    }

    void OnDisable()
    {
        // bannerView is null unless RequestBanner has run.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    /// <summary>
    /// Replaces any previous interstitial with a new one and loads it. Because the handlers call
    /// this method again, a fresh ad is requested after each close and after each load failure. The
    /// handlers are attached to the new object only.
    /// </summary>
    private void RequestInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialAdUnitId);
        // Called when the ad is closed.
        interstitial.OnAdClosed += (object sender, EventArgs e) =>
        {
            RequestInterstitial();
        };

        interstitial.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) =>
        {
            RequestInterstitial();
        };
        interstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Called from Start and after each close, so a rewarded video is normally preloaded.
    /// </summary>
    private void RequestRewardedVideo()
    {
        _adMobRewardVideo.LoadAd(CreateAdRequest(), rewardBasedAdId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    /// <summary>
    /// The reward, not the close, stores the selected level and loads its scene.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        PlayerPrefs.SetInt("Selected_Level", LevelManager.Static._levelNum);
        SceneManager.LoadScene("Scene-" + LevelManager.Static._levelNum);
        print("HandleRewardBasedVideoRewarded event received for "+ args.Amount.ToString() + " " + args.Type);
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardedVideo();
        print("HandleRewardBasedVideoClosed event received");
    }
    
}
