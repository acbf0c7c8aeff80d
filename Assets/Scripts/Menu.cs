/*
 * Runs the main menu as a page state machine: each Tween method slides or scales its panels into
 * view and sets currentPage, each DeTween hides them, and transitions call a DeTween first and
 * Invoke the next Tween after a short delay. OnBack, also reached through the Escape key, uses
 * currentPage and, from the store, lastPage to pick where to return. The train page reads
 * per-train stats and prices from arrays indexed by currentTrain and unlocks trains with GameData
 * coins. Ads, rewarded videos and sign-in go through JAllCalls.instance when it exists, and
 * rewardType records which reward OnCallBackVideo should grant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Menu : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake so LevelButton and MusicOnOff can reach the menu; holds the most recently
	/// awakened Menu.
	/// </summary>
	public static Menu instance;

	public GameObject invalid;
	public GameObject valid;

	/// <summary>
	/// Compared with eMenuPage constants in OnBack; set by each Tween method, by OnShop and by
	/// ShowExitPage.
	/// </summary>
	private string currentPage = "";
	/// <summary>
	/// The page that was showing when the store opened, so OnBack can return to it.
	/// </summary>
	private string lastPage = "";

	public Text coins;

	public GameObject backBtn;
	public GameObject plusBtn;
	public GameObject bottomT;
	public GameObject playBtn;

	public GameObject title_Menu;

	public GameObject settingsObj;

	public GameObject panelT_Store;

	public GameObject panel_LS;
	public RectTransform contentLS;

	/// <summary>
	/// Kept so a rewarded video watched from the locked popup unlocks this same level in
	/// OnCallBackVideo.
	/// </summary>
	private int currentLevelClick  = 0;

	public GameObject featurePanel_TS;
	public GameObject leftFPanelT_TS;
	public GameObject preTrain_TS, nextTrain_TS;

	public GameObject playT_Ts;
	public GameObject train_UnlockBtn, train_LockButton;
	public GameObject signInGoogle;
	public Text trainPriceTxt;

	/// <summary>
	/// Per-train tables indexed by currentTrain; CheckTrainsLock shows one entry from each and
	/// OnTrainSelect saves the speed entry.
	/// </summary>
	int[] train_Speed ={ 0, 100, 120,140,160, 180};
	int[] train_Guage ={ 0, 120, 80,140,120,160,180};
	string[] train_handling ={ "", "Low","Average","Average","High","High"};

	int currentTrain = (int)TrainNo.Train1;



	/// <summary>
	/// Coin price per train index; OnTrainBuy subtracts it and CheckTrainsLock shows it while the
	/// train is locked.
	/// </summary>
	int[] prices_train ={ 0, 0, 0, 3000, 4500, 5000, 7200};

	/// <summary>
	/// Camera targets per train index; CheckTrainsLock moves camObj to the entry for currentTrain.
	/// </summary>
	public GameObject[] trainPoints;
	public GameObject camObj;
	public GameObject defualtPoint;

	public Text trainspeedTxt, trainGuageTxt, trainHandlingTxt;

	public GameObject loadingObj;
	public Text loadingText;
	public Image loadingImage;

	public GameObject page_successUnlockTrain;
	public GameObject page_successUnlockLevel;
	public GameObject page_successGetCoins;
	public GameObject page_levelislock;
	public GameObject page_needCoins;
	public GameObject page_exit;
	public GameObject fadeObj_Popups;

	public Image signIn;
	public Sprite signInSprite;
	public Sprite signOutSprite;

	/// <summary>
	/// Set just before a rewarded video is requested; OnCallBackVideo switches on it to choose the
	/// payout.
	/// </summary>
	string rewardType = "";
	/// <summary>
	/// Records when the like page was opened, so OnApplicationFocus can measure how long the player
	/// was away.
	/// </summary>
	float startTimeNativeIn; bool isFacebookLikeIn;
	/// <summary>
	/// Videos watched so far in a multi-watch reward; reset when such a reward starts and when it
	/// pays out.
	/// </summary>
	int watchCount =0;

	/// <summary>
	/// Static, so the count survives reloading the menu scene; ShowAdvanceAd counts menu entries
	/// with it.
	/// </summary>
	public static int countSBig= 0;
	/// <summary>
	/// Time.time of the last accepted click, used by isClickable to debounce input.
	/// </summary>
	float clickTime = 0;
	// Use this for initialization
	void Awake ()
	{
		// LoadGame sets the global volume to 0 before loading the game scene, so entering the menu
		// sets it back to 1.
		AudioListener.volume = 1;
		CheckBgMusic ();
		instance = this;
	}

	public  void CheckBgMusic()
	{
		// Any value other than "Off", an unset key included, plays music.
		if (PlayerPrefs.GetString ("Music") != "Off") {
			GetComponent<AudioSource> ().volume = 1;
		} else {
			GetComponent<AudioSource> ().volume = 0;
		}
	}

	public void OnClaimDailyReward()
	{

	}

	public void OnCallBackSignWithGoogle()
	{
		
	}

	// Use this for initialization
	void Start () 
	{
		HideGPlus ();

		valid.SetActive (true);
		// For the Com origin the menu skips straight to train selection with the back button
		// shown, instead of the main menu.
		if (GameData.IsFrom () == eFrom.Com.ToString()) {
			iTween.MoveTo (backBtn.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
			GameData.SetIsFrom (string.Empty); // Without This, We will Not be able to start game on OnClick
			TweenTrainSelection ();// Play Button Click Event Directly without Clicking
		} else {
			TweenMenu ();//Show Main Menu Normally
		}

	

		UpdateCurrency ();
		ShowAdvanceAd ();
	}

	void UpdateCurrency()
	{
		coins.text = "" + GameData.GetCoins ();
	}

	// Update is called once per frame
	void Update ()
	{
		// The Android back button arrives as Escape, so it shares OnBack.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBack ();
		}
	}

	public void OnBack()
	{
		// Clicks within 0.55 seconds of the last accepted one are ignored; see isClickable.
		if (!isClickable()) {
			return;
		}

		// Each page hides itself and reopens its parent after 0.25 seconds so the hide tween runs
		// first; on the main menu, back opens the exit popup instead.
		switch(currentPage)
		{
		case eMenuPage.Menu:
			ShowExitPage ();
			break;
		case eMenuPage.Settings:
			DeTweenSettings ();
			Invoke ("TweenMenu", 0.25f);
			break;
		case eMenuPage.LevelSelection:
			DeTweenLevelSelection ();
			Invoke ("TweenMenu", 0.25f);
			break;
		case  eMenuPage.Store:
			DeTweenStore ();
			// From the store, return to the page it was opened from; any other origin goes to the
			// main menu at once.
			switch (lastPage) {
			case eMenuPage.TrainSelection:
				Invoke ("TweenTrainSelection", 0.25f);
				break;
			case eMenuPage.LevelSelection:
				Invoke ("TweenLevelSelection", 0.25f);
				break;
			default:
				TweenMenu ();
				break;
			}
			break;
		// Back from train selection always goes to level selection.
		case eMenuPage.TrainSelection:
			DeTweenTrainSelection ();
			Invoke ("TweenLevelSelection", 0.25f);
			break;
		// Closing the exit popup restores the Menu page, so the next back press opens the popup
		// again.
		case eMenuPage.Exit:
			HideExitPage ();
			currentPage = eMenuPage.Menu;
			break;
		}
	}

	void TweenMenu()
	{
		currentPage = eMenuPage.Menu;
		// Positions are local offsets: 0,0 is each element's on-screen rest spot, and the back and
		// plus buttons are pushed up to y 256 to hide them.
		iTween.ScaleTo (title_Menu, iTween.Hash ("x", 1, "y", 1,"speed",5, "easetype", "linear","islocal",true));
		iTween.MoveTo (bottomT.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time",0.85f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		iTween.MoveTo (playBtn.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		iTween.MoveTo (backBtn.gameObject, iTween.Hash ("y", 256, "x", 0, "islocal", true, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		iTween.MoveTo (plusBtn.gameObject, iTween.Hash ("y", 256, "x", 0, "islocal", true, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));

	}

	void DeTweenMenu()
	{
		// Scaling x to 0 collapses the title sideways while the bottom bar and play button slide
		// off diagonally.
		iTween.ScaleTo (title_Menu, iTween.Hash ("x", 0, "y", 1,"speed",5, "easetype", "linear","islocal",true));
		iTween.MoveTo (bottomT.gameObject, iTween.Hash ("y", -456, "x", -456, "islocal", true, "time", 0.25, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		iTween.MoveTo (playBtn.gameObject, iTween.Hash ("y", -500, "x",500, "islocal", true, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
	}

	public void OnSettingsClick()
	{
		if (!isClickable()) {
			return;
		}
		DeTweenMenu ();
		// The 0.35-second delay lets the 0.25-second hide tweens finish before the settings panel
		// slides in.
		Invoke ("TweenSettings", 0.35f);
	}
	public void OnPlay()
	{
		if (!isClickable()) {
			return;
		}
		DeTweenMenu ();
		Invoke ("TweenLevelSelection", 0.35f);
	}
	void TweenSettings()
	{
		currentPage = eMenuPage.Settings;
		iTween.MoveTo (backBtn.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		// The settings panel rests at x 0; DeTweenSettings parks it at x -750.
		iTween.MoveTo (settingsObj.gameObject, iTween.Hash ("y", 0, "x",0, "islocal", true, "time", 0.35f, "delay", 0, "easetype", iTween.EaseType.easeInBack));
	}

	void DeTweenSettings()
	{
		iTween.MoveTo (settingsObj.gameObject, iTween.Hash ("y", 0, "x",-750, "islocal", true, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInBack));
	}

	void TweenStore()
	{
		// Store, level selection and train selection each request an ad at a random delay between
		// 1.45 and 1.65 seconds after opening.
		StartCoroutine (ShowAd (AdLocs.storepage.ToString(), 1.45f, 1.65f));
		iTween.MoveTo (backBtn.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		iTween.ScaleTo (panelT_Store, iTween.Hash ("x", 1, "y", 1,"speed",10, "easetype", "linear","islocal",true));
	}

	void DeTweenStore()
	{
		iTween.ScaleTo (panelT_Store, iTween.Hash ("x", 0, "y", 0,"speed",10, "easetype", "linear","islocal",true));
	}

	public void OnShop()
	{
		if (!isClickable()) {
			return;
		}
		// Remember the current page before switching, so OnBack can return from the store to it.
		lastPage = currentPage;
		currentPage = eMenuPage.Store;
		Invoke ("TweenStore", 0.25f);
		// The store appears after 0.25 seconds, while level or train selection hides now; only
		// those two pages are hidden here.
		switch (lastPage) {
		case eMenuPage.TrainSelection:
			DeTweenTrainSelection ();
			break;
		case eMenuPage.LevelSelection:
			DeTweenLevelSelection ();
			break;
		}
	}

	void TweenLevelSelection()
	{
		StartCoroutine (ShowAd (AdLocs.levelsel.ToString(), 1.45f, 1.65f));
		currentPage = eMenuPage.LevelSelection;
		iTween.MoveTo (backBtn.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		// When the panel arrives, AdjustContentLS scrolls the list to the saved level.
		iTween.MoveTo (panel_LS.gameObject, iTween.Hash ("y", 0, "x",0, "islocal", true, "time", 0.35f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine,
			"onComplete","AdjustContentLS","oncompletetarget",gameObject));
		iTween.MoveTo (plusBtn.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
	}

	void AdjustContentLS()
	{
		// Each level step is 64 units, so level 1 sits at x 0 and level 5 at x -256.
		contentLS.anchoredPosition=new Vector2((-64*(GameData.Level()-1)),0);
	}

	void DeTweenLevelSelection()
	{
		iTween.MoveTo (panel_LS.gameObject, iTween.Hash ("y", 0, "x",1024, "islocal", true, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
	}

	/// <summary>
	/// Stores the level in GameData even when it is locked, then opens train selection or the
	/// locked popup.
	/// </summary>
	public void OnLevelClick(int levelNo)
	{

		if (!isClickable()) {
			return;
		}
		currentLevelClick = levelNo;
		GameData.SetLevel (levelNo);
		Debug.Log ("is Level Click"); 
		if (GameData.IsLevelUnLock (levelNo)) {
			DeTweenLevelSelection ();
			Invoke ("TweenTrainSelection", 0.25f);
		} else {
			
			ShowPopUp (page_levelislock);
		}
	}



	void TweenTrainSelection()
	{
		StartCoroutine (ShowAd (AdLocs.upgradepage.ToString(), 1.45f, 1.65f));

		currentPage = eMenuPage.TrainSelection;

		iTween.MoveTo (plusBtn.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85, "delay", 0, "easetype", iTween.EaseType.easeInOutBounce));
		iTween.MoveTo (featurePanel_TS.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.65f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));
		iTween.MoveTo (leftFPanelT_TS.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.85f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));
		iTween.MoveTo (playT_Ts.gameObject, iTween.Hash ("y", 0, "x", 0, "islocal", true, "time", 0.35f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));

		iTween.ScaleTo (nextTrain_TS, iTween.Hash ("x",1,"y",1, "speed",5, "easetype","linear","islocal",true));
		iTween.ScaleTo (preTrain_TS, iTween.Hash ("x",1,"y",1, "speed",5, "easetype","linear","islocal",true));

		// Refreshes stats, camera and buttons for currentTrain, which keeps its value from earlier
		// visits.
		CheckTrainsLock ();
	}

	void DeTweenTrainSelection()
	{
		// Returns the camera to its default point as the train panels leave.
		iTween.MoveTo (camObj.gameObject, iTween.Hash ("z", defualtPoint.transform.position.z,"y", defualtPoint.transform.position.y, "x", defualtPoint.transform.position.x, "islocal",true, "time", 0.35f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));

		iTween.MoveTo (featurePanel_TS.gameObject, iTween.Hash ("y", 0, "x", 500, "islocal", true, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));
		iTween.MoveTo (leftFPanelT_TS.gameObject, iTween.Hash ("y", 0, "x", -256, "islocal", true, "time", 0.35f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));
		iTween.MoveTo (playT_Ts.gameObject, iTween.Hash ("y", -256, "x", 0, "islocal", true, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));
		iTween.ScaleTo (nextTrain_TS, iTween.Hash ("x",0,"y",0, "speed",10, "easetype","linear","islocal",true));
		iTween.ScaleTo (preTrain_TS, iTween.Hash ("x",0,"y",0, "speed",10, "easetype","linear","islocal",true));
	}

	public void OnNextTrain()//For Train Selection
	{
		if (!isClickable()) {
			return;
		}
		// Clamped at Train5; CheckTrainsLock also scales the next arrow to 0 there.
		if (currentTrain < ((int)TrainNo.Train5)) {
			currentTrain++;
			CheckTrainsLock ();
		} 
	}

	public void OnPreTrain()//For Train Selection
	{

		if (!isClickable()) {
			return;
		}
		if (currentTrain > ((int)TrainNo.Train1)) {
			currentTrain--;
			CheckTrainsLock ();
		} 
	}
	/// <summary>
	/// Shows the stats of currentTrain, flies the camera to its point, shows either the select
	/// button or the buy button with its price, and hides the arrow at either end of the range.
	/// </summary>
	void CheckTrainsLock()
	{
		trainspeedTxt.text = ": " + train_Speed [currentTrain] + " KMPH";
		trainGuageTxt.text = ": " + train_Guage [currentTrain] + " MM";
		trainHandlingTxt.text = ": " + train_handling [currentTrain];

		iTween.MoveTo (camObj.gameObject, iTween.Hash ("z", trainPoints [currentTrain].transform.position.z,"y", trainPoints [currentTrain].transform.position.y, "x", trainPoints[currentTrain].transform.position.x, "islocal",true, "time", 0.35f, "delay", 0, "easetype", iTween.EaseType.easeInOutSine));

		if (GameData.IsTrainUnlock (currentTrain)) {
			train_LockButton.SetActive (false);
			train_UnlockBtn.SetActive (true);
			signInGoogle.SetActive (false);
		} else {

			trainPriceTxt.text = "" + prices_train [currentTrain];
			train_LockButton.SetActive (true);
			train_UnlockBtn.SetActive (false);
			signInGoogle.SetActive (false);
			// Train2 is unlocked by signing in rather than with coins, so while locked it shows
			// the sign-in button instead of buy; see CallBackSignInGoogle.
			if(currentTrain==(int)TrainNo.Train2)
			{
				signInGoogle.SetActive (true);
				train_LockButton.SetActive (false);
			}
		}

		if(currentTrain == (int)TrainNo.Train1)
		{
			iTween.ScaleTo (preTrain_TS, iTween.Hash ("x",0,"y",0, "speed",10, "easetype","linear","islocal",true));
		}
		else
		{
			iTween.ScaleTo (preTrain_TS, iTween.Hash ("x",1,"y",1, "speed",10, "easetype","linear","islocal",true));

		}
		if(currentTrain == (int)TrainNo.Train5)
		{
			iTween.ScaleTo (nextTrain_TS, iTween.Hash ("x",0,"y",0, "speed",10, "easetype","linear","islocal",true));
		}
		else
		{
			iTween.ScaleTo (nextTrain_TS, iTween.Hash ("x",1,"y",1, "speed",10, "easetype","linear","islocal",true));

		}

	}


	public void OnTrainSelect()
	{
		if (!isClickable()) {
			return;
		}
		// Saves the chosen train and its speed before LoadGame switches scene.
		GameData.SetTrainSpeed (currentTrain, train_Speed [currentTrain]) ;
		GameData.SetCurrentTrainNo (currentTrain);

		StartCoroutine (LoadGame ());

	}

	public void OnTrainBuy()
	{
		if (!isClickable()) {
			return;
		}
		// Example: with 5000 coins and a train priced 4500, the check passes and 500 coins remain.
		if (GameData.GetCoins () >= prices_train [currentTrain]) {
			GameData.SetCoins (GameData.GetCoins () - prices_train [currentTrain]);
			GameData.UnlockTrain (currentTrain);
			ShowPopUp (page_successUnlockTrain);
			// Re-run so the newly unlocked train shows the select button.
			CheckTrainsLock ();
			UpdateCurrency ();

		} else {
			
			ShowPopUp (page_needCoins);
		}
	}

	public void ShowExitPage()
	{
		Debug.Log ("Showing Exit");
		Debug.Log ("Showing Exit");
		currentPage = eMenuPage.Exit;
		ShowPopUp (page_exit);

		// Skipped when no JAllCalls instance exists.
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowExitMoreGame1 ();
		}
	}

	public void HideExitPage()
	{
		HidePopUp (page_exit);

		if (JAllCalls.instance) {
			JAllCalls.instance.HideAllHouseAds ();
		}
	}

	public void OnExitGame()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Every 0.1 seconds shows Substring(0, i) for i from 0 to 4, so the label cycles from 0 to 4
	/// dots, then repeats by starting itself again.
	/// </summary>
	IEnumerator AnimateTextLoading(){
		string dots = ".....";
		for (int i = 0; i < dots.Length; i++) {
			yield return new WaitForSeconds (0.1f);
			loadingText.text = "" + dots.Substring (0, i);
		}
		StartCoroutine (AnimateTextLoading ());
	}

	IEnumerator FillTheLoadingImage()
	{
		loadingImage.fillAmount = 0;
		// 100 steps of 0.03 seconds fill the bar to 0.99 in about 3 seconds.
		for (int i = 0; i < 100; i++) {
			loadingImage.fillAmount = i / 100.0f;
			yield return new WaitForSeconds (0.03f);
		}
	}

	/// <summary>
	/// All popups share one fade backdrop, so showing any popup turns it on and hiding any popup
	/// turns it off.
	/// </summary>
	public void ShowPopUp(GameObject obj)
	{
		obj.SetActive (true);
		fadeObj_Popups.SetActive (true);
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowExitMoreGame1 ();
		}
	}

	public void HidePopUp(GameObject obj)
	{
		obj.SetActive (false);
		fadeObj_Popups.SetActive (false);
		if (JAllCalls.instance) {
			JAllCalls.instance.HideAllHouseAds ();
		}
	}

	public void OnShopByPopUp()
	{
		OnShop ();
	}

	public void OnWatchToUnlockLevel()
	{
		rewardType = "Level";

		if(JAllCalls.instance)
		{
			JAllCalls.instance.ShowRewardedVideo();
		}
	}

	public void OnWatchToGetCoins()
	{
		rewardType = "Coins";

		if(JAllCalls.instance)
		{
			JAllCalls.instance.ShowRewardedVideo();
		}
	}
	/// <summary>
	/// Shows the loading screen and an interstitial, waits 1 second, animates the text and waits
	/// for the bar to fill, then mutes all audio and loads InGame 0.2 seconds later.
	/// </summary>
	IEnumerator LoadGame()
	{
		ShowBanner ();
		ShowGPlus ();
		loadingObj.SetActive (true);
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowInterestitial ();
		}
		yield return new WaitForSeconds (1);
		if (loadingText) {
			StartCoroutine(AnimateTextLoading ());
		}
		if (loadingImage) {
			// Yielding on the fill coroutine holds the scene load until the bar is done; the text
			// animation is not waited on.
			yield return StartCoroutine (FillTheLoadingImage ());
		}
		AudioListener.volume = 0;
		yield return new WaitForSeconds (0.2f);
		SceneManager.LoadScene ("InGame");
	}

	public void OnCallBackSignWithFacebook()
	{
	}
	public void CallBackSignInFacebook()
	{
	}
	/// <summary>
	/// Signed in: show the sign-out sprite and unlock Train2 with its success popup; signed out:
	/// show the sign-in sprite.
	/// </summary>
	public void CallBackSignInGoogle()
	{
		if (JAllCalls.instance) {
			if (JAllCalls.instance.IsConnectedWithGoogle ()) {
				signIn.sprite = signOutSprite;

				// The check keeps a repeat sign-in from unlocking and showing the popup again.
				if(!GameData.IsTrainUnlock((int)TrainNo.Train2))
				{
					GameData.UnlockTrain ((int)TrainNo.Train2);
					CheckTrainsLock ();
					ShowPopUp (page_successUnlockTrain);
				}

			
			} else {
				signIn.sprite = signInSprite;
			}
		}
	}

	public void OnSignIn()
	{
		if (JAllCalls.instance) {
			if (!JAllCalls.instance.IsConnectedWithGoogle ()) {
				JAllCalls.instance.SignInGoogle ();
			} else {
				JAllCalls.instance.SignOutGoogle ();
			}
		}
	}

	public void OnRate()
	{
		Application.OpenURL ("market://details?id=com.example.indiantraindrivesimulator");
	}

	public void OnMoreGames()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowMoreGames();
		}
	}

	public void OnShare()
	{
		if (JFacebook.instance) {
			JFacebook.instance.PostMsg ();
		}
	}

	public void OnFbLike()
	{
		startTimeNativeIn = Time.time;
		isFacebookLikeIn = true;

		Application.OpenURL ("https://www.facebook.com/example-page/");
	}

	void OnApplicationFocus(bool focus)
	{
		// On return, 1000 coins are paid only if at least 8 seconds passed since OnFbLike; opened
		// at 10s and back at 19s pays. The flag is cleared either way, so each visit is checked
		// once.
		if (focus && isFacebookLikeIn) {

			if (Time.time>=(startTimeNativeIn + 8.0f))
			{
				isFacebookLikeIn = false;
				GameData.SetCoins (GameData.GetCoins () + 1000);
				ShowPopUp (page_successGetCoins);
				UpdateCurrency ();
			} 
			else
			{
				isFacebookLikeIn = false;
			}
		}
	}

	public void OnCallBackVideo()
	{
		// Level unlocks currentLevelClick, Coins gives 500, Coins1000 gives 1000, and the
		// multi-watch types request more videos until their count is reached.
		switch (rewardType) {
		case "Level":
			HidePopUp (page_levelislock);
			ShowPopUp (page_successUnlockLevel);
			GameData.UnLockLevel (currentLevelClick);
			// Every level tile rechecks its lock, so the unlocked one switches from lock to play
			// at once.
			LevelButton[] lb = FindObjectsOfType<LevelButton> ();
			{
				for (int i = 0; i < lb.Length; i++) 
				{
					Debug.Log ("Trying to unlock Levels");
					lb [i].CheckLocks ();

				}
			}
			break;
		case "Coins":

			ShowPopUp (page_successGetCoins);
			GameData.SetCoins (GameData.GetCoins () + 500);
			UpdateCurrency ();	
			break;
		case "Coins1000":

			ShowPopUp (page_successGetCoins);
			GameData.SetCoins (GameData.GetCoins () + 1000);
			UpdateCurrency ();
			break;
		case "Coins3X":
			// Pre-increment counts this video: the third callback makes watchCount 3, resets it
			// and pays 1500; earlier callbacks request another video.
			if (++watchCount >= 3) 
			{
				watchCount = 0;
				ShowPopUp (page_successGetCoins);
				GameData.SetCoins (GameData.GetCoins () + 1500);
				UpdateCurrency ();
			} 
			else {
				ShowReward ();
			}
			break;
		case "Coins5X":
			// Same pattern with five videos for 4000 coins.
			if (++watchCount >= 5) 
			{
				watchCount = 0;
				ShowPopUp (page_successGetCoins);
				GameData.SetCoins (GameData.GetCoins () + 4000);
				UpdateCurrency ();
			} 
			else {
				ShowReward ();
			}
			break;
		}
	}


	public void WatchToGet1000()
	{
		rewardType = "Coins1000";
		ShowReward ();
	}

	public void ContinousWatch3Time()
	{
		rewardType = "Coins3X";
		// Reset so the run counts from zero even after an unfinished earlier one.
		watchCount = 0;
		ShowReward ();
	}
	public void ContinousWatch5Time()
	{
		rewardType = "Coins5X";
		watchCount = 0;
		ShowReward ();
	}
	public void ShowReward()
	{
		if(JAllCalls.instance)
		{
			JAllCalls.instance.ShowRewardedVideo();
		}
	}

	void ShowAdvanceAd()
	{
		// The first menu entry shows the big ad, the second to fourth get a menu ad after 0 to
		// 0.45 seconds, and from the fifth on every entry shows the big ad.
		if( (countSBig == 0)|| (countSBig >= 4)) {
			ShowCBigAd ();
		}
		else
		{
			StartCoroutine (ShowAd (AdLocs.menu.ToString (), 0, 0.45f));
		}
		countSBig++;
	}



	void ShowCBigAd()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowBigAd();
		}
	}
	public void OnLeaderBoard()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowLeaderboard ();
		}
	}

	public void OnAchievements()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowAchievement ();
		}
	}

	public void MoreGames()
	{
		if(JAllCalls.instance)
		{
			JAllCalls.instance.ShowMoreGames();
		}
	}

	void ShowGPlus()
	{
	}

	void HideGPlus()
	{
	}


	void ShowBanner()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowBanner ();
		}
	}

	void HideBanner()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.HideBanner ();
		}
	}

	IEnumerator ShowAd(string at, float xval,float yval)
	{
		// The float overload of Random.Range picks a delay between the bounds, and the same bounds
		// are passed on to ShowAdAt.
		yield return new WaitForSeconds(Random.Range(xval,yval));
		if(JAllCalls.instance)
		{
			JAllCalls.instance.ShowAdAt(at, xval, yval);
		}
	}

	public void OnCallBackPurchasedItem(int itemNo)
	{
		
	}


	/// <summary>
	/// Accepts a click and plays the click sound, unless Sound is Off, only when more than 0.55
	/// seconds have passed since the last accepted one; clicks at 1.0s, 1.3s and 1.6s give
	/// accepted, rejected, accepted.
	/// </summary>
	bool isClickable(){
		if (Time.time > clickTime + 0.55f) {
			if (PlayerPrefs.GetString ("Sound") != "Off") {
				Instantiate (Resources.Load ("Click"));
			}
			clickTime = Time.time;
			return true;
		}
		return false;
	}
}
