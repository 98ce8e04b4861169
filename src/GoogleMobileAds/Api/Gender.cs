namespace GoogleMobileAds.Api {
    // The gender of a user.
    public enum Gender {
        /// <summary>
        /// Unknown is the first member and so the enum's default value.
        /// </summary>
        Unknown,
        Male,
        Female
    };
}
