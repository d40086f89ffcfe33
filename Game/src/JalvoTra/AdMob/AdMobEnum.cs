using GoogleMobileAds.Api;

namespace JalvoTra.AdMob
{
    /// <summary>
    /// AdMob list of predefined size for a Banner ad
    /// </summary>
    public enum AdMobSize
    {
        /// <summary>
        /// The comments give width x height. SmartBanner takes the screen width and a height of 32,
        /// 50 or 90. The others have fixed sizes.
        /// </summary>
        SmartBanner,        // Screen width x 32|50|90
        MediumRectangle,    // 300x250
        Leaderboard,        // 728x90
        IABBanner,          // 468x60
        Banner,             // 320x50
    }

    /// <summary>
    /// Ad event types that will notify your app that an ad event occurred.
    /// </summary>
    public enum AdMobEventType
    {
        /// <summary>
        /// Called when the Ad is opened
        /// </summary>
        AdOpened,

        /// <summary>
        /// Called when the Ad is close
        /// </summary>
        AdClosed,

        /// <summary>
        /// Called when the Ad failed to be displayed
        /// </summary>
        AdFailed,
    }
}
