// Stand-in for the game's Google Mobile Ads service (banner, interstitial, rewarded video; not the SDK).
using UnityEngine;

public class JGoogleAds : AdNetwork
{
	public static JGoogleAds instance;
	public bool bannerShown;

	void Awake() { instance = this; }

	public void ShowBanner()
	{
		if (!hasFill)
			Screen(false, "banner");
		else if (!bannerShown) {
			bannerShown = true;
			shown.Add("banner");
			Screen(true, "banner");
		}
	}

	public void HideBanner()
	{
		if (bannerShown)
			EngineLoop.Device.Add("ad: JGoogleAds hides banner");
		bannerShown = false;
	}
	public void RequestInterestial() { interstitialLoaded |= hasFill; }
	public void RequestRewardedVideo() { rewardedLoaded |= hasFill; }
	public bool ShowInterestial() { return Show("interstitial"); }
	public bool ShowRewardedVideo() { return Show("rewarded"); }
}
