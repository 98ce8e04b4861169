namespace GoogleMobileAds.Common {
    // Google Mobile Ads listener interface. Client code should implement this interface to get
    // callbacks related to ad events. These callbacks can be used to track when an ad has been
    // loaded, when it is visible to the user, when it is being opened over top of the app, etc.
    internal interface IAdListener {
        /// <summary>
        /// Called when an ad is received and loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called when a banner ad request fails.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when an ad opens an overlay that covers the screen.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called when an ad is about to close and return to the app.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called when an ad closes an overlay that covers the screen.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called when an ad leaves the application (for example, to go to the browser).
        /// </summary>
        void FireAdLeftApplication();
    }
}
