/*
 * Owns one persistent ads controller. The first instance survives scene loads and begins loading
 * an interstitial, while later copies disable and destroy themselves. Top and bottom banners are
 * built on first show and share bannerID and the logging handlers. Hiding the top banner destroys
 * it, but hiding the bottom one only hides it. Interstitials are reloaded after each close and
 * dropped on load failure, and ShowInterstitialAd polls until one is ready.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using System.Collections;

public class GoogleMobileAdsManager : MonoBehaviour {

	private BannerView topBannerView;
	private BannerView bannerView;
	private InterstitialAd interstitial;

	public static GoogleMobileAdsManager instance;

	public string bannerID = "unused";
	public string interstitialID ="unused";
	
	void Awake(){

		// These are cleared before the singleton check, so a duplicate's OnDestroy finds nothing
		// of its own to release.
		topBannerView= null;
		bannerView=null;
		interstitial=null;

		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			RequestInterstitial();
		} else {
			enabled = false;
			Destroy (gameObject);
		}
	}

	void OnDestroy(){
		DestroyTopBanner ();
		DestroyInterstitial ();
		DestroyBottomBanner ();
	}

	public void ShowInterstitialAd()
	{
		StartCoroutine(ShowScreenAd());
	}

	/// <summary>
	/// Retries every half second until an interstitial is loaded and shown. Each ShowInterstitialAd
	/// call starts a separate loop, and a loop keeps running for as long as no ad becomes ready.
	/// </summary>
	IEnumerator ShowScreenAd()
	{
		while (ShowInterstitial() == false) {
			yield return new WaitForSeconds (0.5f);
		} 
	}

	public void RequestTopBanner()
	{
		topBannerView = new BannerView(bannerID,AdSize.SmartBanner, AdPosition.Top);
		topBannerView.AdLoaded += HandleAdLoaded;
		topBannerView.AdFailedToLoad += HandleAdFailedToLoad;
		topBannerView.AdOpened += HandleAdOpened;
		topBannerView.AdClosing += HandleAdClosing;
		topBannerView.AdClosed += HandleAdClosed;
		topBannerView.AdLeftApplication += HandleAdLeftApplication;
		
		topBannerView.LoadAd(createAdRequest());
	}

	public void ShowTopBanner(){
		if(topBannerView==null)
			RequestTopBanner();
		topBannerView.Show ();
	}

	public void HideTopBanner(){
		if(topBannerView!=null) {
			topBannerView.Hide ();
			// After this, topBannerView is null, so the next ShowTopBanner builds and loads a
			// fresh banner.
			DestroyTopBanner();
		}
	}

	public void DestroyTopBanner(){
		if (topBannerView != null) {
			topBannerView.Destroy ();
			topBannerView = null;
		}
	}

	public void RequestBottomBanner()
	{
		bannerView = new BannerView(bannerID,AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		
		bannerView.LoadAd(createAdRequest());
	}
	
	public void ShowBottomBanner(){
		if(bannerView==null)
			RequestBottomBanner();
		bannerView.Show ();
	}
	
	public void HideBottomBanner(){
		// The bottom banner object is kept, so a later ShowBottomBanner shows it again without a
		// new request.
		if(bannerView!=null)
			bannerView.Hide ();
	}

	public void DestroyBottomBanner(){
		if (bannerView != null) {
			bannerView.Destroy ();
			bannerView = null;
		}
	}

	public void RequestInterstitial()
	{
		interstitial = new InterstitialAd(interstitialID);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		interstitial.LoadAd(createAdRequest());
	}

	/// <summary>
	/// Returns false whenever the ad has not finished loading, including right after a new request
	/// is made here. The polling loop in ShowScreenAd then tries again later.
	/// </summary>
	private bool ShowInterstitial(){
		if(interstitial==null) {
			RequestInterstitial();
		}

		if (interstitial.IsLoaded ()) {
			interstitial.Show (); 
			return true;
		}
		return false;
	}

	public void DestroyInterstitial(){
		if (interstitial != null) {
			interstitial.Destroy ();
			interstitial = null;
		}
	}

	/// <summary>
	/// Every banner and interstitial request is built with the same keyword, child-directed flag
	/// and extra.
	/// </summary>
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder()		
			.AddKeyword("game")
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		// Dropping the failed ad lets the next show request a new one.
		DestroyInterstitial();
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// The closed ad is released and a new one starts loading at once, so a later show can find
		// it ready.
		DestroyInterstitial();
		RequestInterstitial();
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}
}
