// Stand-in for the game's ironSource ads service (interstitials; not the SDK).
public class JIronSourceAds : AdNetwork
{
	public static JIronSourceAds instance;

	void Awake() { instance = this; }

	public void LoadInterestial() { interstitialLoaded |= hasFill; }
	public void ShowInterestial() { Show("interstitial"); }
}
