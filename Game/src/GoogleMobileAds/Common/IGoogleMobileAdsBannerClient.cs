using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// The IGoogleMobileAdsBannerClient interface defines the native interactions around banner ads
	/// that the native style-specific plugins must internalize.
	/// </summary>
	internal interface IGoogleMobileAdsBannerClient
	{
		/// <summary>
		/// Create a banner view at the specified position.
		/// </summary>
		/// <param name="adUnitId">The ad unit ID.</param>
		/// <param name="adSize">AdSize to use.</param>
		/// <param name="position">Position of the banner ad.</param>
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

		/// <summary>
		/// Loads the ad.
		/// </summary>
		/// <param name="request">Request.</param>
		void LoadAd(AdRequest request);

		/// <summary>
		/// Shows the banner view.
		/// </summary>
		void ShowBannerView();

		/// <summary>
		/// Hides the banner view.
		/// </summary>
		void HideBannerView();

		/// <summary>
		/// Destroys the banner view.
		/// </summary>
		void DestroyBannerView();
	}
}
