/*
 * Wraps the AppLovin plugin as a scene singleton. Start initializes the SDK, sends its events to
 * this GameObject and preloads one interstitial and one rewarded ad after half a second. The Show
 * methods play an ad only when one is ready and return whether they did. The event handler pays
 * rewards through JAllCalls, and it reloads an ad type after a failed load or once that ad is
 * hidden.
 */
using UnityEngine;

public class JApplovin : MonoBehaviour 
{
    public static JApplovin instance;

    private void Start()
    {
        instance = this;
        AppLovin.InitializeSdk();
        // Events arrive by this object's name at onAppLovinEventReceived, so that method name must
        // stay as it is.
        AppLovin.SetUnityAdListener(this.gameObject.name);

        // Invoke finds these methods by their string names, so renaming either load method stops
        // the preload without any error.
        Invoke("LoadInterestitialAd", 0.5f);
        Invoke("LoadRewardedVideo", 0.5f);
    }

    public void LoadInterestitialAd()
    {
        AppLovin.PreloadInterstitial();
    }

    public bool ShowInterestitialAd()
    {
        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
            return true;
        }
        Debug.Log("Not Loaded Yet");
        return false;
    }

    public void LoadRewardedVideo()
    {
        AppLovin.LoadRewardedInterstitial(null);
    }

    public bool ShowRewardedVideo()
    {
        if (AppLovin.IsIncentInterstitialReady(null))
        {
            AppLovin.ShowRewardedInterstitial();
            return true;
        }
        Debug.Log("Not Loaded Yet");
        return false;
    }


    void Update()
    {
        
    }

    void onAppLovinEventReceived(string ev)
    {
        // Events are matched by substring, and the first matching branch wins.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            Debug.Log("Coins Increased");

            /// Reward Player
            if (JAllCalls.instance)
            {
                JAllCalls.instance.OnCallBackRewardedVideo();
            }
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
        }
        else if (ev.Contains("LOADREWARDEDFAILED") || ev.Contains("HIDDENREWARDED"))
        {
            Debug.Log("Applovin Failed Loading Again");

            LoadRewardedVideo();
        }
        else if (ev.Contains("LOADINTERFAILED") || ev.Contains("HIDDENINTER"))
        {
            Debug.Log("Applovin Failed Loading Again");
            LoadInterestitialAd();
        }
    }

}
