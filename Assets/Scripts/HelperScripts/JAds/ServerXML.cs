/*
 * Data model that XmlSerializer fills from the ad config document. The field names serve as XML
 * element names, so renaming a field changes the XML it expects. The int flags are read as 0/1
 * switches. WhichAdsOnPage values name the Show method suffix for each page, and AdsTimesToShow
 * holds the minimum gaps between ads in seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class ServerXML
{
    public MoreGamesData[] moreGamesData;
    public MoreGamesData featureGameData;
    public MoreGamesData exitGameData;
    public MoreGamesData bigAdGameData;
    public MoreGamesData smallAdGameData;

    public AdsConroller adsController;
    public WhichAdsOnPage whichAdsOnPage;
    public AdsTimesToShow adsTimesToShow;

}

[Serializable]
public class MoreGamesData
{
    public string gameName;
    public string appId;
    public string imageUrlExtraString;
    public string url;
}

[Serializable]
public class AdsConroller
{
    public int canShowAds;
    public int canShowInvalid;
    public int showExit;
    public int showMoreGames;
}

[Serializable]
public class WhichAdsOnPage
{
    public string menu;
    public string levelSel;
    public string settings;
    public string store;
    public string upgrade;
    public string levelCom;
    public string levelFail;
    public string gameWin;
    public string pause;
    public string other;
}

[Serializable]
public class AdsTimesToShow
{
    public int videoAdsTime;
    public int interestitialAdsTime;
}
