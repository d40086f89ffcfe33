// Stand-in for the Google Mobile Ads plugin, compiled into the game's assembly beside the plugin's own
// AdPosition: a plain ad service, not the real network. Every request loads (AdLoaded is raised), and
// a banner prints a line when it is created, shown, hidden or destroyed.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
        public static readonly AdSize Banner = new AdSize("Banner 320x50");
        public static readonly AdSize IABBanner = new AdSize("IABBanner 468x60");
        public static readonly AdSize Leaderboard = new AdSize("Leaderboard 728x90");
        public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle 300x250");

        private readonly string _name;

        private AdSize(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        private AdRequest(List<string> keywords)
        {
            Keywords = keywords;
        }

        internal List<string> Keywords { get; private set; }

        public class Builder
        {
            private readonly List<string> _keywords = new List<string>();

            /// <summary>
            /// The device id is ignored here, while the real builder records it in the request.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                _keywords.Add(keyword);
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(_keywords);
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Console.WriteLine("AdMob: banner created ({0}, {1}, {2})", adUnitId, adSize, position);
        }

        public event EventHandler<EventArgs> AdLoaded;
#pragma warning disable 67 // raised by the real network when a load fails or the player opens or closes the ad
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosed;
#pragma warning restore 67

        /// <summary>
        /// AdLoaded fires synchronously before LoadAd returns, whereas the real plugin loads over
        /// the network and raises its events later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("AdMob: banner ad loaded (keywords: {0})", string.Join(", ", request.Keywords));
            if (AdLoaded != null)
            {
                AdLoaded(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            Console.WriteLine("AdMob: banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("AdMob: banner hidden");
        }

        public void Destroy()
        {
            Console.WriteLine("AdMob: banner destroyed");
        }
    }
}
