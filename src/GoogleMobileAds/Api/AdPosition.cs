namespace GoogleMobileAds.Api {
    /// <summary>
    /// Ad position for positioned banners.
    /// </summary>
    public enum AdPosition {
        /// <summary>
        /// Screen edge a positioned banner is attached to.
        /// </summary>
        Top,
        Bottom
    };
}
