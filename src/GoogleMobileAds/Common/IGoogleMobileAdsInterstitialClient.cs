using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    // Interface to abstract interstitial ad creation and loading into a platform-independent
    // interface.
    internal interface IGoogleMobileAdsInterstitialClient {
        /// <summary>
        /// Creates and loads an interstitial ad with the specified ad unit id.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an ad using the specified ad request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Returns whether an ad has loaded.
        /// </summary>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial ad if one is loaded.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial ad and frees memory.
        /// </summary>
        void DestroyInterstitial();
    }
}
