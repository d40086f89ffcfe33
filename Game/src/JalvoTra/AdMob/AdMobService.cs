/*
 * Manages one AdMob banner and reports its opened, closed and failed-to-load callbacks as
 * AdMobEvent messages through the EventAggregator. A banner is created hidden and appears only
 * when an ad finishes loading after ShowBanner was called, so ShowBanner records intent and
 * RequestAd starts the load. A failed load hides the banner, publishes a failure event, and
 * schedules another request two minutes later, so failures keep triggering retries.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using JalvoTra.Framework.Events;
using UnityEngine;

namespace JalvoTra.AdMob
{
  public class AdMobService : MonoBehaviour
  {
    /// <summary>
    /// ID to use on Android
    /// </summary>
    public string androidAdUnitId = "unused";
    
    /// <summary>
    /// ID to use on iOS
    /// </summary>
    public string iosAdUnitId = "unused";

    public AdMobSize adSize;
    public AdPosition adPosition;

    private BannerView _bannerView;
    private bool _showBannerView;

    void Start()
    {
      EventAggregator.Subscribe(this);
    }
 
    public void CreateBanner()
    {
      var adUnitId = androidAdUnitId;
      // Re-creating replaces any existing banner, so its handlers are detached and its view is
      // destroyed first.
      if (_bannerView != null)
      {
        DestroyBanner();
      }

      // Smart banner is the fallback when adSize holds a value none of the cases match.
      var size = AdSize.SmartBanner;
      switch (adSize)
      {
        case AdMobSize.SmartBanner:
          size = AdSize.SmartBanner;
          break;
        case AdMobSize.Banner:
          size = AdSize.Banner;
          break;
        case AdMobSize.IABBanner:
          size = AdSize.IABBanner;
          break;
        case AdMobSize.Leaderboard:
          size = AdSize.Leaderboard;
          break;
        case AdMobSize.MediumRectangle:
          size = AdSize.MediumRectangle;
          break;
      }

      _bannerView = new BannerView(adUnitId, size, adPosition);
      // Starts hidden; HandleAdLoaded shows it only if ShowBanner set the flag.
      _bannerView.Hide();
      _bannerView.AdLoaded += HandleAdLoaded;
      _bannerView.AdFailedToLoad += HandleAdFailedToLoad;
      _bannerView.AdOpened += HandleAdOpened;
      _bannerView.AdClosed += HandleAdClosed;
    }
 
    public void RequestAd()
    {
      if (_bannerView == null)
      {
        CreateBanner();
      }
      
      var request = new AdRequest.Builder()
        .AddTestDevice(AdRequest.TestDeviceSimulator)
        .AddTestDevice("TEST_DEVICE_ID") 
        .AddKeyword("game")
        .TagForChildDirectedTreatment(false)
        .Build();

      _bannerView.LoadAd(request);
    }

    public void DestroyBanner()
    {
      if (_bannerView != null)
      {
        _bannerView.Hide();
        _bannerView.AdLoaded -= HandleAdLoaded;
        _bannerView.AdFailedToLoad -= HandleAdFailedToLoad;
        _bannerView.AdOpened -= HandleAdOpened;
        _bannerView.AdClosed -= HandleAdClosed;
        _bannerView.Destroy();
        _bannerView = null;
      }
    }
 
    public void ShowBanner()
    {
      if (_bannerView == null)
      {
        CreateBanner();
      }
      // Only records intent: the banner becomes visible when the next ad finishes loading, so
      // RequestAd must still be called.
      _showBannerView = true;
    }

    public void HideBanner()
    {
      if (_bannerView != null)
      {
        // Clearing the flag keeps a later successful load from showing the banner again.
        _showBannerView = false;
        _bannerView.Hide();
      }
    }

    #region BannerView callback handlers

    void HandleAdLoaded(object sender, EventArgs args)
    {
      if (_showBannerView)
      {
        _bannerView.Show();
      }
    }
 
    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
      _bannerView.Hide();
      EventAggregator.Publish(AdMobEvent.Failed(string.Format("AdMob advert failed to load with reason: {0}", args.Message)));
      // Retries after 120 seconds on this MonoBehaviour's coroutine, which stops if the object is
      // destroyed or deactivated.
      StartCoroutine(WaitThenRequestAd());
    }
 
    void HandleAdOpened(object sender, EventArgs args)
    {
      EventAggregator.Publish(AdMobEvent.Opened());
    }
 
    void HandleAdClosed(object sender, EventArgs args)
    {
      EventAggregator.Publish(AdMobEvent.Closed());
    }

    IEnumerator WaitThenRequestAd()
    {
      yield return new WaitForSeconds(120);
      RequestAd();
    }

    #endregion
  }
}
