namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Represents the 3 possible options for specifying the gender of a user.
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// Unknown is 0, so an unset Gender is Unknown.
		/// </summary>
		Unknown,
		Male,
		Female,
	}
}
