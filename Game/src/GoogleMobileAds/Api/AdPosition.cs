using UnityEngine;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// The 6 positions supported by the <c>BannerView</c>.
	/// </summary>
	public enum AdPosition
	{
		/// <summary>
		/// Top is 0, so an unset AdPosition is Top.
		/// </summary>
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}

}
