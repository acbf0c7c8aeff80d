/*
 * Loads the ad configuration and uses it to drive house ads and network ads. Start fetches the
 * config from JAds.xmlUrl and deserializes it into serverXml, falling back to the bundled
 * defaultXml on any failure. It then fills the JMoreGamesManager icons with downloaded images.
 * ShowAd maps a page name to the ad type configured for that page and calls the matching Show
 * method on this GameObject by name. Each Show method enforces a minimum gap before calling the
 * network through JAllCalls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class JAdController : MonoBehaviour
{
    public static JAdController instance;

    /// <summary>
    /// Stays null until Start's request finishes, so ShouldShowAds and the Show methods need the
    /// config to be loaded first.
    /// </summary>
    public ServerXML serverXml;

    private string imagePathUrl;

    public TextAsset defaultXml;

    /// <summary>
    /// Holds the Time.time of the last interstitial from any network. It starts at 0, so no
    /// interstitial shows until the configured interval has passed since launch.
    /// </summary>
    private float interestitialAdTime;
    /// <summary>
    /// Shared by the rewarded and non-rewarded video methods, so any video delays all the others.
    /// </summary>
    private float videoAdTime;

    #region Offline Xml
    string savingFileDirectory;
    #endregion

	// Use this for initialization
	IEnumerator Start () 
    {
        instance = this;

        savingFileDirectory = Application.persistentDataPath + "/";

        imagePathUrl = JAds.imagePathUrl;

        DontDestroyOnLoad(gameObject);

        WWW www = new WWW(JAds.xmlUrl);
        yield return www;
        if (www.error == null)
        {
            try
            {
                string data = www.text;
                // A response without the root element name is treated as not being a config and
                // leads to the default.
                if (data.Contains("ServerXML"))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external references in the XML are not fetched. LoadXml
                    // throws on malformed text, and the catch turns that into the default config.
                    doc.XmlResolver = null;

                    doc.LoadXml(www.text);

                    TextReader reader = new StringReader(www.text);
                    XmlSerializer serializer = new XmlSerializer(typeof(ServerXML));
                    serverXml = serializer.Deserialize(reader) as ServerXML;

                    SetHouseAdsAndAdsControled();
                }
                else
                {
                    LoadDefaultXml();
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Something Went worng");
                LoadDefaultXml();
            }
        }        
        else
        {
            LoadDefaultXml();
        }
	}

    // The config that ships with the game: for an answer that is not a config, a malformed one, or no answer
    private void LoadDefaultXml()
    {
        TextReader reader = new StringReader(defaultXml.ToString());
        XmlSerializer serializer = new XmlSerializer(typeof(ServerXML));
        serverXml = serializer.Deserialize(reader) as ServerXML;

        SetHouseAdsAndAdsControled();
    }

    /// <summary>
    /// JMoreGamesManager.instance must already exist. When showMoreGames is anything other than 1,
    /// no icons are loaded.
    /// </summary>
    private void SetHouseAdsAndAdsControled()
    {
        if (serverXml.adsController.showMoreGames == 1)
        {
            // Each image URL is imagePathUrl + appId + imageUrlExtraString + ".jpg". For example,
            // appId "123" with extra "_b" gives imagePathUrl + "123_b.jpg".
            StartCoroutine(LoadTexture(JMoreGamesManager.instance.featureGameIcon, imagePathUrl + string.Empty + serverXml.featureGameData.appId + string.Empty + serverXml.featureGameData.imageUrlExtraString + ".jpg", serverXml.featureGameData.url));
            StartCoroutine(LoadTexture(JMoreGamesManager.instance.exit1GameIcon, imagePathUrl + string.Empty + serverXml.exitGameData.appId + string.Empty + serverXml.exitGameData.imageUrlExtraString + ".jpg", serverXml.exitGameData.url));
            StartCoroutine(LoadTexture(JMoreGamesManager.instance.bigAdIcon, imagePathUrl + string.Empty + serverXml.bigAdGameData.appId + string.Empty + serverXml.bigAdGameData.imageUrlExtraString + ".jpg", serverXml.bigAdGameData.url));

            // Stops at the shorter of the config list and the icon array, so extra entries on
            // either side are ignored. For example, 8 games and 6 icons load 6 images.
            for (int i = 0; i < serverXml.moreGamesData.Length && i < JMoreGamesManager.instance.moreGamesIcon.Length; i++)
            {
                StartCoroutine(LoadTexture(JMoreGamesManager.instance.moreGamesIcon[i], imagePathUrl + string.Empty + serverXml.moreGamesData[i].appId + string.Empty + serverXml.moreGamesData[i].imageUrlExtraString + ".jpg", serverXml.moreGamesData[i].url));
                
                // The second exit screen reuses the first entries of the same list, up to its own
                // icon count.
                if (i < JMoreGamesManager.instance.exit2GameIcon.Length)
                {
                    StartCoroutine(LoadTexture(JMoreGamesManager.instance.exit2GameIcon[i], imagePathUrl + string.Empty + serverXml.moreGamesData[i].appId + string.Empty + serverXml.moreGamesData[i].imageUrlExtraString + ".jpg", serverXml.moreGamesData[i].url));
                }
            }

            // Random.Range with ints excludes the upper bound, so rand is always a valid index.
            // The length check skips the small ad when the list is empty.
            int rand = Random.Range(0,serverXml.moreGamesData.Length);
            if (serverXml.moreGamesData.Length > 0)
                StartCoroutine(LoadTexture(JMoreGamesManager.instance.smallAdIcon, imagePathUrl + string.Empty + serverXml.moreGamesData[rand].appId + string.Empty + serverXml.moreGamesData[rand].imageUrlExtraString + ".jpg", serverXml.moreGamesData[rand].url));
        }
    }

    /// <summary>
    /// Downloads one image and, on success, sets it as the icon's sprite and stores its store link.
    /// It adds a Button if one is missing and wires clicks to the icon's OnClick. On a download
    /// error, the icon is left unchanged.
    /// </summary>
    IEnumerator LoadTexture(MoreGameIcon icon, string imglink, string storeLink)
    {
        WWW imageInDefaultsFolder = new WWW(imglink);
        yield return imageInDefaultsFolder;
        if (imageInDefaultsFolder.error == null)
        {
            Sprite sprite = null;
            ConvertTextureToSprite(imageInDefaultsFolder.texture, out sprite);
            icon.adImage.sprite = sprite;
            icon.url = storeLink;

            if(!icon.adImage.GetComponent<Button>())
            {
                icon.adImage.gameObject.AddComponent<Button>();
            }
            Button button = icon.adImage.GetComponent<Button>();
            button.onClick.AddListener(() => { icon.OnClick(); });
        }
    }


    private void ConvertTextureToSprite(Texture2D fromTexture, out Sprite toSprite)
    {
        Rect rec = new Rect(0, 0, fromTexture.width, fromTexture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        toSprite = Sprite.Create(fromTexture, rec, pivot);
    }

    /// <summary>
    /// Returns false when the config disables ads (canShowAds 0) or the player has bought No Ads.
    /// JAllCalls.instance must exist here, because it is used without a check.
    /// </summary>
    public bool ShouldShowAds()
    {
        if (serverXml.adsController.canShowAds == 0 || JAllCalls.instance.IsNoAdsPurchased())
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Returns true only when canShowAds is 1. A value such as 2 still lets network ads pass
    /// ShouldShowAds but makes this return false.
    /// </summary>
    public bool CanShowHouseAds()
    {
        if (serverXml.adsController.canShowAds == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The page key is lowercased, so "Menu" and "menu" both match, and unknown keys do nothing.
    /// The configured value is appended to "Show"; for example, a menu value of "Admob" calls
    /// ShowAdmob. DontRequireReceiver turns a name with no matching method into a silent no-op.
    /// </summary>
    public void ShowAd(string at)
    {
        if(!ShouldShowAds())
        {
            return;
        }
        switch (at.ToLower())
        {
            case "menu":
                SendMessage("Show" + serverXml.whichAdsOnPage.menu, SendMessageOptions.DontRequireReceiver);
                break;
            case "settings":
                SendMessage("Show" + serverXml.whichAdsOnPage.settings, SendMessageOptions.DontRequireReceiver);
                break;
            case "storepage":
                SendMessage("Show" + serverXml.whichAdsOnPage.store, SendMessageOptions.DontRequireReceiver);
                break;
            case "levelsel":
                SendMessage("Show" + serverXml.whichAdsOnPage.levelSel, SendMessageOptions.DontRequireReceiver);
                break;
            case "levelcom":
                SendMessage("Show" + serverXml.whichAdsOnPage.levelCom, SendMessageOptions.DontRequireReceiver);
                break;
            case "levelfail":
                SendMessage("Show" + serverXml.whichAdsOnPage.levelFail, SendMessageOptions.DontRequireReceiver);
                break;
            case "levelpas":
                SendMessage("Show" + serverXml.whichAdsOnPage.pause, SendMessageOptions.DontRequireReceiver);
                break;
            case "gamewin":
                SendMessage("Show" + serverXml.whichAdsOnPage.gameWin, SendMessageOptions.DontRequireReceiver);
                break;
            case "upgradepage":
                SendMessage("Show" + serverXml.whichAdsOnPage.upgrade, SendMessageOptions.DontRequireReceiver);
                break;
            case "other":
                SendMessage("Show" + serverXml.whichAdsOnPage.other, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    /// <summary>
    /// Gap example: with interestitialAdsTime 30 and the last interstitial at 45 s, the next can
    /// show from 75 s. The timestamp is set before the call, whatever the network returns.
    /// </summary>
    public void ShowAdmob()
    {
        if (Time.time >= interestitialAdTime + serverXml.adsTimesToShow.interestitialAdsTime)
        {
            Debug.Log("Showing Admob");
            interestitialAdTime = Time.time;
            JAllCalls.instance.ShowGoogleInterestial();
        }
    }


    /// <summary>
    /// Follows the same gap rule as the interstitials, but uses videoAdTime and videoAdsTime.
    /// </summary>
    public void ShowAdmobRewardVideo()
    {
        if (Time.time >= videoAdTime + serverXml.adsTimesToShow.videoAdsTime)
        {
            Debug.Log("Showing Reward Video Admob");
            videoAdTime = Time.time;
            JAllCalls.instance.ShowGoogleRewardVideo();
        }
    }

    public void ShowApplovin()
    {
        if (Time.time >= interestitialAdTime + serverXml.adsTimesToShow.interestitialAdsTime)
        {
            Debug.Log("Showing Applovin");
            interestitialAdTime = Time.time;
            JAllCalls.instance.ShowApplovinInterestitial();
        }
    }

    public void ShowApplovinReward()
    {
        if (Time.time >= videoAdTime + serverXml.adsTimesToShow.videoAdsTime)
        {
            Debug.Log("Showing Applovin Reward");
            videoAdTime = Time.time;
            JAllCalls.instance.ShowApplovinRewardedVideo();
        }
    }

    public void ShowUnity()
    {
        if (Time.time >= interestitialAdTime + serverXml.adsTimesToShow.interestitialAdsTime)
        {
            Debug.Log("Showing Unity");
            interestitialAdTime = Time.time;
            JAllCalls.instance.ShowUnityInterestitial();
        }
    }

    public void ShowUnityReward()
    {
        if (Time.time >= videoAdTime + serverXml.adsTimesToShow.videoAdsTime)
        {
            Debug.Log("Showing Unity Reward");
            videoAdTime = Time.time;
            JAllCalls.instance.ShowUnityRewardVideo();
        }
    }

    public void ShowUnityNonRewarded()
    {
        if (Time.time >= videoAdTime + serverXml.adsTimesToShow.videoAdsTime)
        {
            Debug.Log("Showing Unity Non Reward");
            videoAdTime = Time.time;
            JAllCalls.instance.ShowUnityNonRewardVideo();
        }
    }

    #region OfflineXml
    /// <summary>
    /// Each loader here needs the file to hold a serialized ServerXML already. OpenOrCreate makes
    /// an empty file when none exists, and deserializing that throws.
    /// </summary>
    void LoadServerOfflineXml()
    {
        XmlSerializer reader = new XmlSerializer(typeof(ServerXML));
        FileStream stream = new FileStream(Application.persistentDataPath + "/ServerXMLOffline.xml", FileMode.OpenOrCreate);
        serverXml = reader.Deserialize(stream) as ServerXML;
        stream.Close();
    }

    void LoadServerXml()
    {
        XmlSerializer reader = new XmlSerializer(typeof(ServerXML));
        FileStream stream = new FileStream(savingFileDirectory + "ServerXML.xml", FileMode.OpenOrCreate);
        serverXml = reader.Deserialize(stream) as ServerXML;
        stream.Close();
    }

    /// <summary>
    /// FileMode.Create replaces any existing ServerXML.xml with the current serverXml.
    /// </summary>
    void CreateServerXml()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ServerXML));
        FileStream stream = new FileStream(savingFileDirectory + "ServerXML.xml", FileMode.Create);

        serializer.Serialize(stream, serverXml);

        stream.Close();
    }

    /// <summary>
    /// Writes the raw text and reads it back into serverXml, so the text must be a valid ServerXML
    /// document.
    /// </summary>
    void WriteToServerXml(string data)
    {
        Debug.LogError(savingFileDirectory);

        File.WriteAllText(savingFileDirectory + "ServerXML.xml", data);
        LoadServerXml();
    }

    #endregion
}
