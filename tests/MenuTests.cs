using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The Menu scene's jobs (Menu, LevelButton, MusicOnOff, SoundOnOff). Menu takes clicks at least 0.55 s apart: hence the waits.
public class MenuTests
{
	static Menu M { get { return Menu.instance; } }
	/// <summary>
	/// Counts the click-sound copies Menu spawns.
	/// </summary>
	static int Clicks { get { return EngineLoop.SceneObjects().Count(g => g.name == "Click(Clone)"); } }
	/// <summary>
	/// Rewarded videos are counted over every ad network, so the count holds whichever network
	/// serves.
	/// </summary>
	static int Videos { get { return JUnityAds.instance.shown.Concat(JGoogleAds.instance.shown).Concat(AppLovin.Shown).Count(s => s == "rewarded"); } }
	static float X(GameObject panel) { return panel.transform.localPosition.x; }

	// A fresh run: menu -> level selection -> level 1's train selection.
	static void ToTrains()
	{
		Player.Start("Menu");
		// Each wait clears Menu's 0.55 s click gap.
		Session.Run("wait 1", "Menu.OnPlay", "wait 1", "tap Level1Play", "wait 1");
	}

	// open the menu: coins, music from the saved setting; big ad on the first visit and from the fifth, the menu page's ad between
	[Fact]
	public void OpeningTheMenuShowsCoinsSetsMusicAndTheAdvanceAd()
	{
		Player.Start("Menu");
		// The big ad shows on the first visit.
		Assert.True(JMoreGamesManager.instance.bigAdPage.activeSelf);
		GameData.SetCoins(1234);
		// With the music check flag set, the saved Off applies on later menu loads, giving volume
		// 0.
		PlayerPrefs.SetInt("OneTimeMusicCheck", 1);
		PlayerPrefs.SetString("Music", "Off");
		for (int visit = 2; visit <= 5; visit++) {
			Session.Run("JMoreGamesManager.HideAll", visit == 2 ? "wait 20" : "wait 1");
			int ads = JGoogleAds.instance.shown.Count;
			SceneManager.LoadScene("Menu");
			Session.Run("wait 1");
			// Of visits 2 to 5, only the fifth shows the big ad.
			Assert.True((visit == 5) == JMoreGamesManager.instance.bigAdPage.activeSelf, "visit " + visit);
			if (visit == 2)
				Assert.Equal(new[] { "interstitial" }, JGoogleAds.instance.shown.Skip(ads));	// the menu page's network: Admob
		}
		Assert.Equal("1234", M.coins.text);
		Assert.Equal(0, M.GetComponent<AudioSource>().volume);
		Assert.Empty(EngineLoop.Errors);
	}

	// settings: music off and on (Menu's music follows); the click sound only while sound is on
	[Fact]
	public void SettingsSwitchMusicAndClickSound()
	{
		Player.Start("Menu");
		Session.Run("wait 1", "Menu.OnSettingsClick", "wait 1", "MusicOnOff.SwitchMusic");
		Assert.Equal(0, M.GetComponent<AudioSource>().volume);
		Session.Run("MusicOnOff.SwitchMusic");
		Assert.Equal(1, M.GetComponent<AudioSource>().volume);
		// So far only the music switch has clicked, giving one click sound.
		Assert.Equal(1, Clicks);
		// With sound off, the back click adds none. Once sound is back on, the next click counts.
		Session.Run("SoundOnOff.SwitchSound", "Menu.OnBack", "wait 1", "Menu.OnSettingsClick", "wait 1");
		Assert.Equal(1, Clicks);
		Session.Run("SoundOnOff.SwitchSound", "Menu.OnBack");
		Assert.Equal(2, Clicks);
		Assert.Empty(EngineLoop.Errors);
	}

	// level selection: buttons show locked/unlocked (level 1 always open); an unlocked level opens train selection
	[Fact]
	public void LevelButtonsShowLocksAndAnUnlockedLevelOpensTrains()
	{
		Player.Start("Menu");
		GameData.UnLockLevel(3);
		Session.Run("wait 1", "Menu.OnPlay", "wait 1");
		Assert.NotNull(GameObject.Find("Level1Play"));
		Assert.Null(GameObject.Find("Level1Lock"));
		Assert.NotNull(GameObject.Find("Level2Lock"));
		Assert.Null(GameObject.Find("Level2Play"));
		Assert.NotNull(GameObject.Find("Level3Play"));
		Session.Run("tap Level3Play", "wait 1");
		Assert.Equal(3, GameData.Level());
		// Level selection moves to x 1024 when train selection opens. Its shown place is 0.
		Assert.Equal(1024, X(M.panel_LS));
		Assert.Equal(": 100 KMPH", M.trainspeedTxt.text);
		Assert.Empty(EngineLoop.Errors);
	}

	// train selection: next/previous show speed, gauge, handling, price and lock; Train2 asks for Google sign-in
	[Fact]
	public void NextAndPreviousShowEachTrain()
	{
		ToTrains();
		Assert.Equal(new[] { ": 100 KMPH", ": 120 MM", ": Low" }, new[] { M.trainspeedTxt.text, M.trainGuageTxt.text, M.trainHandlingTxt.text });
		Assert.True(M.train_UnlockBtn.activeSelf);
		Assert.False(M.train_LockButton.activeSelf);
		// Train2 unlocks by Google sign-in, so neither the unlock nor the lock button shows.
		Session.Run("Menu.OnNextTrain", "wait 1");
		Assert.Equal(": 80 MM", M.trainGuageTxt.text);
		Assert.True(M.signInGoogle.activeSelf);
		Assert.False(M.train_UnlockBtn.activeSelf || M.train_LockButton.activeSelf);
		Session.Run("Menu.OnNextTrain", "wait 1");
		Assert.Equal(new[] { ": 140 KMPH", ": 140 MM", ": Average", "3000" },
			new[] { M.trainspeedTxt.text, M.trainGuageTxt.text, M.trainHandlingTxt.text, M.trainPriceTxt.text });
		Assert.True(M.train_LockButton.activeSelf);
		Assert.False(M.signInGoogle.activeSelf);
		Session.Run("Menu.OnPreTrain", "wait 1");
		Assert.Equal(": 120 KMPH", M.trainspeedTxt.text);
		Assert.True(M.signInGoogle.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}

	// buy a train with coins: unlocked, coins taken, success popup
	[Fact]
	public void BuyingATrainTakesCoinsAndUnlocksIt()
	{
		ToTrains();
		GameData.SetCoins(5000);
		// Train3 costs 3000, so 5000 leaves 2000.
		Session.Run("Menu.OnNextTrain", "wait 1", "Menu.OnNextTrain", "wait 1", "Menu.OnTrainBuy");
		Assert.True(GameData.IsTrainUnlock(3));
		Assert.Equal(2000, GameData.GetCoins());
		Assert.Equal("2000", M.coins.text);
		Assert.True(M.page_successUnlockTrain.activeSelf);
		Assert.True(M.train_UnlockBtn.activeSelf);
		Assert.False(M.train_LockButton.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}

	// select the train: the loading bar fills, then InGame with that train and its speed saved
	[Fact]
	public void SelectingATrainFillsTheBarAndLoadsInGame()
	{
		ToTrains();
		GameData.UnlockTrain(3);
		// After selecting, the bar is between 0.1 and 0.5 at 2 s and between 0.8 and 1 at 4 s.
		// InGame is active by 5 s.
		Session.Run("Menu.OnNextTrain", "wait 1", "Menu.OnNextTrain", "wait 1", "Menu.OnTrainSelect", "wait 2");
		Assert.True(M.loadingObj.activeSelf);
		float fill = M.loadingImage.fillAmount;
		Session.Run("wait 2");
		Assert.InRange(fill, 0.1f, 0.5f);
		Assert.InRange(M.loadingImage.fillAmount, 0.8f, 1f);
		Session.Run("wait 1");
		Assert.Equal("InGame", EngineLoop.ActiveScene);
		Assert.Equal(3, GameData.GetCurrentTrainNo());
		Assert.Equal(140, GameData.GetTrainSpeed(3));
		Assert.NotNull(GameObject.Find("Train3"));
		Assert.Empty(EngineLoop.Errors);
	}

	// Google sign-in unlocks Train2 once, with the success popup and the sign-out face; sign-out gives the sign-in face
	[Fact]
	public void GoogleSignInUnlocksTrain2Once()
	{
		ToTrains();
		Session.Run("Menu.OnNextTrain", "wait 1", "Menu.OnSignIn");
		Assert.True(GameData.IsTrainUnlock(2));
		Assert.True(M.train_UnlockBtn.activeSelf);
		Assert.False(M.signInGoogle.activeSelf);
		Assert.True(M.page_successUnlockTrain.activeSelf);
		Assert.Same(M.signOutSprite, M.signIn.sprite);
		// The second sign-in press signs out. The third signs in again with no second unlock
		// popup.
		Session.Run("Menu.HidePopUp page_successUnlockTrain", "Menu.OnSignIn");
		Assert.Same(M.signInSprite, M.signIn.sprite);
		Session.Run("Menu.OnSignIn");
		Assert.Same(M.signOutSprite, M.signIn.sprite);
		Assert.False(M.page_successUnlockTrain.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}

	// rewarded videos: unlock the clicked locked level; +500; +1000; three in a row +1500; five in a row +4000
	[Fact]
	public void RewardedVideosUnlockTheLevelAndGiveCoins()
	{
		Player.Start("Menu");
		// Watching after tapping a locked level unlocks that level.
		Session.Run("wait 1", "Menu.OnPlay", "wait 1", "tap Level4Lock", "Menu.OnWatchToUnlockLevel");
		Assert.True(GameData.IsLevelUnLock(4));
		Assert.False(M.page_levelislock.activeSelf);
		Assert.True(M.page_successUnlockLevel.activeSelf);
		Assert.NotNull(GameObject.Find("Level4Play"));
		Session.Run("Menu.OnWatchToGetCoins");
		Assert.Equal(500, GameData.GetCoins());
		Session.Run("Menu.WatchToGet1000");
		Assert.Equal(1500, GameData.GetCoins());
		int videos = Videos;
		// Three videos give +1500 (1500 to 3000), and five more give +4000 (7000).
		Session.Run("Menu.ContinousWatch3Time");
		Assert.Equal(videos + 3, Videos);
		Assert.Equal(3000, GameData.GetCoins());
		Assert.Equal("3000", M.coins.text);
		Assert.True(M.page_successGetCoins.activeSelf);
		Session.Run("Menu.ContinousWatch5Time");
		Assert.Equal(videos + 8, Videos);
		Assert.Equal(7000, GameData.GetCoins());
		Assert.Empty(EngineLoop.Errors);
	}

	// Facebook like: back in the game after 8 s -> +1000 coins and the popup
	[Fact]
	public void FacebookLikeRewardsAReturnAfterEightSeconds()
	{
		Player.Start("Menu");
		// Being away 8 s between focus loss and return counts as a like.
		Session.Run("wait 1", "Menu.OnFbLike", "focus off", "wait 8", "focus on");
		Assert.Contains("https://www.facebook.com/example-page/", EngineLoop.OpenedUrls);
		Assert.Equal(1000, GameData.GetCoins());
		Assert.Equal("1000", M.coins.text);
		Assert.True(M.page_successGetCoins.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}

	// back key and back button: train selection -> level selection -> menu; settings -> menu; exit popup; quit
	[Fact]
	public void BackWalksThePagesToTheExitPopupAndQuits()
	{
		ToTrains();
		// Escape on train selection goes back a page: features move to 500 and levels to 0.
		Session.Run("escape", "wait 1");
		Assert.Equal(500, X(M.featurePanel_TS));
		Assert.Equal(0, X(M.panel_LS));
		Session.Run("Menu.OnBack", "wait 1.5");
		Assert.Equal(1024, X(M.panel_LS));
		Assert.Equal(0, X(M.playBtn));
		Session.Run("Menu.OnSettingsClick", "wait 1", "escape", "wait 1");
		// Escape from settings moves it to -750. A further escape opens the exit popup.
		Assert.Equal(-750, X(M.settingsObj));
		Assert.False(M.page_exit.activeSelf);
		Session.Run("escape", "wait 1");
		Assert.True(M.page_exit.activeSelf);
		Session.Run("Menu.OnBack", "wait 1");
		Assert.False(M.page_exit.activeSelf);
		// Quitting leaves the exit popup up and requests the quit.
		Session.Run("escape", "wait 1", "Menu.OnExitGame");
		Assert.True(M.page_exit.activeSelf);
		Assert.True(EngineLoop.QuitRequested);
		Assert.Empty(EngineLoop.Errors);
	}

	// the store opens and goes back to the page it came from
	[Fact]
	public void StoreGoesBackToThePageItCameFrom()
	{
		ToTrains();
		// Opened from train selection, back restores the features at 0 and scale 0 hides the
		// store.
		Session.Run("Menu.OnShop", "wait 1");
		Assert.Equal(500, X(M.featurePanel_TS));
		Session.Run("Menu.OnBack", "wait 1");
		Assert.Equal(0, M.panelT_Store.transform.localScale.x);
		Assert.Equal(0, X(M.featurePanel_TS));
		// Opened from level selection, back returns levels to x 0.
		Session.Run("escape", "wait 1", "Menu.OnShop", "wait 1");
		Assert.Equal(1, M.panelT_Store.transform.localScale.x);
		Assert.Equal(1024, X(M.panel_LS));
		Session.Run("Menu.OnBack", "wait 1");
		Assert.Equal(0, M.panelT_Store.transform.localScale.x);
		Assert.Equal(0, X(M.panel_LS));
		Assert.Empty(EngineLoop.Errors);
	}

	// rate, share (the first signs in to Facebook, the next posts), more games, leaderboard, achievements
	[Fact]
	public void RateShareMoreGamesAndGoogleBoards()
	{
		Player.Start("Menu");
		// The first share signs in to Facebook without posting. The next one posts.
		Session.Run("wait 1", "Menu.OnRate", "Menu.OnShare", "wait 0.2");
		Assert.Contains("market://details?id=com.example.indiantraindrivesimulator", EngineLoop.OpenedUrls);
		Assert.True(SPFacebook.Instance.IsLoggedIn);
		Assert.Empty(SPFacebook.Instance.posts);
		Session.Run("Menu.OnShare", "wait 0.2");
		Assert.Single(SPFacebook.Instance.posts);
		Session.Run("Menu.OnMoreGames");
		Assert.True(JMoreGamesManager.instance.moreGameAlert.activeSelf);
		// After signing in, both boards open in this order.
		Session.Run("Menu.OnSignIn", "Menu.OnLeaderBoard", "Menu.OnAchievements");
		Assert.Equal(new[] { "leaderboard", "achievements" }, JGoogleServices.instance.shown);
		Assert.Empty(EngineLoop.Errors);
	}

	// Rules: a locked level gives its popup, not train selection; clicks under 0.55 s apart are dropped;
	// too few coins give the need-coins popup; a Facebook like back in under 8 s gives nothing
	[Fact]
	public void LockedLevelQuickClicksTooFewCoinsAndAnEarlyReturn()
	{
		Player.Start("Menu");
		GameData.SetCoins(100);
		// Tapping locked level 2 shows its popup. The train texts stay empty and level selection
		// stays at 0.
		Session.Run("wait 1", "Menu.OnPlay", "wait 1", "tap Level2Lock", "wait 1");
		Assert.True(M.page_levelislock.activeSelf);
		Assert.Equal(string.Empty, M.trainspeedTxt.text);
		Assert.Equal(0, X(M.panel_LS));
		// The second quick OnNextTrain is dropped, so this is Train2's 120, not Train3's 140.
		Session.Run("tap Level1Play", "wait 1", "Menu.OnNextTrain", "Menu.OnNextTrain", "wait 1");
		Assert.Equal(": 120 KMPH", M.trainspeedTxt.text);
		// 100 coins is short of Train3's 3000.
		Session.Run("Menu.OnNextTrain", "wait 1", "Menu.OnTrainBuy");
		Assert.True(M.page_needCoins.activeSelf);
		Assert.False(GameData.IsTrainUnlock(3));
		// Being away 7 s gives nothing, and a second short absence does not add to it.
		Session.Run("Menu.OnFbLike", "focus off", "wait 7", "focus on", "wait 2", "focus off", "focus on");
		Assert.Equal(100, GameData.GetCoins());
		Assert.False(M.page_successGetCoins.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}
}
