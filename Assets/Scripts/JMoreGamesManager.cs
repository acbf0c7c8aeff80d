/*
 * Shows one ad or more-games page at a time on a dedicated camera and canvas, using icon slots
 * filled through the two setters. Each Show method except ShowMoreGameAlert first checks that its
 * slot has a URL and does nothing if not. It then calls HideAll and switches the camera, canvas
 * and its one page back on. The static instance is set in Start, so it is null before then.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Jmore game  manager.
/// </summary>
public class JMoreGamesManager : MonoBehaviour 
{
	public static JMoreGamesManager instance;

	[SerializeField]
	public MoreGameIcon[] moreGamesIcon;
	[SerializeField]
	public MoreGameIcon featureGameIcon;
	[SerializeField]
	public MoreGameIcon exit1GameIcon;
	[SerializeField]
	public MoreGameIcon[] exit2GameIcon;
	[SerializeField]
	public MoreGameIcon bigAdIcon;
	[SerializeField]
	public MoreGameIcon smallAdIcon;


	[Space(50)]
	[Header("GameObjects")]
	public GameObject exit1Page;

	[Space(50)]
	[Header("GameObjects")]
	public GameObject exit2Page;

	[Space(50)]
	[Header("GameObjects")]
	public GameObject moregamePage;

	[Space(50)]
	[Header("GameObjects")]
	public GameObject bigAdPage;

	[Space(50)]
	[Header("GameObjects")]
	public GameObject smallAdBanner;

	[Space(50)]
	[Header("GameObjects")]
	public GameObject moreGameAlert;

	/// <summary>
	/// Index of the next moreGamesIcon slot to fill; it only grows, so a call past
	/// moreGamesIcon.Length throws IndexOutOfRangeException.
	/// </summary>
	int moreGameSequence;
	public Camera adsCam;
	public Canvas adCanvas;


	public void SetMoreGameDetail(string url , Sprite sprite)
	{
		moreGamesIcon[moreGameSequence].adImage.sprite = sprite;
		// The post-increment puts the url in the same slot as the sprite, then advances: with 0,
		// both land in slot 0 and the index becomes 1.
		moreGamesIcon[moreGameSequence++].url = url;
	}

	public void SetFeatureGameDetail(string url , Sprite sprite)
	{
		featureGameIcon.adImage.sprite = sprite;
		featureGameIcon.url =  url;
	}

	// Use this for initialization
	void Start () 
	{
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Also turns off the camera and canvas, which is why each Show method enables them again
	/// afterwards.
	/// </summary>
	public void HideAll()
	{
		adsCam.enabled = false;
		adCanvas.enabled = false;
		exit1Page.SetActive(false);
		exit2Page.SetActive(false);
		moregamePage.SetActive(false);
		bigAdPage.SetActive(false);
		smallAdBanner.SetActive(false);
		moreGameAlert.SetActive(false);
	}

	public bool ShowMoreGames()
	{
		// Only slot 0 is tested; false tells the caller that nothing was shown.
		if(moreGamesIcon.Length<=0)
			return false;

		if(string.IsNullOrEmpty(moreGamesIcon[0].url))
			return false;


		HideAll();
		adsCam.enabled = true;
		adCanvas.enabled = true;
		moregamePage.SetActive(true);
		return true;
	}

	public void ShowExit1()
	{
		if(string.IsNullOrEmpty(exit1GameIcon.url))
			return;

		HideAll();
		adsCam.enabled = true;
		adCanvas.enabled = true;
		exit1Page.SetActive(true);
	}

    public void ShowMoreGameAlert()
    {
        HideAll();
        adsCam.enabled = true;
		adCanvas.enabled = true;
        moreGameAlert.SetActive(true);
    }

	public void ShowExit2()
	{
		// Only the first exit2 slot decides; an empty array throws here.
		if(string.IsNullOrEmpty(exit2GameIcon[0].url))
			return;

		HideAll();
		adsCam.enabled = true;
		adCanvas.enabled = true;
		exit2Page.SetActive(true);
	}


	public void ShowBigAd()
	{
		if(string.IsNullOrEmpty(bigAdIcon.url))
			return;
		
		HideAll();
		adsCam.enabled = true;
		adCanvas.enabled = true;
		bigAdPage.SetActive(true);
	}

	public void ShowBannerAd()
	{
		if(string.IsNullOrEmpty(smallAdIcon.url))
			return;
		
		HideAll();
		adsCam.enabled = true;
		adCanvas.enabled = true;
		smallAdBanner.SetActive(true);
	}
		
}

[System.Serializable]
public class MoreGameIcon
{
	public Image adImage;
	public string url;
	public void OnClick()
	{
		Application.OpenURL(url);
	}
}
