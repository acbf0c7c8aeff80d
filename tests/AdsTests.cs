using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class AdsTests
{
	/// <summary>
	/// The store link prefix that the house-ad URLs share; the tests strip it to compare game
	/// names.
	/// </summary>
	const string Store = "https://play.google.com/store/apps/details?id=com.example.";

	static MoreGameIcon[] Icons()
	{
		JMoreGamesManager m = JMoreGamesManager.instance;
		return new[] { m.featureGameIcon, m.exit1GameIcon, m.bigAdIcon }.Concat(m.moreGamesIcon).Concat(m.exit2GameIcon).ToArray();
	}

	static void Start()
	{
		Player.Start("Menu");
		// The tests below rely on the served config having filled every house-ad icon.
		Assert.True(Icons().All(i => i.url != "") && JMoreGamesManager.instance.smallAdIcon.url != "");
	}

	// The config server answers `xml` (null: no answer, the device is offline): Player.Start has set JAds.xmlUrl and
	// JAdController read it on the first frame, so the test points it at its own file, drops the services object and
	// loads Menu: the host builds services anew.
	static void Answer(string xml)
	{
		string file = Path.Combine(Path.GetTempPath(), "ads-answer.xml");
		// With no file, the file URL fails to load, as it would on an offline device.
		if (xml == null)
			File.Delete(file);
		else
			File.WriteAllText(file, xml);
		JAds.xmlUrl = new Uri(file).AbsoluteUri;
		Object.Destroy(JAllCalls.instance.gameObject);
		SceneManager.LoadScene("Menu");
		// 0.1 s gives the new JAdController time to read the URL; whichever config results, server
		// or default, must name a menu ad.
		Player.Run("wait 0.1");
		Assert.True(Object.FindObjectOfType<JAdController>().serverXml.whichAdsOnPage.menu != "");
	}

	// The network that showed an interstitial or video while `show` ran.
	static string Network(Action show)
	{
		// Counts taken before and after. Two networks showing at once concatenate their names,
		// e.g. "GoogleAppLovin", so the test would catch it.
		int g = JGoogleAds.instance.shown.Count, a = AppLovin.Shown.Count, u = JUnityAds.instance.shown.Count;
		show();
		return (JGoogleAds.instance.shown.Count > g ? "Google" : "") + (AppLovin.Shown.Count > a ? "AppLovin" : "")
			+ (JUnityAds.instance.shown.Count > u ? "Unity" : "");
	}

	static string On()
	{
		JMoreGamesManager m = JMoreGamesManager.instance;
		// Names of the active house-ad pages separated by spaces; "hidden" is appended when the ad
		// canvas is disabled.
		return string.Join(" ", new[] { m.moreGameAlert, m.moregamePage, m.exit1Page, m.exit2Page, m.bigAdPage, m.smallAdBanner }
			.Where(p => p.activeInHierarchy).Select(p => p.name)) + (m.adCanvas.enabled ? "" : "hidden");
	}

	// ad config: the server's XML sets the house-ad icons and links; an answer without ServerXML, a malformed one or
	// none (offline) -> the default XML
	[Fact]
	public void ServerConfigSetsHouseAdsAndAnAnswerWithoutItFallsBackToTheDefault()
	{
		Start();
		Assert.Equal("busdrive truckdrive cardrive busdrive truckdrive cardrive busdrive truckdrive cardrive",
			string.Join(" ", Icons().Select(i => i.adImage.sprite != null ? i.url.Replace(Store, "") : "none")));
		Assert.StartsWith(Store, JMoreGamesManager.instance.smallAdIcon.url);

		// Non-XML, truncated XML and no answer at all must each give the default config.
		foreach (string answer in new[] { "<html>offline</html>", "<ServerXML><adsController><canShowAds>1", null }) {
			Answer(answer);
			Assert.All(Icons(), i => Assert.Equal("", i.url));	// the default shows no more games
			// 20 s clears the interstitial gap so that the page ad is not held back.
			Player.Run("wait 20");	// its pages still show ads: level selection -> AppLovin
			Assert.Equal("AppLovin", Network(() => Session.Run("Menu.OnPlay", "wait 2")));
		}
		JAllCalls.instance.ShowMoreGamesConfirm();
		Assert.Equal(JAds.moreGameUrlAndroid, EngineLoop.OpenedUrls.Last());
		Assert.Empty(EngineLoop.Errors);
	}

	// page ads: a page's ad reaches the network the config names, no more often than the interstitial gap (20 s)
	[Fact]
	public void PageAdsReachTheirNetworkNoMoreOftenThanTheGap()
	{
		Start();
		Player.Run("wait 20");
		Assert.Equal("AppLovin", Network(() => Session.Run("Menu.OnPlay", "wait 2")));	// level selection
		Assert.Equal("", Network(() => Session.Run("escape", "wait 1", "Menu.OnShop", "wait 2")));	// store, within the gap
		Player.Run("wait 20");
		Assert.Equal("Google", Network(() => Session.Run("escape", "wait 1", "Menu.OnShop", "wait 2")));	// store: Admob
		Assert.Empty(EngineLoop.Errors);
	}

	// Each page name the callers (Menu, PagesController, GameManager) send reaches the network of its page in the config
	[Fact]
	public void EachCallersPageNameReachesItsNetwork()
	{
		Start();
		string[] pages = { "levelcom", "levelfail", "gamewin", "levelsel", "levelpas", "Menu", "menu", "storepage", "upgradepage" };
		Assert.Equal("levelcom Google, levelfail Unity, gamewin AppLovin, levelsel AppLovin, levelpas Google, Menu Google, "
			+ "menu Google, storepage Google, upgradepage AppLovin", string.Join(", ", pages.Select(p => p + " " + Network(() => {
				// Each page first waits out the gap, so one page's ad cannot block the next.
				Player.Run("wait 20");
				JAllCalls.instance.ShowAdAt(p, 0, 0);
			}))));
		Assert.Empty(EngineLoop.Errors);
	}

	// house-ad pages: more games alert and page, exit 1 and 2, big ad, banner; an icon opens its game; hide all
	[Fact]
	public void HouseAdPagesShowOneAtATimeAndOpenTheirGames()
	{
		Start();
		Player.Run("Menu.OnMoreGames");
		Assert.Equal("moreGameAlert", On());
		JAllCalls.instance.ShowMoreGamesConfirm();
		Assert.Equal("moregamePage", On());
		Player.Run("tap MoreGame3");
		Assert.Equal(Store + "cardrive", EngineLoop.OpenedUrls.Last());
		Session.Run("wait 1", "escape");	// the menu's exit popup
		Assert.Equal("exit1Page", On());
		Player.Run("tap Exit1Game");
		Assert.Equal(Store + "truckdrive", EngineLoop.OpenedUrls.Last());
		JAllCalls.instance.ShowExitMoreGame2();
		Assert.Equal("exit2Page", On());
		JAllCalls.instance.ShowBigAd();
		Assert.Equal("bigAdPage", On());
		JAllCalls.instance.ShowBannerAd();
		Assert.Equal("smallAdBanner", On());
		JAllCalls.instance.HideAllHouseAds();
		Assert.Equal("hidden", On());
		Assert.Empty(EngineLoop.Errors);
	}

	// interstitials Google -> AppLovin -> Unity; rewarded Unity -> AppLovin -> Google, each reward reaching Menu
	[Fact]
	public void InterstitialsAndRewardedVideosGoThroughTheNetworksInOrder()
	{
		Start();
		Player.Run("wait 1");
		// With fill off now, each network keeps only the ad it loaded at start, so each shows once
		// and the fourth call finds none.
		JGoogleAds.instance.hasFill = AppLovin.hasFill = JUnityAds.instance.hasFill = false;	// one ad each, loaded
		string[] order = { "Google", "AppLovin", "Unity", "" };
		Assert.Equal(order, order.Select(_ => Network(() => JAllCalls.instance.ShowInterestitial())).ToArray());
		Assert.Equal(new[] { "Unity", "AppLovin", "Google", "" },
			order.Select(_ => Network(() => Session.Run("Menu.OnWatchToGetCoins", "wait 0.1"))).ToArray());
		Assert.Equal(1500, GameData.GetCoins());
		Assert.Empty(EngineLoop.Errors);
	}

	// AppLovin: a failed load loads again (interstitial and rewarded), and so does a hidden ad
	[Fact]
	public void AppLovinLoadsAgainWhenALoadFailsOrAnAdIsHidden()
	{
		Player.Start("Menu");
		AppLovin.hasFill = false;
		// These use up the ads loaded at start while fill is off, so the next two calls find
		// nothing ready.
		JAllCalls.instance.ShowApplovinInterestitial();	// the ads loaded at start
		JAllCalls.instance.ShowApplovinRewardedVideo();
		Player.Run("wait 1");
		Assert.False(JAllCalls.instance.ShowApplovinInterestitial());
		Assert.False(JAllCalls.instance.ShowApplovinRewardedVideo());
		AppLovin.hasFill = true;
		// With fill back, the loads retried after the failures answer within 0.1 s.
		Player.Run("wait 0.1");
		// Two rounds: a shown ad must be followed by a new load for the second round to find one.
		for (int i = 0; i < 2; i++) {
			Assert.True(JAllCalls.instance.ShowApplovinInterestitial());
			Assert.True(JAllCalls.instance.ShowApplovinRewardedVideo());
			Player.Run("wait 0.1");
		}
		Assert.Equal(new[] { "interstitial", "rewarded", "interstitial", "rewarded", "interstitial", "rewarded" }, AppLovin.Shown);
		Assert.Empty(EngineLoop.Errors);
	}

	// Facebook: init, sign in, post from the menu's share, user data with its picture, friends, invite
	[Fact]
	public void FacebookSignsInPostsLoadsDataAndInvites()
	{
		Player.Start("Menu");
		Assert.True(SPFacebook.Instance.IsInited);
		JFacebook.instance.SignIn();
		Player.Run("wait 0.1");
		Assert.True(JAllCalls.instance.IsConnectedWithFacebook());
		Player.Run("Menu.OnShare");
		Assert.Equal(new[] { Store + "indiantraindrivesimulator" }, SPFacebook.Instance.posts);
		JFacebook.instance.LoadUserData();
		JFacebook.instance.LoadFriendsInfo(10);
		JFacebook.instance.InviteToPlayTheGame();
		Player.Run("wait 0.1");
		Assert.Equal("Player", SPFacebook.Instance.userInfo.Name);
		Assert.NotNull(JFacebook.instance._UserProfileImage);
		Assert.Equal(1f, Time.timeScale);	// the dialogs gave the game back
		Assert.Empty(EngineLoop.Errors);
	}

	// purchases: an item goes to billing, which answers unpaid; a paid answer reaches the store page
	[Fact]
	public void ItemPurchaseGoesToBillingWhichAnswersUnpaid()
	{
		Player.Start("Pages");
		// The 200-gem pack is billing item 2.
		Session.Run("PagesController.On200GemPack", "wait 1");
		Assert.Equal(new[] { 2 }, JInApp.instance.requested);
		Assert.Equal(0, GameData.GetTotalGems());
		// The store's paid answer, which Player refuses as a tap, is called directly.
		JAllCalls.instance.CallBackItemPurchased(2);
		Assert.Equal(200, GameData.GetTotalGems());
		Assert.Empty(EngineLoop.Errors);
	}

	// Rules: no-ads bought or ads off in the config (canShowAds 0) -> no page ad, no interstitial
	[Fact]
	public void NoAdsWhenNoAdsIsBoughtOrTheyAreOff()
	{
		foreach (bool bought in new[] { true, false }) {
			Start();
			if (bought)
				JAllCalls.instance.OnPurchaseNoAds();
			else
				Answer(File.ReadAllText(new Uri(JAds.xmlUrl).LocalPath).Replace("<canShowAds>1", "<canShowAds>0"));
			Player.Run("wait 20");
			Assert.Equal("", Network(() => {
				Session.Run("Menu.OnPlay", "wait 2");
				JAllCalls.instance.ShowInterestitial();
			}));
			Assert.Empty(EngineLoop.Errors);
		}
	}

	// Rules: sharing or loading user data before Facebook sign-in signs in first and posts or loads nothing until then
	[Fact]
	public void FacebookShareBeforeSignInSignsInFirst()
	{
		Player.Start("Menu");
		JFacebook.instance.LoadUserData();
		Player.Run("Menu.OnShare");
		Player.Run("wait 0.1");
		// The first share only signed in: nothing was posted, and the user data asked for before
		// sign-in was not loaded.
		Assert.Empty(SPFacebook.Instance.posts);
		Assert.Null(SPFacebook.Instance.userInfo);
		Assert.True(SPFacebook.Instance.IsLoggedIn);
		Player.Run("Menu.OnShare");
		Assert.Single(SPFacebook.Instance.posts);
		Assert.Empty(EngineLoop.Errors);
	}
}
