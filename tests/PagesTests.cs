/*
 * Tests that drive the "Pages" menu scene by calling PagesController handlers through Session.Run,
 * the way scene buttons would, with a wait after each call. Each test checks the result through
 * page animators' "In" flags, GameData values, label texts and active panels. Every test begins
 * with Player.Start("Pages") and ends by requiring that EngineLoop.Errors is empty.
 */
using UnityEngine;
using Xunit;

public class PagesTests
{
	/// <summary>
	/// The controller is looked up on every access, so it still resolves after Player.Start is
	/// called again partway through a test, as the ghost-mode test does.
	/// </summary>
	static PagesController P => Object.FindObjectOfType<PagesController>();

	/// <summary>
	/// A page counts as shown when its animator's "In" bool is set, so a check holds as soon as the
	/// handler has run, whatever stage the tween is at.
	/// </summary>
	static bool In(MyButton b) => b._Anim.GetBool("In");

	/// <summary>
	/// GameObject.Find sees only active objects, so a locker is found only while its set of levels
	/// is on screen; the gems test moves to the next set before checking levels 11 and 20.
	/// </summary>
	static bool Locked(int level) => GameObject.Find("LevelLocker" + level).transform.Find("lock").gameObject.activeSelf;

	// Each PagesController handler as a scene button calls it, then time for the pages' 0.5 s tweens.
	static void Go(params string[] handlers)
	{
		// Each handler gets its own 0.6 s wait, so Go("OnPlayBtn", "OnLevelSelect 3") runs for 1.2
		// s and the second call starts only after the first page has moved.
		foreach (string h in handlers)
			Session.Run("PagesController." + h, "wait 0.6");
	}

	// menu -> level selection -> train selection, settings and store pages and back
	[Fact]
	public void WalksThePagesAndBack()
	{
		Player.Start("Pages");
		Assert.True(In(P.title) && In(P.playbtn));
		Go("OnPlayBtn");
		Assert.False(In(P.title));
		Assert.True(In(P.levelselPanle));
		Go("OnSettingClick");
		Assert.True(In(P.panelSet));
		Assert.False(In(P.levelselPanle));
		Go("OnSettingBack");
		Assert.False(In(P.panelSet));
		Assert.True(In(P.levelselPanle));
		// The handler's argument follows a space; level 1 starts unlocked, which the gems test
		// confirms with Locked(1).
		Go("OnLevelSelect 1");
		Assert.False(In(P.levelselPanle));
		Assert.True(In(P.traintitle) && In(P.playButtonAnimation));
		// Train selection also raises the camera's "In" flag, and going back to level selection
		// clears it again.
		Assert.True(P._camera.GetComponent<Animator>().GetBool("In"));
		Go("OnStoreClick");
		Assert.True(In(P.titleStore) && In(P.storeMiddlePanel));
		Assert.False(In(P.traintitle));
		Go("OnStoreBack");
		Assert.False(In(P.titleStore));
		Assert.True(In(P.traintitle));
		Go("OnTrainSelectionBack");
		Assert.False(In(P.traintitle) || P._camera.GetComponent<Animator>().GetBool("In"));
		Assert.True(In(P.levelselPanle));
		Go("OnLevelSelectionBack");
		// Carriage returns are stripped so the expected line matches even if "show" ends its lines
		// with CRLF.
		Assert.Contains("in: title, playbtn\n", Player.Run("show").Replace("\r", ""));
		Assert.Empty(EngineLoop.Errors);
	}

	// level select: locked -> unlock panel; unlocked -> train selection in mode 1
	[Fact]
	public void LockedLevelAsksToUnlockAndOpenLevelGoesToTrains()
	{
		Player.Start("Pages");
		Go("OnPlayBtn", "OnLevelSelect 3");
		Assert.True(P.UnlockLevelMessagePanel.activeSelf);
		Assert.True(In(P.levelselPanle));
		// Level 3 is locked, so the level is not saved and stays 0.
		Assert.Equal(0, GameData.Level());
		Go("OnMessagUnlockClose");
		Assert.False(P.UnlockLevelMessagePanel.activeSelf);
		GameData.UnLockLevel(3);
		Go("OnLevelSelect 3");
		Assert.True(In(P.traintitle));
		Assert.Equal(3, GameData.Level());
		Assert.Equal(1, GameData.GetMode());
		Assert.Empty(EngineLoop.Errors);
	}

	// browse trains; buy with dollars -> unlock message
	[Fact]
	public void BrowsesTrainsAndBuysOneWithDollars()
	{
		Player.Start("Pages");
		// 2500 dollars minus the 2000 price shown for train 2 leaves the 500 checked below.
		GameData.SetDollar(2500);
		Go("OnPlayBtn", "OnLevelSelect 1", "OnNextTrain");
		string shown = Player.Run("show");
		Assert.Contains(" Train2, Wheels2, TrainTitle2, ", shown);
		Assert.Contains(" buyContent", shown);
		Assert.Contains("trainPriceTxt: 2000", shown);
		Go("OnBuyTrain");
		Assert.True(GameData.IsTrainUnlock(2));
		Assert.Equal(500, GameData.GetTotalDollar());
		Assert.Equal("500", P.dollarTxt.text);
		Assert.False(P.buyContent._transform.gameObject.activeSelf);
		Assert.True(P.messageUnlockPanel.gameObject.activeSelf);
		Assert.Equal("Congratulation you have unlock Blue Moon Train", P.messageUnlockPanel.msg.text);
		Go("OnMessageUnlockPanelClose", "OnPreviousTrain");
		Assert.False(P.messageUnlockPanel.gameObject.activeSelf);
		shown = Player.Run("show");
		Assert.Contains(" Train1, Wheels1, TrainTitle1, ", shown);
		Assert.DoesNotContain("buyContent", shown);
		Assert.Empty(EngineLoop.Errors);
	}

	// unlock all levels for 20 gems; each LevelLocker shows its lock only while its level is locked, and refreshes
	[Fact]
	public void UnlocksAllLevelsForGemsAndTheLocksRefresh()
	{
		Player.Start("Pages");
		// 25 gems minus the 20 that unlock all levels leaves 5.
		GameData.SetGems(25);
		Go("OnPlayBtn", "OnNextSet");
		Assert.True(Locked(11) && Locked(20));
		Go("OnPreviousSet");
		Assert.False(Locked(1));
		Assert.True(Locked(2) && Locked(10));
		Go("OnLevelSelect 5", "OnUnlockLevelByGems");
		Assert.Equal(5, GameData.GetTotalGems());
		Assert.Equal("5", P.gemsTxt.text);
		Assert.True(GameData.IsLevelUnLock(20));
		Assert.False(P.UnlockLevelMessagePanel.activeSelf);
		Assert.Equal("Congratulation you have unlock all levels", P.messageUnlockPanel.msg.text);
		Assert.False(Locked(2) || Locked(10));
		Go("OnNextSet");
		Assert.False(Locked(11) || Locked(20));
		Assert.Empty(EngineLoop.Errors);
	}

	// 20- and 200-gem packs go to billing, unpaid grants nothing, a paid pack adds its gems; 200 dollars for 5 gems
	[Fact]
	public void GemPacksGoToBillingAndGemsBuyDollars()
	{
		Player.Start("Pages");
		Go("OnPlayBtn", "OnStoreClick", "On20GemPack", "On200GemPack");
		// The packs only send product ids 1 and 2 to billing, and the gem total stays 0 until the
		// purchase callback arrives.
		Assert.Equal(new[] { 1, 2 }, JInApp.instance.requested);
		Assert.Equal(0, GameData.GetTotalGems());
		JAllCalls.instance.CallBackItemPurchased(1);
		Assert.Equal(20, GameData.GetTotalGems());
		Assert.Equal("20", P.gemsTxt.text);
		JAllCalls.instance.CallBackItemPurchased(2);
		// 20 from pack 1, plus 200 from pack 2, gives 220.
		Assert.Equal(220, GameData.GetTotalGems());
		Go("TwoHundredCoinsBuy");
		// 220 minus 5 gems is 215, and those 5 gems add 200 dollars.
		Assert.Equal(215, GameData.GetTotalGems());
		Assert.Equal(200, GameData.GetTotalDollar());
		Assert.Equal("200", P.dollarTxt.text);
		Assert.Equal("Awesome!\nYou are RICH now", P.messageUnlockPanel.msg.text);
		Assert.Empty(EngineLoop.Errors);
	}

	// Rules: too few gems (unlock all levels -> store, 200 dollars -> nothing); too few dollars for a train -> store
	[Fact]
	public void TooFewGemsOrDollarsTakeNothing()
	{
		Player.Start("Pages");
		// Both balances are one short: 4 gems against the price of 5 and 20, and 1999 dollars
		// against 2000.
		GameData.SetGems(4);
		GameData.SetDollar(1999);
		Go("OnPlayBtn", "OnLevelSelect 2", "OnUnlockLevelByGems");
		Assert.False(P.UnlockLevelMessagePanel.activeSelf);
		Assert.True(In(P.titleStore));
		Assert.False(GameData.IsLevelUnLock(2));
		Go("TwoHundredCoinsBuy");
		Assert.Equal(4, GameData.GetTotalGems());
		Assert.False(P.messageUnlockPanel.gameObject.activeSelf);
		Go("OnStoreBack", "OnLevelSelect 1", "OnNextTrain", "OnBuyTrain");
		Assert.True(In(P.titleStore));
		Assert.False(GameData.IsTrainUnlock(2));
		Assert.Equal(1999, GameData.GetTotalDollar());
		Assert.Empty(EngineLoop.Errors);
	}

	// play -> loading dots -> InGame; ghost mode -> TutorialGhost in mode 0
	[Fact]
	public void PlaysThroughLoadingDotsOrInGhostMode()
	{
		Player.Start("Pages");
		GameData.UnlockTrain(2);
		Go("OnPlayBtn", "OnLevelSelect 1", "OnNextTrain", "OnPlayGame");
		Assert.True(P.loadingPage.activeSelf);
		// The loading label shows between one and five dots and nothing else.
		Assert.Matches(@"^\.{1,5}$", P.loadingDot.text);
		Assert.Equal(2, GameData.GetCurrentTrainNo());
		// The 2.5 s wait returns the host output, which must report that InGame has loaded.
		Assert.Contains("loaded scene InGame", Session.Run("wait 2.5"));
		Assert.True(GameObject.Find("Train2").activeInHierarchy);
		// Player.Start is called again so the ghost-mode check begins from a fresh menu; mode is
		// set to 1 first so that the switch to 0 shows up.
		Player.Start("Pages");
		GameData.SetMode(1);
		Go("OnPlayModeZero");
		Assert.Equal("TutorialGhost", EngineLoop.ActiveScene);
		Assert.Equal(0, GameData.GetMode());
		Assert.Empty(EngineLoop.Errors);
	}

	// exit page by Escape or button; quit
	[Fact]
	public void ExitPageByEscapeOrButtonAndQuit()
	{
		Player.Start("Pages");
		// Escape opens the exit page together with the more-games exit page, and a second Escape
		// closes both.
		Session.Run("escape");
		Assert.True(P.exitPage.activeSelf);
		Assert.True(JMoreGamesManager.instance.exit1Page.activeSelf);
		Session.Run("escape");
		Assert.False(P.exitPage.activeSelf || JMoreGamesManager.instance.exit1Page.activeSelf);
		Go("OnExitPage");
		Assert.True(P.exitPage.activeSelf);
		Go("OnExitPage");
		Assert.False(P.exitPage.activeSelf);
		// The exit page is opened again before OnQuit.
		Go("OnExitPage", "OnQuit");
		Assert.True(EngineLoop.QuitRequested);
		Assert.Empty(EngineLoop.Errors);
	}

	// The menu's big house ad goes through JAllCalls.ShowBigAd on the first menu visit and every third after
	[Fact]
	public void MenuVisitsShowTheBigAd()
	{
		Player.Start("Pages");
		Assert.True(JMoreGamesManager.instance.bigAdPage.activeSelf);
		Session.Run("JMoreGamesManager.HideAll");
		// Starting the scene is visit 1. The two returns here are visits 2 and 3, so the ad stays
		// hidden.
		Go("OnPlayBtn", "OnLevelSelectionBack", "OnPlayBtn", "OnLevelSelectionBack", "OnPlayBtn");
		Assert.False(JMoreGamesManager.instance.bigAdPage.activeSelf);
		// This return is visit 4, the third after the first, so the ad shows again.
		Go("OnLevelSelectionBack");
		Assert.True(JMoreGamesManager.instance.bigAdPage.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}
}
