using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenFulcrum.Track;

// The InGame and TutorialGhost scenes: GameManager, TurnerHandler, SpeedControl, TutotorialController, gates, lights, tracks.
public class InGameTests
{
	static GameManager G => GameManager.instance;
	static TutotorialController Tut => TutotorialController.instance;
	static bool On(string name) => GameObject.Find(name) != null;
	static Track T(int n) => GameObject.Find("Track" + n).GetComponent<Track>();
	static string Cam() => GameObject.FindWithTag("TrainCam").transform.localPosition.ToString();
	/// <summary>
	/// Instantiated copies carry the "(Clone)" suffix, so this counts spawned copies and never the
	/// scene's own object.
	/// </summary>
	static int Clones(string name) => EngineLoop.SceneObjects().Count(go => go.name == name + "(Clone)");

	// level start -> the saved level's object and train, timer, speed limit, currency, XP and stops
	[Fact]
	public void LevelStartShowsTheSavedLevelAndTrain()
	{
		// Saved level 6 with train 2. The money is set after entering, so only the reload below
		// shows it.
		Session.InGame(6, 2);
		GameData.SetDollar(30);
		GameData.SetGems(4);
		SceneManager.LoadScene("InGame");	// the next visit, with money saved
		string shown = Session.Run("wait 1", "show");
		Assert.Contains(" Level6, Train2, Wheels2, ", shown);
		// Two minutes less the one-second wait.
		Assert.Equal("1:59", G.timerText.text);
		Assert.Equal("80", G.speedLimitText.text);
		Assert.Equal("30", G.inDollarTxt.text);
		Assert.Equal("4", G.inGesTxt.text);
		Assert.Equal("0", G.xpText.text);
		Assert.Equal("0/1", G.stopsText.text);
		Assert.Empty(EngineLoop.Errors);
	}

	// drive: speed slider -> speed text, train sound, over-the-limit warning, track speed
	[Fact]
	public void SpeedSliderDrivesTheTrain()
	{
		Session.InGame(3);
		// The speed text is the slider value times 6: 2 gives 12 and 12 gives 72.
		Session.Run("slider SpeedSlider 2");
		Assert.Equal("12", G.speedText.text);
		Assert.Equal(0.4f, G.trainSource.volume, 3);
		Assert.Equal(0, G.speedLimitText.GetComponent<Animator>().GetInteger("Index"));
		Session.Run("slider SpeedSlider 12");
		Assert.Equal("72", G.speedText.text);	// over the limit of 70
		Assert.Equal(Color.red, G.speedLimitText.color);
		Assert.Equal(1, G.speedLimitText.GetComponent<Animator>().GetInteger("Index"));
		Assert.Equal(12, T(1).speed);
		Assert.Equal(12, T(2).speed);
		PlayerPrefs.SetString("Music", "Off");
		Session.Run("slider SpeedSlider 3");
		Assert.Equal(0, G.trainSource.volume);
		// At 18 the train is back under the limit of 70, so the limit text turns white again.
		Assert.Equal(Color.white, G.speedLimitText.color);
		Assert.Empty(EngineLoop.Errors);
	}

	// speed-limit zones: under the limit to the zone's end -> +250 XP; over -> lost; a limit zone changes the limit
	[Fact]
	public void SpeedLimitZonesGiveOrLoseTheirPoints()
	{
		Session.InGame(3);
		// Slider 5 gives 30, under the zone's 40.
		Session.Run("slider SpeedSlider 5", "enter SpeedLimit", "wait 0.1");
		Assert.Equal("Speed Limit 40", G.messageTxt.text);
		Assert.Equal("40", G.speedLimitText.text);
		Session.Run("wait 4", "enter SpeedLimitEnd", "wait 0.1");
		Assert.Equal("You Gain 250XP", G.messageTxt.text);
		Assert.Equal("250", G.xpText.text);
		Assert.Equal("70", G.speedLimitText.text);
		// Slider 8 gives 48, over 40 inside the zone, so the zone's 250 XP is lost and leaving the
		// zone adds nothing.
		Session.Run("wait 3", "enter SpeedLimit", "slider SpeedSlider 8", "wait 4");
		Assert.Equal("You lose chance to get 250  points", G.messageTxt.text);
		Session.Run("enter SpeedLimitEnd", "wait 0.1");
		Assert.Equal("250", G.xpText.text);
		// A limit-change zone raises the limit to 80.
		Session.Run("enter SpeedLimitZone", "wait 0.1");
		Assert.Equal("Speed Limit Change", G.messageTxt.text);
		Assert.Equal("80", G.speedLimitText.text);
		Assert.Empty(EngineLoop.Errors);
	}

	// horn held 0.8 s or more during a horn message -> +100 XP; a short blow gives nothing
	[Fact]
	public void HornHeldDuringAHornMessageGivesPoints()
	{
		Session.InGame(3);
		// A 0.5 s press during the horn message is too short, so XP stays 0.
		Session.Run("enter Horn", "wait 0.1", "GameManager.Horn_OnPointerEnter", "wait 0.5", "GameManager.Horn_OnPointerExit");
		Assert.Equal("0", G.xpText.text);
		// The horn message still holds, and a 1 s press pays 100 XP on release.
		Session.Run("GameManager.Horn_OnPointerEnter", "wait 1");
		Assert.True(G.hornSource.isPlaying);
		Session.Run("GameManager.Horn_OnPointerExit");
		Assert.Equal("100", G.xpText.text);
		Assert.Empty(EngineLoop.Errors);
	}

	// camera switch, indication hand and brake hand messages
	[Fact]
	public void CameraAndHandMessages()
	{
		Session.InGame(3);
		Session.Run("enter SwitchCam", "wait 2.1");
		Assert.Equal("(3.37, 0.62, -4.56)", Cam());
		Session.Run("enter Indication", "enter Brake");
		Assert.True(On("hand") && On("brakeHande"));
		// Both hand messages are gone within 2.1 s.
		Session.Run("wait 2.1");
		Assert.False(On("hand") || On("brakeHande"));
		Assert.Empty(EngineLoop.Errors);
	}

	// junction: only the turner slider on the junction's side connects the next track, the crash object goes
	// and the speed is handed on; a later junction switches too
	[Fact]
	public void TurnerSliderSwitchesJunctions()
	{
		Session.InGame(3);
		// On the right-hand Junction, -1 and 0 leave Track1 on its default Track2, the crash
		// object in place and Track3 at speed 0.
		Session.Run("slider SpeedSlider 4", "slider TurnerSlider -1", "stay Junction 0.2", "slider TurnerSlider 0", "stay Junction 0.2");
		Assert.Equal(T(2), T(1).NextTrack);
		Assert.True(On("JunctionCrash"));
		Assert.Equal(0, T(3).speed);
		// Only 1 switches it. Track3 joins, the crash object goes and Track3 takes Track1's speed
		// of 4.
		Session.Run("slider TurnerSlider 1", "stay Junction 0.2");
		Assert.Equal(T(3), T(1).NextTrack);
		Assert.False(On("JunctionCrash"));
		Assert.Equal(4, T(1).speed);
		Assert.Equal(4, T(3).speed);
		// JunctionLeft defaults to Track4 and switches to Track5 on -1, the opposite side.
		Session.Run("exit Junction", "stay JunctionLeft 0.2");
		Assert.Equal(T(4), T(3).NextTrack);
		Session.Run("slider TurnerSlider -1", "stay JunctionLeft 0.2");
		Assert.Equal(T(5), T(3).NextTrack);
		Assert.False(On("JunctionLeftCrash"));
		Assert.Empty(EngineLoop.Errors);
	}

	// stop 3 s at the destination -> level complete: XP, stars, coins, next level, score, achievement
	[Fact]
	public void StoppingAtTheDestinationCompletesTheLevel()
	{
		Session.InGame(6);
		// The test signs in first. The posted score is the level's 100 XP.
		Session.Run("JAllCalls.SignInGoogle", "slider SpeedSlider 4", "enter Destination", "slider SpeedSlider 0", "stay Destination 2.5");
		// 2.5 s stopped is under the 3 s the destination needs.
		Assert.False(On("levelCompletePage"));
		Session.Run("stay Destination 1", "wait 0.5");
		Assert.True(On("levelCompletePage") && On("Star3"));
		Assert.Equal(": 100", G.currentXpPoint_Com.text);
		Assert.Equal(": 300", G.coinsEarnTxt_Com.text);
		// Coins start at 0, so earning 300 leaves 300.
		Assert.Equal(300, GameData.GetCoins());
		// Completing level 6 saves level 7 and unlocks it.
		Assert.Equal(7, GameData.Level());
		Assert.True(GameData.IsLevelUnLock(7));
		Assert.Equal(100, JGoogleServices.instance.lastScore);
		Assert.Contains(0, JGoogleServices.instance.achievements);
		Assert.Empty(EngineLoop.Errors);
	}

	// crash point -> carts stop, dummy colliders, camera moves, level failed, once however long the train stays
	[Fact]
	public void CrashPointFailsTheLevelOnce()
	{
		Session.InGame(3);
		Session.Run("slider SpeedSlider 5", "enter CrashPoint", "stay CrashPoint 1");
		Assert.False(G.trainAsQ.GetComponent<TrackCart>().enabled);
		Assert.True(On("bigCollider"));
		Assert.Null(Camera.main.transform.parent);
		// The failed page comes more than 1 s after the crash and by 2.5 s.
		Assert.False(On("levelFailedPage"));
		Session.Run("stay CrashPoint 1.5");
		Assert.True(On("levelFailedPage"));
		Assert.Equal("(2.07, 0.00, 13.03)", Cam());
		// Leaving, re-entering and staying must not crash a second time, so there is one
		// CrashSource copy.
		Session.Run("exit CrashPoint", "enter CrashPoint", "stay CrashPoint 3");
		Assert.Equal(1, Clones("CrashSource"));
		Assert.Empty(EngineLoop.Errors);
	}

	// timer runs out -> save-me page -> rewarded video: 30 s more; next time the window closes -> level failed
	[Fact]
	public void SaveMeGivesMoreTimeOrFails()
	{
		Session.InGame(6);
		// 121 s outlasts the two-minute timer. The save-me page opens and the speed drops to 0.
		Session.Run("slider SpeedSlider 4", "wait 121");
		Assert.True(G.saveObj.GetComponent<Animator>().GetBool("In"));
		Assert.Equal("00:00", G.timerText.text);
		Assert.Equal(0, G.speedSlider.value);
		Session.Run("GameManager.OnSaveByYes", "wait 1");
		Assert.Contains("rewarded", JUnityAds.instance.shown);
		Assert.False(G.saveObj.GetComponent<Animator>().GetBool("In"));
		// The video adds 30 s, which reads 0:28 after the 1 s wait.
		Assert.Equal("0:28", G.timerText.text);
		// The second run-out opens the page again. With no answer, the level fails within 3.5 s of
		// that.
		Session.Run("wait 30");
		Assert.True(G.saveObj.GetComponent<Animator>().GetBool("In"));
		Assert.False(On("levelFailedPage"));
		Session.Run("wait 3.5");
		Assert.True(On("levelFailedPage"));
		Assert.Empty(EngineLoop.Errors);
	}

	// pause/resume, retry reloads InGame, home goes to the menu
	[Fact]
	public void PauseRetryAndHome()
	{
		Session.InGame(6);
		// While paused, timeScale is 0, so the wait leaves the timer at 1:59.
		Session.Run("GameManager.OnPauseBtn", "wait 1");
		Assert.True(On("pausePage") && !On("pauseBtn"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("1:59", G.timerText.text);
		Session.Run("GameManager.OnPauseBtn");
		Assert.True(!On("pausePage") && On("pauseBtn"));
		Assert.Equal(1, AudioListener.volume);
		Session.Run("GameManager.OnPauseBtn", "GameManager.OnRetryPause", "wait 5.5");
		// Retry loads InGame again, so it appears twice after Splash and Menu.
		Assert.Equal(new[] { "Splash", "Menu", "InGame", "InGame" }, EngineLoop.SceneLoads);
		Assert.Equal(1, Time.timeScale);
		Session.Run("GameManager.OnPauseBtn", "GameManager.OnHome", "wait 5");
		Assert.Equal("Menu", EngineLoop.ActiveScene);
		Assert.Empty(EngineLoop.Errors);
	}

	// next goes to the menu; every fourth completion the rate panel: rate now, later, never; none once rated
	[Fact]
	public void NextAndTheRatePanel()
	{
		System.Action<int> complete = done => {
			Session.InGame(6);
			GameManager.rateCount = done;	// completions before, in this run
			Session.Run("enter Destination", "stay Destination 3.2", "GameManager.OnPlayLevelCom");
		};
		complete(0);
		Assert.False(On("RatePanel"));
		Session.Run("wait 5");
		Assert.Equal("Menu", EngineLoop.ActiveScene);
		// Three earlier completions make this the fourth, so the panel shows.
		complete(3);
		Assert.True(On("RatePanel"));
		Session.Run("GameManager.OnRateNow");
		Assert.Contains("market://details?id=com.example.railgame", EngineLoop.OpenedUrls);
		Assert.True(GameData.isRated());
		// After rating, Later still leads to the menu.
		Session.Run("GameManager.OnRateLater", "wait 5");
		Assert.Equal("Menu", EngineLoop.ActiveScene);
		complete(3);
		Session.Run("GameManager.OnNeverRate");
		Assert.False(On("RatePanel"));
		Assert.True(GameData.isRated());
		Session.Run("wait 5");
		Assert.Equal("Menu", EngineLoop.ActiveScene);
		// rated: the next fourth completion, in the same run, goes to the menu without the panel
		UnityEngine.SceneManagement.SceneManager.LoadScene("InGame");
		GameManager.rateCount = 3;
		Session.Run("wait 0.2", "enter Destination", "stay Destination 3.2", "GameManager.OnPlayLevelCom");
		Assert.False(On("RatePanel"));
		Session.Run("wait 5");
		Assert.Equal("Menu", EngineLoop.ActiveScene);
		Assert.Empty(EngineLoop.Errors);
	}

	// add carriages to the train
	[Fact]
	public void CarriagesJoinTheTrain()
	{
		Session.InGame(3);
		// Index 0 twice adds two carriages.
		Session.Run("GameManager.AddToTrain 0", "GameManager.AddToTrain 0");
		GameObject[] cars = EngineLoop.SceneObjects().Where(go => go.name == "Carriage(Clone)" && go.activeInHierarchy).ToArray();
		Assert.Equal(2, cars.Length);
		// The first car sits 3 units behind the engine and is jointed to it. The second is jointed
		// to the first and runs on Track1.
		Assert.Equal("(0.00, 0.00, -3.00)", cars[0].transform.position.ToString());
		Assert.Equal(G.trainAsQ.GetComponent<Rigidbody>(), cars[0].GetComponent<ConfigurableJoint>().connectedBody);
		Assert.Equal(cars[0].GetComponent<Rigidbody>(), cars[1].GetComponent<ConfigurableJoint>().connectedBody);
		Assert.Equal(T(1), cars[1].GetComponent<TrackCart>().CurrentTrack);
		Assert.Empty(EngineLoop.Errors);
	}

	// railway gate closes on its trigger (red lights blink, obstacle, crossing car moves) and reopens; the train gate opens
	[Fact]
	public void RailwayGatesCloseAndOpen()
	{
		Session.InGame(3);
		Assert.True(On("GateTrainObstacle") && On("GreenLight") && !On("RedLight"));
		// The gate is closed 0.6 s after its trigger.
		Session.Run("stay Gate 0.1", "wait 0.6");
		Assert.True(On("RedLight") && On("GateObstacle") && !On("GreenLight"));
		Assert.True(GameObject.Find("GateBarrier").GetComponent<Animator>().GetBool("Out"));
		LightBlinker red = GameObject.Find("RedLight").GetComponent<LightBlinker>();
		Assert.Equal(red.lightOn, red.GetComponent<MeshRenderer>().material.mainTexture);
		// The red light swaps textures after 0.5 s.
		Session.Run("wait 0.5");
		Assert.Equal(red.lightOff, red.GetComponent<MeshRenderer>().material.mainTexture);
		Assert.True(GameObject.Find("CrossingCar").transform.localPosition.z > 5);
		// About 8.6 s after the trigger the gate reopens and both obstacles go.
		Session.Run("wait 7.5");
		Assert.True(On("GreenLight") && !On("RedLight") && !On("GateObstacle") && !On("GateTrainObstacle"));
		Assert.Empty(EngineLoop.Errors);
	}

	// health falls -> red at 40% or less, level failed at 0
	[Fact]
	public void HealthRunsOut()
	{
		Session.InGame(3);
		// Each hit takes 0.1, so five leave 0.5 and the bar is still white.
		for (int i = 0; i < 5; i++)
			Session.Run("GameManager.ReduceHealth");
		Assert.Equal(Color.white, G.healthInt.color);
		// The sixth hit leaves 0.4, the red threshold.
		Session.Run("GameManager.ReduceHealth");
		Assert.Equal(0.4f, G.healthInt.fillAmount, 3);
		Assert.Equal(Color.red, G.healthInt.color);
		// Four more reach 0. The failed page comes after a short delay, not at once.
		for (int i = 0; i < 4; i++)
			Session.Run("GameManager.ReduceHealth");
		Assert.False(On("levelFailedPage"));
		Session.Run("wait 0.2");
		Assert.True(On("levelFailedPage"));
		Assert.Empty(EngineLoop.Errors);
	}

	// watch a video for 250 coins in game
	[Fact]
	public void VideoForCoins()
	{
		Session.InGame(3);
		Session.Run("GameManager.OnWatchToGetCoins");
		Assert.Equal(250, GameData.GetCoins());
		Assert.True(On("popUp"));
		Assert.Equal("Congratulations! You got 250 coins", GameObject.Find("popUpText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Empty(EngineLoop.Errors);
	}

	// level 1 tutorial: the slider is held while it talks; accelerate, brake, drive, stop at its help points -> complete
	[Fact]
	public void LevelOneTutorial()
	{
		Session.InGame(1);
		// The tutorial holds the slider while it talks, so moves are refused.
		Assert.Contains("refused", Session.Run("slider SpeedSlider 3"));
		Session.Run("wait 12.5");
		Assert.True(On("accelHelpAnim"));
		// Accelerating clears the accel help. Braking stays refused until the brake help appears.
		Session.Run("slider SpeedSlider 3");
		Assert.False(On("accelHelpAnim"));
		Assert.Contains("refused", Session.Run("slider SpeedSlider 0"));
		Session.Run("wait 14");
		Assert.True(On("breakHelpAnim"));
		Session.Run("slider SpeedSlider 0", "wait 9");
		Assert.Equal("I will meet you near the station", Tut.conversationText.text);
		Session.Run("slider SpeedSlider 4", "enter HelpFirstTimeBreak", "wait 6");
		Assert.Equal("Slow the train first", Tut.conversationText.text);
		Session.Run("enter HelpStopNow", "wait 2");
		Assert.Equal("Stop Now", Tut.conversationText.text);
		Assert.False(On("levelCompletePage"));
		Session.Run("slider SpeedSlider 0", "wait 9");
		Assert.True(On("levelCompletePage"));
		Assert.Equal(2, GameData.Level());
		Assert.Empty(EngineLoop.Errors);
	}

	// the other help points reach the tutorial: turns, brake, and a crash (told first on level 1); a help point sends
	// its own message, not a crash
	[Fact]
	public void HelpPointsReachTheTutorial()
	{
		Session.InGame(3);
		Session.Run("enter HelpReadyForRight", "wait 2");
		Assert.StartsWith("Be ready", Tut.conversationText.text);
		Session.Run("enter HelpRight", "enter HelpLeft", "enter HelpBreak");
		Assert.True(On("rightIndicationAnim") && On("leftIndicationAnim") && On("breakHelpAnim") && !On("panel"));
		Session.Run("enter HelpCrash", "wait 2.1");
		Assert.True(On("levelFailedPage"));
		Session.InGame(1);
		// On level 1 the crash is told first, so the failed page comes after 3 s and by 10 s.
		Session.Run("enter HelpCrash", "wait 3");
		Assert.False(On("levelFailedPage"));
		Session.Run("wait 7");
		Assert.True(On("levelFailedPage"));
		Session.InGame(3);
		// Sent directly, outside any trigger.
		GameObject.Find("HelpBreak").GetComponent<HelpPoint>().SendMessageToHelp();	// its message, not a crash
		Session.Run("wait 2.1");
		Assert.True(On("breakHelpAnim") && !On("levelFailedPage"));
		Assert.Empty(EngineLoop.Errors);
	}

	// ghost tutorial: talk, tap the ghost, final talk -> timer and ghosts; finish -> menu at level 1
	[Fact]
	public void GhostTutorial()
	{
		Player.Start("TutorialGhost");
		Session.Run("wait 31");
		Assert.Equal("Tap on the Ghost as indicated", Tut.conversationText.text);
		Assert.True(On("skeletonObj") && On("handObj"));
		Assert.Equal(0, Clones("zombiePrefab"));
		// The final callback starts the timer and three ghosts.
		Session.Run("TutotorialController.FinalConversationCallBack", "wait 10");
		Assert.False(On("panel"));
		Assert.Equal("1:59", G.timerText.text);
		Assert.Equal(3, Clones("zombiePrefab"));
		// After CallBackFinsh no more ghosts spawn. The panel returns, then the menu with level 1
		// saved.
		Session.Run("TutotorialController.CallBackFinsh", "wait 1");
		int ghosts = Clones("zombiePrefab");
		Session.Run("wait 15");
		Assert.Equal(ghosts, Clones("zombiePrefab"));
		Assert.True(On("panel"));
		Session.Run("wait 10");
		Assert.Equal("Menu", EngineLoop.ActiveScene);
		Assert.Equal(1, GameData.Level());
		Session.InGame(3, 1, 0);
		Assert.Equal(3, Clones("zombiePrefab"));
		Assert.Empty(EngineLoop.Errors);
	}

	// tracks get their meshes back at start
	[Fact]
	public void TracksGetTheirMeshesBack()
	{
		Session.InGame(3);
		// Each Track builds its mesh exactly once at start.
		Assert.All(Object.FindObjectsOfType<Track>(), t => Assert.True(t.built && t.builds == 1));
		Assert.Empty(EngineLoop.Errors);
	}

	class GiftProbe : MonoBehaviour
	{
		public int gifts;
		/// <summary>
		/// SendMessage reaches private methods by name, so this name must match the message
		/// SubTimer sends.
		/// </summary>
		void GainSomethingByTime() { gifts++; }
	}

	// SubTimer counts down to its saved time (starting one when none is stored) and sends GainSomethingByTime when due
	[Fact]
	public void SubTimerCountsDownAndGives()
	{
		Session.InGame(3);
		Session.Run("wait 1.1");
		// With nothing stored, the count starts at 30 minutes: 29:5x after 1.1 s.
		Assert.StartsWith("29:5", GameObject.Find("subTimerText").GetComponent<UnityEngine.UI.Text>().text);
		GiftProbe probe = GameObject.Find("SubTimer").AddComponent<GiftProbe>();
		// A stored time set while running is picked up: 5 min 30 s ahead shows 05:xx.
		PlayerPrefs.SetString("NextGiftTime", System.DateTime.Now.AddMinutes(5).AddSeconds(30).ToString());
		Session.Run("wait 1");
		Assert.StartsWith("05:", GameObject.Find("subTimerText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(0, probe.gifts);
		// Once past due, the text empties and the gift message goes out.
		PlayerPrefs.SetString("NextGiftTime", System.DateTime.Now.AddSeconds(-1).ToString());
		Session.Run("wait 1");
		Assert.Equal("", GameObject.Find("subTimerText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(probe.gifts > 0);
		Assert.Empty(EngineLoop.Errors);
	}
}
