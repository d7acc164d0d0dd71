namespace GoogleMobileAds.Api
{
    /// <summary>The gender of an individual.</summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is first, so it is the enum's default value.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
