// Stand-in for the game's Google Mobile Ads service (banner, interstitial, rewarded video; not the SDK).
public class JGoogleAds : AdNetwork
{
	public static JGoogleAds instance;
	public bool bannerShown;

	void Awake() { instance = this; }

	public void ShowBanner()
	{
		if (!hasFill)
			Screen("has no banner");
		else if (!bannerShown) {
			bannerShown = true;
			shown.Add("banner");
			Screen("shows banner");
		}
	}

	public void HideBanner()
	{
		if (bannerShown)
			Screen("hides banner");
		bannerShown = false;
	}
	public void RequestInterestial() { interstitialLoaded |= hasFill; }
	public void RequestRewardedVideo() { rewardedLoaded |= hasFill; }
	public bool ShowInterestial() { return Show("interstitial"); }
	public bool ShowRewardedVideo() { return Show("rewarded"); }
}
