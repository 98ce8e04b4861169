// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): the types that the game's
// copy of the plug-in lacks. There is no ad server: a request loads at once and raises AdLoaded;
// Show writes the ad to the log and raises AdOpened, then AdClosing and AdClosed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize SmartBanner = new AdSize(0, 0);
		public int Width { get; private set; }
		public int Height { get; private set; }
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public List<string> Keywords { get; private set; }
		public bool? TagForChildDirectedTreatment { get; private set; }
		public Dictionary<string, string> Extras { get; private set; }

		public class Builder
		{
			readonly AdRequest request = new AdRequest { Keywords = new List<string>(), Extras = new Dictionary<string, string>() };
			public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
			public Builder TagForChildDirectedTreatment(bool value) { request.TagForChildDirectedTreatment = value; return this; }
			public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
			public AdRequest Build() { return request; }
		}
	}

	public abstract class AdView
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
		protected readonly string adUnitId;
		protected bool loaded;
		protected AdView(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			if (request == null)
			{
				AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no request" });
				return;
			}
			loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		protected void Open(string what)
		{
			Debug.Log("Ad: " + what + " shown (" + adUnitId + ")");
			AdOpened?.Invoke(this, EventArgs.Empty);
		}

		protected void Close()
		{
			AdClosing?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}

		protected void Leave() { AdLeftApplication?.Invoke(this, EventArgs.Empty); }
		public void Destroy() { loaded = false; }
	}

	public class BannerView : AdView
	{
		readonly AdSize size;
		// The position is the game's GoogleMobileAds.Api.AdPosition, which lives in the game's
		// assembly; it comes here as its enum.
		readonly Enum position;
		public bool IsShowing { get; private set; }
		public BannerView(string adUnitId, AdSize adSize, Enum position) : base(adUnitId) { size = adSize; this.position = position; }
		public void Show() { if (loaded && !IsShowing) { IsShowing = true; Open("banner at " + position); } }
		public void Hide() { if (IsShowing) { IsShowing = false; Close(); } }
	}

	public class InterstitialAd : AdView
	{
		public InterstitialAd(string adUnitId) : base(adUnitId) { }
		public bool IsLoaded() { return loaded; }
		// An interstitial is seen once: it opens, closes, and must be loaded again.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Open("interstitial");
			Close();
		}
	}
}
