namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Contains the result of a In-App Purchase request. 
	/// </summary>
	public interface IInAppPurchaseResult
	{
		/// <summary>
		/// This method is called when an In-App Purchase is completed.
		/// </summary>
		void FinishPurchase();

		/// <summary>
		/// The SKU of the product purchased.
		/// </summary>
		string ProductId { get; }
	}
}
