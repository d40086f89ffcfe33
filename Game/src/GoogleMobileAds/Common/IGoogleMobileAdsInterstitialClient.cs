using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// The IGoogleMobileAdsInterstitialClient interface defines the native interactions around
	/// interstitial ads that the native style-specific plugins must internalize.
	/// </summary>
	internal interface IGoogleMobileAdsInterstitialClient
	{
		/// <summary>
		/// Create an interstitial ad.
		/// </summary>
		/// <param name="adUnitId">The ad unit ID.</param>
		void CreateInterstitialAd(string adUnitId);

		/// <summary>
		/// Loads an interstitial ad.
		/// </summary>
		/// <param name="request">Request.</param>
		void LoadAd(AdRequest request);

		/// <summary>
		/// Returns whether the interstitial ad is loaded.
		/// </summary>
		bool IsLoaded();

		/// <summary>
		/// Show the interstitial ad.
		/// </summary>
		void ShowInterstitial();

		/// <summary>
		/// Destroys the interstitial ad.
		/// </summary>
		void DestroyInterstitial();

		/// <summary>
		///  Sets up the in-app purchase parameters.
		/// </summary>
		/// <param name="listener">The in-app purchase listener.</param>
		/// <param name="androidPublicKey">Public key of the application.</param>
		void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
	}
}
