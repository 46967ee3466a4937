/*
 * Wraps three ad services: Google Mobile Ads for a top banner and an interstitial, Unity Ads for
 * plain and rewarded videos, and Vungle for one rewarded placement. Initialize has to run first.
 * It starts Google ads and asks for a banner only when the player has not bought ad removal,
 * starts Unity Ads where supported, and registers the Vungle placement and its event handlers.
 * Vungle reports playability through adPlayableEvent into the placements dictionary, which
 * isAdvertAvailable, playAd and CheckRewardedVideoReady read. The static isAdsBannerSet flag keeps
 * banner requests from stacking, and the interstitial reloads itself each time one is closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

using UnityEngine.Purchasing;

public class ADsManager : MonoSingleton<ADsManager>
{

    #region => Ads IDs

    public const string android_game_id = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    public const string ios_game_id = "YOUR_UNITY_ADS_IOS_GAME_ID";


    /// <summary>
    /// Google app id handed to MobileAds.Initialize; the banner unit id below goes to each
    /// BannerView built by RequestBanner.
    /// </summary>
    string AdAppID = "YOUR_ADMOB_ANDROID_APP_ID";
    string AdAppID_IOS = "YOUR_ADMOB_IOS_APP_ID";

    string AdUnitID_Banner = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID";
    string AdUnitID_Banner_IOS = "YOUR_ADMOB_IOS_BANNER_UNIT_ID";

    string AdUnitID_Interstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";


    // 유티니 광고
    public string placementId_reward = "rewardedVideo";
    /// <summary>
    /// Unity Ads placement used by ShowVideo; placementId_reward is the one ShowRewardedVideo uses.
    /// </summary>
    public string placementId_video = "video";
    public string placementID = string.Empty;

    string appID = string.Empty;
    string iosAppID = "YOUR_VUNGLE_IOS_APP_ID";
    string androidAppID = "YOUR_VUNGLE_ANDROID_APP_ID";
    /// <summary>
    /// Maps a Vungle placement id to whether an ad is ready to play. It stays empty until
    /// Initialize replaces it, so isAdvertAvailable throws KeyNotFoundException if called before
    /// then.
    /// </summary>
    Dictionary<string, bool> placements = new Dictionary<string, bool>();


    #endregion

    /// <summary>
    /// Set as soon as a banner is requested, before the load result is known, so repeated
    /// SetADsForBanner calls don't stack banners. A load failure clears it so a later call retries.
    /// </summary>
    static bool isAdsBannerSet = false;



    private GoogleMobileAds.Api.BannerView banner;                    // 구글 광고 배너 
    private GoogleMobileAds.Api.InterstitialAd interstitialAd;  // 구글 전면 광고

    private WaitForSeconds Delay_30 = new WaitForSeconds(3f);
    /// <summary>
    /// Called from Initialize and open to other callers; requests a banner only while no request is
    /// pending or loaded.
    /// </summary>
    public void SetADsForBanner()
    {
        if (isAdsBannerSet == false)
        {
            RequestBanner();
        }
    }

    /// <summary>
    /// Google ads are started only when userInfo._IsNoADs is false; Unity Ads and Vungle are set up
    /// either way.
    /// </summary>
    public void Initialize()
    {
        // 구글 광고
        if (MonoSingleton<UserDataManager>.instance.userInfo._IsNoADs == false)
        {
            MobileAds.Initialize(AdAppID);              // 광고 초기화 


            SetADsForBanner();
        }

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(android_game_id);
        }

        appID = androidAppID;
        // Each key starts at false, so playAd and isAdvertAvailable report nothing playable until
        // adPlayableEvent says otherwise.
        placements = new Dictionary<string, bool>()
        {
            {"YOUR_VUNGLE_PLACEMENT_ID", false}
        };

        // Vungle.init takes the placement ids as an array, so the keys are copied out of the
        // dictionary.
        string[] placementKeys = new string[placements.Keys.Count];
        placements.Keys.CopyTo(placementKeys, 0);
        Vungle.init(appID, placementKeys);
        initializeEventHandlers();
    }


    void onLoadPlacement()
    {
        Vungle.loadAd("YOUR_VUNGLE_PLACEMENT_ID");
    }

    public void playAd()
    {
        if (isAdvertAvailable())
            Vungle.playAd("YOUR_VUNGLE_PLACEMENT_ID");
    }

    public bool isAdvertAvailable()
    {
        return placements["YOUR_VUNGLE_PLACEMENT_ID"];
    }

    void initializeEventHandlers()
    {
        Vungle.onAdStartedEvent += (placementID) =>
        {
        };
        // A Vungle ad watched to its end pays 20 coins; every finished ad slides out the reward
        // button.
        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            if (args.IsCompletedView)
                MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.COIN, 20);
            MonoSingleton<UIManager>.instance._RewardADsBtn.StartOutSpringPanel();
        };
        // Writes the flag for whichever placement Vungle reports; the indexer setter adds a key it
        // doesn't know yet rather than throwing.
        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            placements[placementID] = adPlayable;
        };
        Vungle.onInitializeEvent += () =>
        {
        };
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            Vungle.onPause();
        else
            Vungle.onResume();
    }

    /// <summary>
    /// Scales a dp length to pixels for a screen treated as fFixedResoulutionHeight pixels tall:
    /// the real dpi is rescaled to that height, then divided by 160 dp per inch. E.g. dpi 320,
    /// height 1920, fixed 1280 gives 213.3 dpi and scale 1.333, so 50 dp becomes about 66.7 px;
    /// Unity reports dpi 0 when unknown, which yields 0.
    /// </summary>
    public float DPToPixel(float fFixedResoulutionHeight, float fdpHeight)
    {
        float fDPI = UnityEngine.Screen.dpi * fFixedResoulutionHeight / UnityEngine.Screen.height;
        float fdpToPixelScale = fDPI / 160.0f;
        float fPixelSize = fdpHeight * fdpToPixelScale;

        return fPixelSize;
    }



    /// ============ 구글 배너 함수 ==========================

    private void RequestBanner()
    {
        // Builds a new SmartBanner anchored to the top; the banner field is overwritten, so only
        // the latest one can be hidden or destroyed here.
        banner = new BannerView(AdUnitID_Banner, AdSize.SmartBanner, AdPosition.Top);

        // Of these handlers only the failure one does more than log.
        banner.OnAdLoaded += this.BannerHandleOnAdLoaded;                   // 실제 코드에서 에러코드만 사용함
        banner.OnAdFailedToLoad += this.BannerHandleOnAdFailedToLoad;
        banner.OnAdOpening += this.BannerHandleOnAdOpened;
        banner.OnAdClosed += this.BannerHandleOnAdClosed;
        banner.OnAdLeavingApplication += this.BannerHandleOnAdLeavingApplication;

        AdRequest request = new AdRequest.Builder().Build();
        banner.LoadAd(request);

        isAdsBannerSet = true;
    }

    /// <summary>
    /// 배너가 가려졌다가 다시 보이는 현상이 발생해서 
    /// 코루틴을 사용해 3초뒤에 배너를 보이게 조치함
    /// </summary>
    public void HideBanner()
    {
        // Each call starts its own coroutine, so overlapping calls each show the banner 3 s after
        // their own start.
        StartCoroutine("OnHideBanner");
    }

    /// <summary>
    /// Hides at once, waits Delay_30, then shows again; the null checks cover calls made before any
    /// banner was requested.
    /// </summary>
    IEnumerator OnHideBanner()
    {
        if (banner != null)
            banner.Hide();
        yield return Delay_30;
        if (banner != null)
            banner.Show();
    }

    public void DestroyBanner()
    {
        // The reference and isAdsBannerSet are left as they are, so SetADsForBanner won't request
        // a new banner after this.
        if (banner != null)
            banner.Destroy();
    }

    public void BannerHandleOnAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void BannerHandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);

        isAdsBannerSet = false;             
        // Failure clears the flag so the next SetADsForBanner call requests again.
        MonoSingleton<UIManager>.instance.CheckInternet();
    }

    public void BannerHandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void BannerHandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void BannerHandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeavingApplication event received");
    }


    // 전면 광고 


    /// 전면 광고
    public void RequestInterstitialAd()
    {
        // Builds a fresh interstitial on every call, destroying the previous one. ShowInterstitialAd
        // needs this to have run at least once, or interstitialAd is null.
        if (interstitialAd != null)
            interstitialAd.Destroy();
        interstitialAd = new InterstitialAd(AdUnitID_Interstitial);

        interstitialAd.OnAdLoaded += InterstitialHandleOnAdLoaded;
        interstitialAd.OnAdFailedToLoad += InterstitialHandleOnAdFailedToLoad;
        interstitialAd.OnAdOpening += InterstitialHandleOnAdOpened;
        interstitialAd.OnAdClosed += InterstitialHandleOnAdClosed;
        interstitialAd.OnAdLeavingApplication += InterstitialHandleOnAdLeavingApplication;

        AdRequest request = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(request);

      
    }

    /// <summary>
    /// Skips silently when nothing is loaded yet; it does not request a new ad.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
    }

    public void InterstitialHandleOnAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    /// <summary>
    /// Only logs, so after a failed load nothing loads again until RequestInterstitialAd runs.
    /// </summary>
    public void InterstitialHandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void InterstitialHandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void InterstitialHandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
        // Closing an ad requests the next one right away, so a later ShowInterstitialAd call can
        // find a loaded ad.
        RequestInterstitialAd();
    }

    public void InterstitialHandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeavingApplication event received");
    }


    #region Unity Ads

    public void ShowVideo()
    {
        if (Advertisement.IsReady(placementId_video))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(placementId_video, options);
        }
    }

    public void ShowRewardedVideo()
    {
        if (Advertisement.IsReady(placementId_reward))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(placementId_reward, options);
        }
    }

    /// <summary>
    /// Answers from the Vungle placement flag through isAdvertAvailable, not from Unity Ads
    /// readiness.
    /// </summary>
    public bool CheckRewardedVideoReady()
    {
        return isAdvertAvailable();
    }

    /// <summary>
    /// Receives the outcome of both Unity Ads shows; every case leaves state unchanged, so coin
    /// rewards in this class come only from the Vungle finish handler.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
    #endregion
}
