// Stand-in for the ad services (Google Mobile Ads and Unity Ads): nothing is shown; loading and
// showing are printed, and a rewarded ad always plays to the end. Only the members the scripts call.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize { SmartBanner }
    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string unitId;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { unitId = adUnitId; }
        public void LoadAd(AdRequest request) { Debug.Log("Banner loaded: " + unitId); }
        public void Show() { Debug.Log("Banner shown: " + unitId); }
        public void Destroy() { Debug.Log("Banner destroyed: " + unitId); }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        public InterstitialAd(string adUnitId) { unitId = adUnitId; }
        public void LoadAd(AdRequest request) { Debug.Log("Interstitial loaded: " + unitId); }
        public void Show() { Debug.Log("Interstitial shown: " + unitId); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Rewarded ad shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
