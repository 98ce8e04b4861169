using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    // Interface to abstract banner view creation and loading into a platform-independent interface.
    internal interface IGoogleMobileAdsBannerClient {
        /// <summary>
        /// Creates a banner view and loads an ad with the specified ad unit, size, and position.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads an ad using the specified request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner view on the screen.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view from the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroy the banner view and free memory.
        /// </summary> 
        void DestroyBannerView();
    }
}
