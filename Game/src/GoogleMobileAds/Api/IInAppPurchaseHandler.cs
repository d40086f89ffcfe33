namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Handles in-app purchases started from an ad.
	/// </summary>
	public interface IInAppPurchaseHandler
	{
		/// <summary>
		/// Will be called when an in-app purchase has finished.
		/// </summary>
		/// <param name="result">The result of the purchase.</param>
		void OnInAppPurchaseFinished(IInAppPurchaseResult result);

		/// <summary>
		/// Checks if the SKU is valid.
		/// </summary>
		/// <returns><c>true</c> if the SKU asked for is valid,
		/// <c>false</c> other wise.</returns>
		/// <param name="sku">Sku.</param>
		bool IsValidPurchase(string sku);

		/// <summary>
		///  The Android public key of the application.
		/// </summary>
		string AndroidPublicKey { get; }
	}
}
