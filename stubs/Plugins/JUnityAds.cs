// Stand-in for the game's Unity Ads service (skippable and rewarded videos; not the SDK).
// The interstitial and the non-rewarded video share one loaded video.
public class JUnityAds : AdNetwork
{
	public static JUnityAds instance;

	void Awake() { instance = this; }

	public bool ShowInterestitial() { return Show("interstitial"); }
	public void ShowNonRewardedVideo() { Show("nonrewarded"); }
	public bool ShowRewardedVideo() { return Show("rewarded"); }
}
