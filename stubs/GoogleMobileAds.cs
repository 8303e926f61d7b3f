// Stand-in for the Google Mobile Ads plug-in: an ad is loaded as soon as it is asked for, and showing or
// destroying one writes a line.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize();
    }

    public enum AdPosition
    {
        TopRight
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show() => Console.WriteLine("Interstitial shown: " + adUnitId);
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request)
        {
        }

        public void Show() => Console.WriteLine("Banner shown: " + adUnitId);

        public void Destroy() => Console.WriteLine("Banner destroyed: " + adUnitId);
    }
}
