// Stand-in for the game's Unity Ads service (skippable and rewarded videos; not the SDK):
// an ad network that loads its own ads and shows one when it has it.
using System.Collections.Generic;
using UnityEngine;

public class JUnityAds : MonoBehaviour
{
	public static JUnityAds instance;
	public bool hasFill = true;	// the network has an ad to give
	public bool videoLoaded, rewardedLoaded;
	public List<string> shown = new List<string>();

	void Awake() { instance = this; }
	void Start() { Load(); }

	void Load()
	{
		videoLoaded |= hasFill;
		rewardedLoaded |= hasFill;
	}

	bool ShowVideo(string what)
	{
		bool show = videoLoaded;
		if (show) {
			videoLoaded = false;
			shown.Add(what);
		}
		Load();
		return show;
	}

	public bool ShowInterestitial() { return ShowVideo("interstitial"); }
	public void ShowNonRewardedVideo() { ShowVideo("nonrewarded"); }

	public bool ShowRewardedVideo()
	{
		bool show = rewardedLoaded;
		rewardedLoaded = false;
		Load();	// the next video loads before this one's reward is reported
		if (show) {
			shown.Add("rewarded");
			if (JAllCalls.instance)
				JAllCalls.instance.OnCallBackRewardedVideo();
		}
		return show;
	}
}
