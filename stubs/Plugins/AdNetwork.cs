// Stand-in part shared by the game's ad-network services JGoogleAds, JUnityAds and JIronSourceAds (not their SDKs):
// a network that loads its own ads, shows one when it has it and loads the next.
using System.Collections.Generic;
using UnityEngine;

public class AdNetwork : MonoBehaviour
{
	public bool hasFill = true;	// the network has an ad to give
	public List<string> shown = new List<string>();
	protected bool interstitialLoaded, rewardedLoaded;

	void Start() { Load(); }

	protected void Load()
	{
		interstitialLoaded |= hasFill;
		rewardedLoaded |= hasFill;
	}

	// Shows the loaded ad of that kind (rewarded, or else the interstitial slot) on the device's screen, loads the next,
	// then reports a rewarded video's reward.
	protected bool Show(string what)
	{
		bool rewarded = what == "rewarded";
		bool show = rewarded ? rewardedLoaded : interstitialLoaded;
		if (rewarded)
			rewardedLoaded = false;
		else
			interstitialLoaded = false;
		Load();
		Screen((show ? "shows " : "has no ") + (what == "nonrewarded" ? "non-rewarded video" : rewarded ? "rewarded video" : what));
		if (show) {
			shown.Add(what);
			if (rewarded && JAllCalls.instance)
				JAllCalls.instance.OnCallBackRewardedVideo();
		}
		return show;
	}

	// What the network puts on the device's screen, e.g. "shows interstitial", "has no banner".
	protected void Screen(string what)
	{
		EngineLoop.Device.Add("ad: " + GetType().Name + " " + what);
	}
}
