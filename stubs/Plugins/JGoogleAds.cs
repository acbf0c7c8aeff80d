// Stand-in for the game's Google Mobile Ads service (banner, interstitial, rewarded video; not the SDK):
// an ad network that loads its own ads and shows one when it has it.
using System.Collections.Generic;
using UnityEngine;

public class JGoogleAds : MonoBehaviour
{
	public static JGoogleAds instance;
	public bool hasFill = true;	// the network has an ad to give
	public bool bannerShown, interstitialLoaded, rewardedLoaded;
	public List<string> shown = new List<string>();

	void Awake() { instance = this; }

	void Start()
	{
		RequestInterestial();
		RequestRewardedVideo();
	}

	public void ShowBanner()
	{
		if (hasFill && !bannerShown) {
			bannerShown = true;
			shown.Add("banner");
		}
	}

	public void HideBanner() { bannerShown = false; }
	public void RequestInterestial() { interstitialLoaded |= hasFill; }
	public void RequestRewardedVideo() { rewardedLoaded |= hasFill; }

	public bool ShowInterestial()
	{
		bool show = interstitialLoaded;
		if (show) {
			interstitialLoaded = false;
			shown.Add("interstitial");
		}
		RequestInterestial();
		return show;
	}

	public bool ShowRewardedVideo()
	{
		bool show = rewardedLoaded;
		rewardedLoaded = false;
		RequestRewardedVideo();	// the next video loads before this one's reward is reported
		if (show) {
			shown.Add("rewarded");
			if (JAllCalls.instance)
				JAllCalls.instance.OnCallBackRewardedVideo();
		}
		return show;
	}
}
