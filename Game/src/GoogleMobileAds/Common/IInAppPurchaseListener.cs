/*
 * Internal callbacks that report a finished in-app purchase and answer whether a given SKU is
 * valid.
 */
using System.Diagnostics.CodeAnalysis;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Internal counterpart of <c>IInAppPurchaseHandler</c>.
	/// </summary>
	internal interface IInAppPurchaseListener
	{
		void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

		bool FireIsValidPurchase(string sku);
	}
}
