/*
 * Central entry point the game calls for ads, sign-in, sharing, ratings and purchases, and that
 * SDK wrappers call back into. Each forwarding method checks that its target singleton exists, so
 * a missing service becomes a no-op or a false return instead of an error. Callbacks are passed on
 * to Menu, GameManager or PagesController when they are present. Small flags such as No Ads and
 * the sign-in credits live in PlayerPrefs.
 */
using UnityEngine;

public class JAllCalls : MonoBehaviour 
{

    public static JAllCalls instance;

	// Use this for initialization
    void Awake () 
    {
        // Set in Awake so other scripts can reach it from their Start. JAdController.ShouldShowAds
        // relies on this without a null check.
        instance = this;
	}

    #region HouseAds
    public void HideAllHouseAds()
    {
        if (JMoreGamesManager.instance)
        { 
            JMoreGamesManager.instance.HideAll(); 
        }
    }

    public void ShowMoreGames()
    {
        if (JMoreGamesManager.instance)
        {
            JMoreGamesManager.instance.ShowMoreGameAlert();
        }
    }

    /// <summary>
    /// Opens the more-games URL when the manager is missing or its ShowMoreGames returns false. A
    /// true return means the manager handled the request itself.
    /// </summary>
    public void ShowMoreGamesConfirm()
    {
        if (JMoreGamesManager.instance)
        {
            if(JMoreGamesManager.instance.ShowMoreGames())
                return;
        }
        Application.OpenURL(JAds.moreGameUrlAndroid);
    }

    public void ShowExitMoreGame1()
    {
        if (JMoreGamesManager.instance)
        {
            JMoreGamesManager.instance.ShowExit1();
        }
    }

    public void ShowExitMoreGame2()
    {
        if (JMoreGamesManager.instance)
        {
            JMoreGamesManager.instance.ShowExit2();
        }
    }

    public void ShowBigAd()
    {
        if (JMoreGamesManager.instance)
        {
            JMoreGamesManager.instance.ShowBigAd();
        }
    }

    public void ShowBannerAd()
    {
        if (JMoreGamesManager.instance)
        {
            JMoreGamesManager.instance.ShowBannerAd();
        }
    }
    #endregion

    #region GoogleAds
    public void ShowGoogleBanner()
    {
        if (JGoogleAds.instance)
        { 
            JGoogleAds.instance.ShowBanner();
        }
    }

    public void HideGoogleBanner()
    {
        if (JGoogleAds.instance)
        {
            JGoogleAds.instance.HideBanner();
        }
    }

    public void RequestGoogleInterestial()
    {
        if (JGoogleAds.instance)
        {
            JGoogleAds.instance.RequestInterestial();
        }
    }

    /// <summary>
    /// Returns the wrapper's answer on whether an ad was shown, or false when there is no wrapper.
    /// ShowInterestitial relies on this to move on to the next network.
    /// </summary>
    public bool ShowGoogleInterestial()
    {
        if (JGoogleAds.instance)
        {
            return JGoogleAds.instance.ShowInterestial();
        }

        return false;
    }

    public void RequestGoogleRewardVideo()
    {
        if (JGoogleAds.instance)
        {
            JGoogleAds.instance.RequestRewardedVideo();
        }
    }

    public bool ShowGoogleRewardVideo()
    {
        if (JGoogleAds.instance)
        {
            return JGoogleAds.instance.ShowRewardedVideo();
        }

        return false;
    }
    #endregion

    #region IronSourceAds
    public void LoadIronSourceInterstitial()
    {
        if (JIronSourceAds.instance)
        {
            JIronSourceAds.instance.LoadInterestial();
        }
    }

    public void ShowIronSourceInterstitail()
    {
        if (JIronSourceAds.instance)
        {
            JIronSourceAds.instance.ShowInterestial();
        }
    }
    #endregion

    #region Applovin
    public void LoadApplovinInterestitial()
    {
        if (JApplovin.instance)
        {
            JApplovin.instance.LoadInterestitialAd();
        }
    }

    /// <summary>
    /// Returns false when AppLovin has nothing preloaded, which lets the fallback chains try the
    /// next network.
    /// </summary>
    public bool ShowApplovinInterestitial()
    {
        if (JApplovin.instance)
        {
            return JApplovin.instance.ShowInterestitialAd();
        }

        return false;
    }

    public void LoadApplovinRewardedVideo()
    {
        if (JApplovin.instance)
        {
            JApplovin.instance.LoadRewardedVideo();
        }
    }

    public bool ShowApplovinRewardedVideo()
    {
        if (JApplovin.instance)
        {
            return JApplovin.instance.ShowRewardedVideo();
        }
        return false;
    }
    #endregion

    #region GoogleApis
    public void SignInGoogle()
    {
        if (JGoogleServices.instance)
        {
            Debug.Log("Sign In");
            JGoogleServices.instance.SignIn();
        }
    }

    public void SignOutGoogle()
    {
        if (JGoogleServices.instance)
        {
            Debug.Log("Sign In");
            JGoogleServices.instance.SignOut();
        }
    }

    public void ShowLeaderboard()
    {
        Debug.Log("Show Leader Board");
        if (JGoogleServices.instance)
        {
            JGoogleServices.instance.ShowLeaderBoard();
        }
    }

    public void ShowAchievement()
    {
        Debug.Log("Show Achievement Board");
        if (JGoogleServices.instance)
        {
            JGoogleServices.instance.ShowAchievement();
        }
    }

    public void SubmitScore(int toScore)
    {
        if (JGoogleServices.instance)
        {
            JGoogleServices.instance.SubmitScore(toScore);
        }
    }

    public void UnlockAchievment(int achID)
    {
        if (JGoogleServices.instance)
        {
            JGoogleServices.instance.UnlockAchivments(achID);
        }
    }

    public void CallBackSignInGoogle()
    {
        if (Menu.instance)
        {
            Menu.instance.CallBackSignInGoogle();
        }
    }

    /// <summary>
    /// Only the exact string "true" counts; any other stored value, or no value, gives false.
    /// </summary>
    public static bool IsSignInGoogleCreditGet()
    {
        if (PlayerPrefs.GetString("IsSignInGoogleCreditGet") == "true")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Callers must pass "true" to set the credit flag; any other string leaves it reading as
    /// false.
    /// </summary>
    public static void SetIsSignInGoogleCreditGetTo(string toValue)
    {
        PlayerPrefs.SetString("IsSignInGoogleCreditGet", toValue);
    }

    /// <summary>
    /// Returns false both when the user is signed out and when the Google services object is
    /// absent.
    /// </summary>
    public bool IsConnectedWithGoogle()
    {
        if (JGoogleServices.instance)
        {
           return JGoogleServices.instance.Authenticated;
        }

        return false;
    }
    #endregion

    #region Facebook
    public void CallBackSignInFacebook()
    {
        if (Menu.instance)
        {
            Menu.instance.OnCallBackSignWithFacebook();
        }
    }

    public void SignInFacebook()
    {
        if (JFacebook.instance)
        {
            JFacebook.instance.SignIn();
        }
    }

    public bool IsConnectedWithFacebook()
    {
        if (JFacebook.instance)
        {
            return JFacebook.instance.IsConnectedWithFacebook();
        }
        return false;
    }

    public static bool IsSignInFacebookCreditGet()
    {
        if (PlayerPrefs.GetString("IsSignInFacebookCreditGet") == "true")
        {
            return true;
        }
        return false;
    }

    public static void SetIsSignInFacebookCreditGetTo(string toValue)
    {
        PlayerPrefs.SetString("IsSignInFacebookCreditGet", toValue);
    }

    /// <summary>
    /// Called by JFacebook once for each invited recipient.
    /// </summary>
    public void CallBackOnInviteSucc()
    {

    }

    public void Share()
    {
        if (JFacebook.instance)
        {
            JFacebook.instance.PostMsg();
        }
    }

    public void OnRate()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    #endregion

    #region Unity
    public bool ShowUnityInterestitial()
    {
        if (JUnityAds.instance)
        {
            return JUnityAds.instance.ShowInterestitial();
        }
        return false;
    }

    public bool ShowUnityRewardVideo()
    {
        if (JUnityAds.instance)
        {
            return JUnityAds.instance.ShowRewardedVideo();
        }
        return false;
    }

    public void ShowUnityNonRewardVideo()
    {
        if (JUnityAds.instance)
        {
            JUnityAds.instance.ShowNonRewardedVideo();
        }
    }
    #endregion

    #region Rewarded
    /// <summary>
    /// Single reward path for every network's rewarded callback. Menu and GameManager are both
    /// notified when present, so one reward can reach both.
    /// </summary>
    public void OnCallBackRewardedVideo()
    {
        if (Menu.instance)
        {
            Menu.instance.OnCallBackVideo();
        }

        if (GameManager.instance)
        {
            GameManager.instance.OnCallBackVideo();
        }
    }
    #endregion

    #region Game Purchases
    /// <summary>
    /// No Ads is stored as the int 1. A missing key reads as 0 and counts as not purchased.
    /// </summary>
    public bool IsNoAdsPurchased()
    {
        if(PlayerPrefs.GetInt("NoAds") == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the flag read by IsNoAdsPurchased, which JAdController.ShouldShowAds checks before any
    /// network ad.
    /// </summary>
    public void OnPurchaseNoAds()
    {
        PlayerPrefs.SetInt("NoAds", 1);
    }

    public void OnPurchaseItem(int itemNo)
    {
        if (JInApp.instance)
        {
            JInApp.instance.PurchaseItem(itemNo);
        }
    }

    /// <summary>
    /// FindObjectOfType searches the loaded scenes on every call, so the result reaches whichever
    /// PagesController is active, if there is one.
    /// </summary>
    public void CallBackItemPurchased(int itemId)
    {
        PagesController pages = FindObjectOfType<PagesController>();
        if (pages)
        {
            pages.ItemPurchaseSuccessfully(itemId);
        }
    }

    public void RestorePurchases()
    {
        if (JInApp.instance)
        {
            JInApp.instance.RestorePurchases();
        }
    }
    #endregion

    #region Ads
    /// <summary>
    /// Tries Unity, then AppLovin, then Google, stopping at the first that reports a shown ad.
    /// Unlike ShowInterestitial, it does not check ShouldShowAds, so No Ads buyers can still watch
    /// rewarded video.
    /// </summary>
    public void ShowRewardedVideo()
    {
        // Show Ad
        if (ShowUnityRewardVideo())
        {
            
        }
        else if (ShowApplovinRewardedVideo())
        {

        }
        else if (ShowGoogleRewardVideo())
        {

        }

        // Assume No Internet
        else
        {
            Debug.Log("Rewarded Video Not Found");
        }
    }

    /// <summary>
    /// Skips all ads when JAdController says to; without a JAdController, no gate applies.
    /// Otherwise it tries Google, AppLovin and Unity in that order, without JAdController's time
    /// gaps.
    /// </summary>
    public void ShowInterestitial()
    {
        if (JAdController.instance)
        {
            if(!JAdController.instance.ShouldShowAds())
                return;
        }

        // Show Ad
        if (ShowGoogleInterestial())
        {
           
        }

        else if (ShowApplovinInterestitial())
        {

        }

        else if (ShowUnityInterestitial())
        {

        }

        // Assume No Internet
        else
        {
            Debug.Log("Interestital Ads Not Found");
        }
    }
    #endregion

    #region Ad Options

    /// <summary>
    /// Routes through JAdController.ShowAd, which applies the per-page config and the time gaps.
    /// </summary>
    public void ShowAdAt(string atPage, float minRange, float maxRange)
    {
        if (JAdController.instance)
        {
            JAdController.instance.ShowAd(atPage);
        }
    }

    /// <summary>
    /// Banner calls go only to the Google wrapper.
    /// </summary>
    public void HideBanner()
    {
        HideGoogleBanner();
    }

    public void ShowBanner()
    {
        ShowGoogleBanner();
    }


    #endregion
    public void ToastMessage(string msg)
    {
    }
}
