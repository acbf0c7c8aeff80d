/*
 * Drives the menu scene's page flow (main menu, level selection, train selection, settings and
 * store) by setting an Animator "In" bool on each page's widgets to show or hide them. A page
 * switch usually hides the current page at once and uses Invoke to show the next one half a second
 * later. Each Tween method moves currentPage into previousPage, so the settings and store back
 * buttons can return to the page that opened them. Train selection shows one entry from the
 * parallel train arrays and offers buy or play based on GameData unlock state and trainprices.
 * Currency, levels and trains are kept in GameData, ads and platform services go through JAllCalls
 * when its instance exists, and Escape is polled every frame to toggle the exit page.
 */
using UnityEngine;
using System.Collections;
using ZenFulcrum.Track;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class PagesController : MonoBehaviour
{
	public MyButton title;
	public MyButton playbtn;
	public Camera _camera;


	//variable for checinging latest Camera and Page
	string currentPage;
	/// <summary>
	/// Page name that was current before the last Tween method ran; OnSettingBack and OnStoreBack
	/// switch on it, and they act only on "Sel" and "Train".
	/// </summary>
	string previousPage;
	public GameObject clickObj;
	public Text gemsTxt;
	public Text dollarTxt;
	/// <summary>
	/// Static, so the count carries over between loads of this scene within one run; ShowAdvanceAd
	/// cycles it through 0, 1 and 2.
	/// </summary>
	public static int adsCount;


	//Level Selection
	public MyButton levelselPanle;
	public MyButton homeLSBtn;
	public MyButton leadLSBtn;
	public MyButton achLSBtn;
	public MyButton storeLSBtn;
	public MyButton settLSBtn;
	public MyButton moreLSBtn;


	//Train SelectionUI
	public MyButton backTRBtn;
	public MyButton moreetRBtn;
	public MyButton storeTRBtn;
	public MyButton settTRBtn;
	public MyButton nextTrain;
	public MyButton backTrain;
	public MyButton traintitle;
	public MyButton currencyObj;
	public MyButton buyBottom;
	public MyButton playButtonAnimation;
	public MyButton playTrainButton;
	public MyButton buyContent;
	/// <summary>
	/// trains, wheels and trainTitles are parallel arrays indexed by train number; CheckTrain loops
	/// over trains.Length and indexes the other two with the same index, so they need at least as
	/// many entries.
	/// </summary>
	public GameObject[] trains;
	public GameObject[] wheels;
	public GameObject[] trainTitles;
	public Text trainPriceTxt;
	/// <summary>
	/// Dollar price per train number; a price of 0 counts as free in CheckPrices, so trains 0 and 1
	/// always show the play button.
	/// </summary>
	int[] trainprices = {0, 0, 2000, 4000, 8000, 12000, 16000, 18000, 20000};
	/// <summary>
	/// The next and previous buttons keep this between 1 and trains.Length - 1, so index 0 is never
	/// reached from them.
	/// </summary>
	int currentTrainNo = 1;

	public MyButton panelSet;
	public MyButton backSetBtn;
	public MyButton soundSetBtn;
	public MyButton moreSetBtn;

	public MyButton titleStore;
	public MyButton stepStoreTitle;
	public MyButton backStoreBtn;
	public MyButton freePanel;
	public MyButton cost1Panel;
	public MyButton cost2Panel;
	public MyButton storeMiddlePanel;

	public MessageTextHandler messageUnlockPanel;

	Coroutine dotCorotine;
	public Text loadingDot;
	public GameObject loadingPage;
	public GameObject UnlockLevelMessagePanel;
	public MyButton nextBtn;
	public MyButton preBtn;
	public GameObject set1;
	public GameObject set2;
	public GameObject exitPage;

	/// <summary>
	/// Indexed by currentTrainNo in TrainUnlockCallBack; the first two entries are empty and line
	/// up with the two zero prices, which never go through a purchase.
	/// </summary>
	string[] trainUnlockMsg = {string.Empty, string.Empty,
		                        "Congratulation you have unlock Blue Moon Train",
		                        "Congratulation you have unlock Starlight  Train",
		                        "Congratulation you have unlock Red pilot  Train",
		                        "Congratulation you have unlock Jubilee  Train",
		                        "Congratulation you have unlock Halloweenz  Train",
		                        "Congratulation you have unlock Creator Train"};

	/// <summary>
	/// Spawns the click effect at the main camera's position; most button handlers call this first.
	/// </summary>
	public void OnClick()
	{
		GameObject obj = Instantiate(clickObj);
		obj.transform.position = Camera.main.transform.position;
	}

	/// <summary>
	/// Ads and Google Play elements are hidden before the opening page is chosen. The stored train
	/// and currency are loaded after that.
	/// </summary>
	void Start()
	{
		HideBanner();
		HideGplus();
		LoadPossiblePage();
		CheckStartValues();
	}




	/// <summary>
	/// A stored train number of 0 is treated as 1, the first train the buttons can reach.
	/// </summary>
	void CheckStartValues()
	{
		UpdateCurrency();
		currentTrainNo = GameData.GetCurrentTrainNo();
		if (currentTrainNo == 0) {
			currentTrainNo = 1;
		}
		// This runs after LoadPossiblePage. When that method already opened train selection with
		// the default train 1, this call replaces it with the stored train.
		CheckTrain(currentTrainNo);



	}

	void UpdateCurrency()
	{
		gemsTxt.text = GameData.GetTotalGems() + "";
		dollarTxt.text = GameData.GetTotalDollar() + "";
	}

	void LoadPossiblePage()
	{
		// "Com" opens train selection with the camera moved toward it, and any other value opens
		// the main menu. The flag is then reset to "Menu", so the next load opens the menu unless
		// something sets it again.
		if (GameData.IsFrom() == "Com") {
			TweenTrainSelection();
			TweenCameraToSelection();
		} else {
			TweenMenu();
		}
		GameData.SetIsFrom("Menu");
	}

	void TweenMenu()
	{
		ShowGPlus();
		previousPage = currentPage;
		currentPage = "Menu";
		ShowAdvanceAd();
		title._Anim.SetBool("In", true);
		playbtn._Anim.SetBool("In", true);

	}


	/// <summary>
	/// Ads are shown in a cycle of three calls. Example: count 0 shows the big ad and becomes 1;
	/// count 1 starts a delayed "Menu" ad and becomes 2; count 2 does the same and reaches 3, which
	/// wraps back to 0.
	/// </summary>
	void ShowAdvanceAd()
	{

		if (adsCount == 0) {
			ShowCBigAds();
		} else {
			StartCoroutine(ShowAd("Menu", .45f, .55f));
		}
		adsCount++;
		if (adsCount >= 3) {
			adsCount = 0;
		}
	}

	void DeTweenMenu()
	{
		title._Anim.SetBool("In", false);
		playbtn._Anim.SetBool("In", false);

	}

	void TweenLevelSelection()
	{
		HideGplus();
		previousPage = currentPage;
		currentPage = "Sel";
		levelselPanle._Anim.SetBool("In", true);
		homeLSBtn._Anim.SetBool("In", true);
		leadLSBtn._Anim.SetBool("In", true);
		achLSBtn._Anim.SetBool("In", true);
		storeLSBtn._Anim.SetBool("In", true);
		settLSBtn._Anim.SetBool("In", true);
		moreLSBtn._Anim.SetBool("In", true);
		StartCoroutine(ShowAd("levelsel", .9f, 1.3f));

	}

	void DeTweenLevelSelection()
	{
		levelselPanle._Anim.SetBool("In", false);
		homeLSBtn._Anim.SetBool("In", false);
		leadLSBtn._Anim.SetBool("In", false);
		achLSBtn._Anim.SetBool("In", false);
		storeLSBtn._Anim.SetBool("In", false);
		settLSBtn._Anim.SetBool("In", false);
		// Turns off hits on the train selection's store button; TweenTrainSelection turns them
		// back on.
		storeTRBtn._image.raycastTarget = false;
		moreLSBtn._Anim.SetBool("In", false);

	}

	/// <summary>
	/// Hides every train, wheel set and title, then shows the chosen train and wheels. The title is
	/// activated only while the train page is current. CheckPrices then chooses between the buy
	/// panel and the play button.
	/// </summary>
	void CheckTrain(int val)
	{
		for (int i = 0; i < trains.Length; i++) {
			trains[i].SetActive(false);
			wheels[i].SetActive(false);
			trainTitles[i].SetActive(false);
		}

		trains[val].SetActive(true);
		wheels[val].SetActive(true);
		if (currentPage == "Train")
			trainTitles[val].SetActive(true);
		CheckPrices(val);
		trainTitles[val].GetComponent<Animator>().SetBool("In", true);


	}

	/// <summary>
	/// An unlocked train or a zero-priced train gets the play button. Otherwise the buy panel is
	/// shown with the price, for example "2000" for a locked train 2.
	/// </summary>
	void CheckPrices(int currentTrain)
	{
		if (GameData.IsTrainUnlock(currentTrain)) {
			buyContent._transform.gameObject.SetActive(false);
			playTrainButton._transform.gameObject.SetActive(true);

			return;
		}
		if (trainprices[currentTrain] == 0) {
			buyContent._transform.gameObject.SetActive(false);
			playTrainButton._transform.gameObject.SetActive(true);

			return;
		}
		playTrainButton._transform.gameObject.SetActive(false);
		buyContent._transform.gameObject.SetActive(true);
		trainPriceTxt.text = trainprices[currentTrain] + "";
	}

	public void OnNextTrain()
	{
		OnClick();
		// At the last train the click effect still plays but nothing changes; OnPreviousTrain
		// stops at 1 the same way.
		if (currentTrainNo < trains.Length - 1) {
			currentTrainNo++;
			CheckTrain(currentTrainNo);
		}
	}

	public void OnPreviousTrain()
	{
		OnClick();
		if (currentTrainNo > 1) {
			currentTrainNo--;
			CheckTrain(currentTrainNo);
		}
	}

	void TweenTrainSelection()
	{
		// The ad is scheduled first and appears 0.45 to 0.55 s later, while the page animates in.
		StartCoroutine(ShowAd("gamewin", .45f, .55f));
		previousPage = currentPage;
		currentPage = "Train";
		traintitle._Anim.SetBool("In", true);
		backTrain._Anim.SetBool("In", true);
		backTRBtn._Anim.SetBool("In", true);
		moreetRBtn._Anim.SetBool("In", true);
		storeTRBtn._Anim.SetBool("In", true);
		settTRBtn._Anim.SetBool("In", true);
		buyBottom._Anim.SetBool("In", true);
		currencyObj._Anim.SetBool("In", true);
		playButtonAnimation._Anim.SetBool("In", true);
		backTRBtn._image.raycastTarget = true;
		settTRBtn._image.raycastTarget = true;
		storeTRBtn._image.raycastTarget = true;
		// Every title animator is set to "In", but after CheckTrain only the current train's title
		// object is active.
		for (int i = 0; i < trainTitles.Length; i++) {

			trainTitles[i].GetComponent<Animator>().SetBool("In", true);
		}

		nextTrain._Anim.SetBool("In", true);
		CheckTrain(currentTrainNo);
	}

	void DeTweenTrainSelection()
	{
		for (int i = 0; i < trainTitles.Length; i++) {

			trainTitles[i].GetComponent<Animator>().SetBool("In", false);
		}
		traintitle._Anim.SetBool("In", false);
		backTRBtn._image.raycastTarget = false;
		settTRBtn._image.raycastTarget = false;
		storeTRBtn._image.raycastTarget = false;
		backTRBtn._Anim.SetBool("In", false);
		moreetRBtn._Anim.SetBool("In", false);
		storeTRBtn._Anim.SetBool("In", false);
		settTRBtn._Anim.SetBool("In", false);
		buyBottom._Anim.SetBool("In", false);
		currencyObj._Anim.SetBool("In", false);
		playButtonAnimation._Anim.SetBool("In", false);
		nextTrain._Anim.SetBool("In", false);
		backTrain._Anim.SetBool("In", false);

	}

	void TweenSetting()
	{
		backSetBtn._image.raycastTarget = true;
		previousPage = currentPage;
		currentPage = "Set";
		panelSet._Anim.SetBool("In", true);
		backSetBtn._Anim.SetBool("In", true);
		soundSetBtn._Anim.SetBool("In", true);
		moreSetBtn._Anim.SetBool("In", true);
	}

	void DeTweenSetting()
	{

		backSetBtn._image.raycastTarget = false;
		panelSet._Anim.SetBool("In", false);
		backSetBtn._Anim.SetBool("In", false);
		soundSetBtn._Anim.SetBool("In", false);
		moreSetBtn._Anim.SetBool("In", false);

	}

	void TweenStore()
	{
		previousPage = currentPage;
		currentPage = "Store";
		backStoreBtn._image.raycastTarget = true;
		titleStore._Anim.SetBool("In", true);
		stepStoreTitle._Anim.SetBool("In", true);
		storeMiddlePanel._Anim.SetBool("In", true);
		backStoreBtn._Anim.SetBool("In", true);
		currencyObj._Anim.SetBool("In", true);

	}

	void DeTweenStore()
	{
		storeMiddlePanel._Anim.SetBool("In", false);
		backStoreBtn._image.raycastTarget = false;
		titleStore._Anim.SetBool("In", false);
		stepStoreTitle._Anim.SetBool("In", false);
		backStoreBtn._Anim.SetBool("In", false);
		currencyObj._Anim.SetBool("In", false);
	}

	void TrainUnlockCallBack()
	{
		messageUnlockPanel.gameObject.SetActive(true);
		messageUnlockPanel.SetMessageText(trainUnlockMsg[currentTrainNo]);
		if (JAllCalls.instance)
			JAllCalls.instance.ShowMoreGames();

	}

	/// <summary>
	/// Buys the current train when dollars cover its price. Example: 2500 dollars and train 2 at
	/// 2000 leaves 500, unlocks the train, switches it to the play button and shows the unlock
	/// message. If dollars are short, the store opens instead.
	/// </summary>
	public void OnBuyTrain()
	{
		if (GameData.GetTotalDollar() >= trainprices[currentTrainNo]) {
			GameData.SetDollar(GameData.GetTotalDollar() - trainprices[currentTrainNo]);
			GameData.UnlockTrain(currentTrainNo);
			CheckTrain(currentTrainNo);
			UpdateCurrency();
			TrainUnlockCallBack();
			return;
		}
		OnStoreClick();
	}

	public void OnUnlockLevelByReal()
	{
	}

	public void OnUnlockLevelByGems()
	{
		// 20 gems is the same amount that UnlockAllLevel subtracts.
		if (GameData.GetTotalGems() >= 20) {
			OnSuccessfullPurchaseCallback();
		} else {
			UnlockLevelMessagePanel.SetActive(false);
			OnStoreClick();
		}

	}

	/// <summary>
	/// Unlocks levels 0 to 20 and subtracts 20 gems. It does not check the balance itself;
	/// OnUnlockLevelByGems checks before reaching it.
	/// </summary>
	public void UnlockAllLevel()
	{
		for (int i = 0; i < 21; i++) {

			GameData.UnLockLevel(i);
		}
		GameData.SetGems(GameData.GetTotalGems() - 20);
	}

	public void OnSuccessfullPurchaseCallback()
	{
		UnlockAllLevel();
		UpdateCurrency();
		// Each LevelLocker in the scene refreshes its lock state after the unlock.
		LevelLocker[] allLockers = FindObjectsOfType<LevelLocker>();
		foreach (LevelLocker al in allLockers) {
			al.CheckLock();
		}
		UnlockLevelMessagePanel.SetActive(false);
		CallBackForMessageUnlockLevel();

	}

	void CallBackForMessageUnlockLevel()
	{
		messageUnlockPanel.gameObject.SetActive(true);
		messageUnlockPanel.SetMessageText("Congratulation you have unlock all levels");
	}

	/// <summary>
	/// Saves the chosen train and then animates the loading dots: three rounds of five dots at 0.2
	/// s each, about 3 s in total, before loading "InGame".
	/// </summary>
	IEnumerator AnimateLoading()
	{
		yield return new WaitForSeconds(0);
		GameData.SetCurrentTrainNo(currentTrainNo);
		loadingDot.text = string.Empty;
		for (int i = 0; i < 5; i++) {
			loadingDot.text = loadingDot.text + ".";

			yield return new WaitForSeconds(.2f);
		}
		loadingDot.text = string.Empty;
		for (int i = 0; i < 5; i++) {
			loadingDot.text = loadingDot.text + ".";


			yield return new WaitForSeconds(.2f);
		}
		loadingDot.text = string.Empty;
		for (int i = 0; i < 5; i++) {
			loadingDot.text = loadingDot.text + ".";


			yield return new WaitForSeconds(.2f);
		}
		SceneManager.LoadScene("InGame");

	}

	public void OnPlayGame()
	{
		loadingPage.SetActive(true);
		StartCoroutine(AnimateLoading());
		OnClick();
	}

	/// <summary>
	/// Mode 0 goes straight to the tutorial scene, with no page transition.
	/// </summary>
	public void OnPlayModeZero()
	{
		GameData.SetMode(0);
		SceneManager.LoadScene("TutorialGhost");
	}

	public void OnMessageUnlockPanelClose()
	{
		messageUnlockPanel.gameObject.SetActive(false);
		if (JAllCalls.instance)
			JAllCalls.instance.HideAllHouseAds();
	}

	/// <summary>
	/// Hides the menu and shows level selection 0.5 s later, which gives the out-animation time to
	/// play.
	/// </summary>
	public void OnPlayBtn()
	{
		OnClick();
		DeTweenMenu();
		Invoke("TweenLevelSelection", .5f);
	}

	public void OnLevelSelectionBack()
	{
		OnClick();
		DeTweenLevelSelection();
		Invoke("TweenMenu", .5f);
	}

	public void OnMessagUnlockClose()
	{
		OnClick();
		UnlockLevelMessagePanel.SetActive(false);

		if (JAllCalls.instance)
			JAllCalls.instance.ShowExitMoreGame1();
	}

	/// <summary>
	/// A locked level only opens the unlock panel. An unlocked level is stored with mode 1, and
	/// both the camera move and train selection start together after 0.5 s.
	/// </summary>
	public void OnLevelSelect(int no)
	{
		OnClick();
		if (!GameData.IsLevelUnLock(no)) {
			UnlockLevelMessagePanel.SetActive(true);
			return;
		}
		DeTweenLevelSelection();
		GameData.SetLevel(no);
		Invoke("TweenCameraToSelection", .5f);
		Invoke("TweenTrainSelection", .5f);
		GameData.SetMode(1);
	}

	public void OnTrainSelectionBack()
	{
		OnClick();
		DeTweenTrainSelection();
		TweenCameraToPages();
		Invoke("TweenLevelSelection", .5f);

	}

		/// <summary>
		/// Acts only from level selection or train selection; on any other page only the click
		/// effect plays.
		/// </summary>
		public void OnSettingClick()
		{
			OnClick();
		switch (currentPage) {
		case "Sel":
			DeTweenLevelSelection();
			Invoke("TweenSetting", .5f);
			break;
		case "Train":
			DeTweenTrainSelection();
			Invoke("TweenSetting", .5f);
			break;
		}
	}

		/// <summary>
		/// previousPage was set by TweenSetting to the page it replaced, so this returns there.
		/// </summary>
		public void OnSettingBack()
		{
			OnClick();
		switch (previousPage) {
		case "Sel":
			DeTweenSetting();
			Invoke("TweenLevelSelection", .5f);
			break;
		case "Train":
			DeTweenSetting();
			Invoke("TweenTrainSelection", .5f);
			break;
		}
	}

		public void OnStoreBack()
		{
			OnClick();
		switch (previousPage) {
		case "Sel":
			DeTweenStore();
			Invoke("TweenLevelSelection", .5f);
			break;
		case "Train":
			DeTweenStore();
			Invoke("TweenTrainSelection", .5f);
			break;
		}
	}

		/// <summary>
		/// Also reached from OnBuyTrain and OnUnlockLevelByGems when the player cannot pay.
		/// </summary>
		public void OnStoreClick()
		{
			OnClick();
		switch (currentPage) {
		case "Sel":
			DeTweenLevelSelection();
			Invoke("TweenStore", .5f);
			break;
		case "Train":
			DeTweenTrainSelection();
			Invoke("TweenStore", .5f);
			break;
		}
	}

	/// <summary>
	/// Swaps between the two button sets and shows only the arrow that leads to the set now hidden.
	/// </summary>
	public void OnNextSet()
	{
		OnClick();
		nextBtn._transform.gameObject.SetActive(false);
		preBtn._transform.gameObject.SetActive(true);
		set2.SetActive(true);
		set1.SetActive(false);

	}

	public void OnPreviousSet()
	{
		OnClick();
		preBtn._transform.gameObject.SetActive(false);
		nextBtn._transform.gameObject.SetActive(true);
		set1.SetActive(true);
		set2.SetActive(false);
	}


	#region CameraTween

	/// <summary>
	/// The camera Animator's "In" bool moves the camera toward train selection; TweenCameraToPages
	/// clears it.
	/// </summary>
	void TweenCameraToSelection()
	{
		_camera.GetComponent<Animator>().SetBool("In", true);
	}

	void TweenCameraToPages()
	{
		_camera.GetComponent<Animator>().SetBool("In", false);
	}

	#endregion CameraTween
	#region StorePurchaseCallBacks
	/// <summary>
	/// Trades 5 gems for 200 dollars; with fewer than 5 gems nothing happens apart from the click
	/// effect.
	/// </summary>
	public void TwoHundredCoinsBuy()
	{
		OnClick();
		if (GameData.GetTotalGems() >= 5) {
			GameData.SetGems(GameData.GetTotalGems() - 5);
			GameData.SetDollar(GameData.GetTotalDollar() + 200);
			UpdateCurrency();
			SuccessfullCoinCallBack();

			return;
		}

	}

	/// <summary>
	/// The item numbers match the cases in ItemPurchaseSuccessfully, where 1 adds 20 gems and 2
	/// adds 200.
	/// </summary>
	public void On20GemPack()
	{
		if (JAllCalls.instance)
			JAllCalls.instance.OnPurchaseItem(1);
	}

	public void On200GemPack()
	{
		if (JAllCalls.instance)
			JAllCalls.instance.OnPurchaseItem(2);
	}

	public void SuccessfullCoinCallBack()
	{
		messageUnlockPanel.gameObject.SetActive(true);
		messageUnlockPanel.SetMessageText("Awesome!\nYou are RICH now");
		if (JAllCalls.instance)
			JAllCalls.instance.ShowExitMoreGame1();
	}

	/// <summary>
	/// Item numbers other than 1 and 2 are ignored.
	/// </summary>
	public void ItemPurchaseSuccessfully(int item_no)
	{
		switch (item_no) {
		case 1:
			GameData.SetGems(GameData.GetTotalGems() + 20);
			UpdateCurrency();
			break;
		case 2:
			GameData.SetGems(GameData.GetTotalGems() + 200);
			UpdateCurrency();
			break;
		}
	}
	#endregion StorePurchaseCallBack


	public void OnShare()
	{
		if (JFacebook.instance) {
			JFacebook.instance.PostMsg();
		}
	}

	#region other functions
	void ShowGPlus()
	{

	}

	void HideGplus()
	{
	}

	/// <summary>
	/// Waits a random time between xval and yval seconds, then shows the ad at the given placement
	/// if a JAdController exists in the scene.
	/// </summary>
	IEnumerator ShowAd(string at, float xval, float yval)
	{
		yield return new WaitForSeconds(Random.Range(xval, yval));
		if (FindObjectOfType<JAdController>() != null) {
			FindObjectOfType<JAdController>().ShowAd(at);
		}

	}

	void ShowCBigAds()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowBigAd();
		}
	}

	void ShowBanner()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowBanner();
		}
	}

	void HideBanner()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.HideBanner();
		}
	}

	void ChooseRandomAds()
	{
		// Integer Random.Range excludes the upper bound, so 0 falls to the default case and shows
		// the same "levelcom" ad as 1. The banner follows 0.45 s later.
		switch (UnityEngine.Random.RandomRange(0, 3)) {

		case 1:
			StartCoroutine(ShowAd("levelcom", 0, .45f));
			break;
		case 2:
			StartCoroutine(ShowAd("gamewin", 0, .45f));
			break;
		case 3:
			StartCoroutine(ShowAd("levelfail", 0, .45f));
			break;
		default:
			StartCoroutine(ShowAd("levelcom", 0, .45f));
			break;
		}
		Invoke("ShowBanner", .45f);
	}



	void UnlockAch()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.UnlockAchievment(0);
		}
	}

	public void SubmitScore()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.SubmitScore(GameData.GetTotalXp());
		}
	}

	void ShowCBannerAds()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowBigAd();
		}
	}

	void ShowAch()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowAchievement();
		}
	}

	void ShowLead()
	{
		if (JAllCalls.instance) {
			JAllCalls.instance.ShowLeaderboard();
		}
	}

	public void OnLeaderBoard()
	{
		ShowLead();
	}

	public void OnAchievements()
	{
		ShowAch();
	}

	public void OnMoreGame()
	{

		if (JAllCalls.instance) {
			JAllCalls.instance.ShowMoreGames();
		}
	}


	/// <summary>
	/// The back key is polled every frame so Escape can toggle the exit page at any time.
	/// </summary>
	void Update()
	{
		CheckBackButton();
	}

	public void OnQuit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Uses the same toggle as the Escape branch of CheckBackButton. Closing hides the house ads;
	/// opening shows the exit more-games ad before the page.
	/// </summary>
	public void OnExitPage()
	{
		if (exitPage.activeInHierarchy) {
			if (JAllCalls.instance)
				JAllCalls.instance.HideAllHouseAds();
			exitPage.SetActive(false);
		} else {
			if (JAllCalls.instance) {

				JAllCalls.instance.ShowExitMoreGame1();
			}
			exitPage.SetActive(true);
		}
	}

		public void CheckBackButton()
		{



		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (exitPage.activeInHierarchy) {
				if (JAllCalls.instance)
					JAllCalls.instance.HideAllHouseAds();
				exitPage.SetActive(false);
			} else {
				if (JAllCalls.instance) {

					JAllCalls.instance.ShowExitMoreGame1();
				}
				exitPage.SetActive(true);
			}
		}
	}
	#endregion Other functions
}
