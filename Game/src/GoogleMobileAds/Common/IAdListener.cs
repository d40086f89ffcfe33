namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Receives notifications when ad events occur.
	/// </summary>
	internal interface IAdListener
	{
		/// <summary>
		/// This event is called when an ad is loaded.
		/// </summary>
		void FireAdLoaded();

		/// <summary>
		/// This event is fired when an ad failed to load, where $message is the Error message
		/// </summary>
		/// <param name="message">Message.</param>
		void FireAdFailedToLoad(string message);

		/// <summary>
		/// This event is called when ad is received and overlay opens
		/// </summary>
		void FireAdOpened();

		/// <summary>
		/// This event is called when ad is just about to close
		/// </summary>
		void FireAdClosing();

		/// <summary>
		/// This event is fired when ad closes
		/// </summary>
		void FireAdClosed();

		/// <summary>
		/// This event is caused when the user would be leaving the application
		/// </summary>
		void FireAdLeftApplication();
	}
}
