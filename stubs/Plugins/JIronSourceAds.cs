// Stand-in for the game's ironSource ads service (interstitials; not the SDK):
// an ad network that loads its own ads and shows one when it has it.
using System.Collections.Generic;
using UnityEngine;

public class JIronSourceAds : MonoBehaviour
{
	public static JIronSourceAds instance;
	public bool hasFill = true;	// the network has an ad to give
	public bool interstitialLoaded;
	public List<string> shown = new List<string>();

	void Awake() { instance = this; }
	void Start() { LoadInterestial(); }

	public void LoadInterestial() { interstitialLoaded |= hasFill; }

	public void ShowInterestial()
	{
		if (interstitialLoaded) {
			interstitialLoaded = false;
			shown.Add("interstitial");
		}
		LoadInterestial();
	}
}
