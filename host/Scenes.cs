// Builds the game's scenes as the editor held them: the objects, components and field values the scripts use,
// with blank placeholders for art, and the services object kept across scene loads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.Track;
using Object = UnityEngine.Object;

/// <summary>
/// Each Build call runs one scene's builder, which wires scripts with the values the game reads. It
/// then hands every script added through Script to Fill, which gives the fields still empty a
/// placeholder. The services object is built on the first call and shared by later scenes.
/// </summary>
public static class Scenes
{
	// Objects that the game switches on and off: pages, popups, levels, trains (these start off), and lock and play
	// buttons, lights and obstacles. `show` lists the active ones.
	public static List<GameObject> Switched = new List<GameObject>();

	/// <summary>
	/// Holds the components added through Script during the current Build. The list is cleared at
	/// the start of each Build and walked at its end, so only this scene's scripts are filled, plus
	/// the services' scripts on the first call.
	/// </summary>
	static List<Component> toFill = new List<Component>();
	/// <summary>
	/// Set on the first Build; while it is set, later builds skip Services, so its scripts are
	/// added and filled once.
	/// </summary>
	static GameObject services;
	/// <summary>
	/// These GameObject fields get their placeholder from EngineLoop.NewPrefab rather than a new
	/// child object. Matching uses the exact name Placeholder receives, and array elements are
	/// named field plus index (clickObj0 for a clickObj array), so only single fields match.
	/// </summary>
	static readonly string[] prefabFields = { "clickObj", "crashClip", "typeClip", "hornPref", "crashPref", "HeyPref", "zombiePrefab" };

	// EngineLoop.SceneBuilder: builds the scene the host starts with or the game asks for.
	public static void Build(string name)
	{
		// Removes entries that compare equal to null, as destroyed Unity objects do. Objects of a
		// scene that is gone drop out of `show`; live ones, such as the services' pages, stay.
		Switched.RemoveAll(s => s == null);
		toFill.Clear();
		// Services is built before the scene's own builder so that, on the first call, its scripts
		// are already in toFill and get filled with the scene's.
		if (services == null)
			Services();
		// "Splash" builds nothing but is no error. Any other unknown name logs an error and leaves
		// only the services object.
		switch (name) {
		case "Menu":
			BuildMenu();
			break;
		case "Pages":
			BuildPages();
			break;
		case "InGame":
			BuildGame(true);
			break;
		case "TutorialGhost":
			BuildGame(false);
			break;
		case "Splash":
			break;
		default:
			Debug.LogError("Scene '" + name + "' couldn't be loaded: the host builds Menu, Pages, InGame and TutorialGhost");
			break;
		}
		// Fill runs after the builder so that explicit values win: Placeholder returns any field
		// already holding a live object unchanged. Each script's placeholders become children of
		// that script's own object.
		foreach (Component c in toFill)
			Fill(c, c.gameObject);
	}

	#region Scenes

	/// <summary>
	/// Builds one object, kept across loads, that carries the ad and services scripts. Its ad
	/// camera and canvas start disabled, and its six pages start inactive, so Obj lists them in
	/// Switched.
	/// </summary>
	static void Services()
	{
		services = Obj("Services");
		Object.DontDestroyOnLoad(services);
		Script<JAllCalls>(services);
		JAdController ads = Script<JAdController>(services);
		// Reads the file from the folder the host runs from. File.ReadAllText throws if the file
		// is missing, which stops the first Build.
		ads.defaultXml = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DefaultXml.xml")));
		JMoreGamesManager more = Script<JMoreGamesManager>(services);
		more.adsCam = Obj("adsCam", services).AddComponent<Camera>();
		more.adsCam.enabled = false;
		GameObject canvas = Obj("adCanvas", services);
		more.adCanvas = canvas.AddComponent<Canvas>();
		more.adCanvas.enabled = false;
		Off(more, canvas, "exit1Page", "exit2Page", "moregamePage", "bigAdPage", "smallAdBanner", "moreGameAlert");
		// Lists get three icons (MoreGame1..MoreGame3). A single icon comes from a one-element
		// array, taken with [0], whose object bears the bare name.
		more.moreGamesIcon = Icons("MoreGame", more.moregamePage, 3);
		more.exit2GameIcon = Icons("Exit2Game", more.exit2Page, 3);
		more.featureGameIcon = Icons("FeatureGame", more.moreGameAlert, 1)[0];
		more.exit1GameIcon = Icons("Exit1Game", more.exit1Page, 1)[0];
		more.bigAdIcon = Icons("BigAdGame", more.bigAdPage, 1)[0];
		more.smallAdIcon = Icons("SmallAdGame", more.smallAdBanner, 1)[0];
		Script<JApplovin>(services);
		Script<JFacebook>(services);
		// These are added with AddComponent rather than Script, so they are not in toFill and
		// their fields get no placeholders.
		services.AddComponent<JGoogleAds>();
		services.AddComponent<JUnityAds>();
		services.AddComponent<JIronSourceAds>();
		services.AddComponent<JGoogleServices>();
		services.AddComponent<JInApp>();
	}

	static void BuildMenu()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject go = Obj("Menu");
		go.AddComponent<AudioSource>();
		Menu menu = Script<Menu>(go);
		menu.camObj = cam;
		// The array is left with six null slots; Fill turns each into a child of the Menu object
		// named trainPoints0 to trainPoints5.
		menu.trainPoints = new GameObject[6];	// TrainNo.Train1 .. Train5
		menu.panel_LS = Obj("panel_LS", canvas);
		GameObject content = Obj("contentLS", menu.panel_LS);
		menu.contentLS = content.AddComponent<RectTransform>();
		// Builds twenty buttons whose levelNo matches their names (Level1..Level20). The play and
		// lock objects start on and are watched; the step object is not listed.
		for (int i = 1; i <= 20; i++) {
			GameObject b = Obj("Level" + i, content);
			LevelButton lb = Script<LevelButton>(b);
			lb.levelNo = i;
			lb.levelNoText = Txt("Level" + i + "No", b);
			lb.playObj = Watch(Obj("Level" + i + "Play", b));
			lb.lockObj = Watch(Obj("Level" + i + "Lock", b));
			lb.lockStep = Obj("Level" + i + "Step", b);
		}
		menu.settingsObj = Obj("settingsObj", canvas);
		GameObject music = Obj("Music", menu.settingsObj);
		music.AddComponent<Image>();
		Script<MusicOnOff>(music);
		GameObject sound = Obj("Sound", menu.settingsObj);
		sound.AddComponent<Image>();
		Script<SoundOnOff>(sound);
		menu.featurePanel_TS = Obj("featurePanel_TS", canvas);
		// Texts and Off find fields with Type.GetField, which sees public fields only. A name with
		// no such field gives null, and SetValue then throws a NullReferenceException.
		Texts(menu, menu.featurePanel_TS, "trainspeedTxt", "trainGuageTxt", "trainHandlingTxt", "trainPriceTxt");
		Off(menu, canvas, "loadingObj", "page_successUnlockTrain", "page_successUnlockLevel", "page_successGetCoins",
			"page_levelislock", "page_needCoins", "page_exit", "fadeObj_Popups");
		menu.loadingText = Txt("loadingText", menu.loadingObj);
		menu.loadingImage = Obj("loadingImage", menu.loadingObj).AddComponent<Image>();
		menu.coins = Txt("coins", canvas);
		// These three are set by reflection as in Texts; they start on and are watched, so `show`
		// reports when the game hides them.
		foreach (string f in new[] { "train_UnlockBtn", "train_LockButton", "signInGoogle" })
			typeof(Menu).GetField(f).SetValue(menu, Watch(Obj(f, canvas)));
		menu.signInSprite = new Sprite { name = "signInSprite" };	// the Google button's two faces
		menu.signOutSprite = new Sprite { name = "signOutSprite" };
	}

	// The second menu scene, run by PagesController.
	static void BuildPages()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		PagesController pages = Script<PagesController>(Obj("PagesController"));
		// The camera sits on the object tagged MainCamera, so Camera.main returns it while the
		// camera stays enabled.
		pages._camera = cam.AddComponent<Camera>();
		cam.AddComponent<Animator>();
		// Eight slots each, indices 0 to 7. Every train, wheel set and title starts inactive and
		// is therefore listed in Switched.
		pages.trains = new GameObject[8];
		pages.wheels = new GameObject[8];
		pages.trainTitles = new GameObject[8];
		GameObject trains = Obj("Trains");
		for (int i = 0; i < 8; i++) {
			pages.trains[i] = Obj("Train" + i, trains, false);
			pages.wheels[i] = Obj("Wheels" + i, trains, false);
			pages.trainTitles[i] = Obj("TrainTitle" + i, canvas, false);
			pages.trainTitles[i].AddComponent<Animator>();
		}
		Off(pages, canvas, "loadingPage", "UnlockLevelMessagePanel", "exitPage");
		pages.loadingDot = Txt("loadingDot", pages.loadingPage);
		GameObject message = Obj("messageUnlockPanel", canvas, false);
		pages.messageUnlockPanel = Script<MessageTextHandler>(message);
		pages.messageUnlockPanel.msg = Txt("messageUnlockText", message);
		pages.set1 = Obj("set1", canvas);
		pages.set2 = Obj("set2", canvas, false);
		// Levels 1 to 10 go under set1, which starts active, and 11 to 20 under set2, which starts
		// inactive; LevelLocker15, for one, sits under set2.
		for (int i = 1; i <= 20; i++) {
			GameObject locker = Obj("LevelLocker" + i, i <= 10 ? pages.set1 : pages.set2);
			Script<LevelLocker>(locker).levelNo = i;
			Watch(Obj("lock", locker));
		}
		// MyButton is a plain object built here, so Fill never reaches it; only nextBtn starts
		// active.
		pages.nextBtn = MakeButton("nextBtn", canvas, true);
		pages.preBtn = MakeButton("preBtn", canvas, false);
		pages.buyContent = MakeButton("buyContent", canvas, false);
		Texts(pages, canvas, "gemsTxt", "dollarTxt", "trainPriceTxt");
	}

	// InGame, or with inGame false the TutorialGhost scene: GameManager and its objects, the tutorial and the ghosts.
	static void BuildGame(bool inGame)
	{
		// Both values come from saved data before anything is built. The level picks which level
		// object gets the track layout; the train picks which of the eight carts gets the cameras
		// and, in InGame, the TurnerHandler.
		int level = GameData.Level(), train = GameData.GetCurrentTrainNo();
		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject ui = Obj("InGameUI", canvas);
		GameObject go = Obj("GameManager");
		GameManager gm = Script<GameManager>(go);
		gm.hideIngameContentObj = new GameObject[] { ui };
		// The slider takes whole numbers 0 to 20. The same slider is handed to the tutorial and to
		// the current train's TurnerHandler.
		Slider speed = gm.speedSlider = MakeSlider("SpeedSlider", ui, 0, 20, true);
		gm.pauseBtn = Watch(Obj("pauseBtn", ui));
		Texts(gm, ui, "inDollarTxt", "inGesTxt", "messageTxt", "timerText", "xpText", "stopsText", "speedText", "speedLimitText");
		gm.speedLimitText.gameObject.AddComponent<Animator>();
		gm.healthInt = Obj("healthInt", ui).AddComponent<Image>();
		Off(gm, canvas, "pausePage", "RatePanel", "saveObj", "levelFailedPage", "levelCompletePage", "loadingObj", "hand", "brakeHande");
		gm.levelCompletePage.AddComponent<AudioSource>();
		gm.saveObj.AddComponent<Animator>();
		Texts(gm, gm.levelCompletePage, "currentXpPoint_Com", "totalXpPoints", "coinsEarnTxt_Com");
		gm.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			gm.stars[i] = Obj("Star" + (i + 1), gm.levelCompletePage, false);
		gm.saveMeFade = Obj("saveMeFade", gm.saveObj);
		gm.saveMeFillBar = Obj("saveMeFillBar", gm.saveObj).AddComponent<Image>();
		gm.loadingText = Txt("loadingText", gm.loadingObj);
		gm.loadingImage = Obj("loadingImage", gm.loadingObj).AddComponent<Image>();
		gm.bigCollider = Obj("bigCollider", null, false);
		// There are twenty-one slots, so a saved level of 0 to 20 indexes the array directly; each
		// level object starts inactive.
		gm.levelObj = new LevelObj[21];
		for (int i = 0; i <= 20; i++)
			gm.levelObj[i] = new LevelObj { levelObj = Obj("Level" + i, null, false) };
		gm.trainsObj = new GameObject[8];
		gm.WheelsObj = new GameObject[8];
		GameObject trains = Obj("Trains");
		for (int i = 0; i < 8; i++) {
			// Every train is built as a Cart, so each carries a TrackCart that later gets the
			// first track.
			gm.trainsObj[i] = Cart("Train" + i, trains, false);
			gm.WheelsObj[i] = Obj("Wheels" + i, trains, false);
		}
		// A train number outside 0..7, say -1, leaves no current train: no cameras are made,
		// trainAsQ stays null and no TurnerHandler is added.
		GameObject current = train >= 0 && train < 8 ? gm.trainsObj[train] : null;
		gm.trainAsQ = current;
		if (current) {
			// The cameras hang under CamHolder on the chosen train: TrainCam, tagged TrainCam,
			// with a Main Camera child tagged MainCamera.
			GameObject trainCam = Obj("TrainCam", Obj("CamHolder", current));
			trainCam.tag = "TrainCam";
			trainCam.AddComponent<Camera>();
			GameObject cam = Obj("Main Camera", trainCam);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
		}
		// One carriage is built like the trains, but outside the Trains object, and it is not
		// given a track below.
		GameObject carriage = Cart("Carriage", Obj("Carriages"), false);
		carriage.AddComponent<ConfigurableJoint>();
		gm.carraigeObj = new GameObject[] { carriage };

		// The tutorial and its objects are built in both scenes and share the speed slider; the
		// tutorial's pages start inactive.
		TutotorialController tutorial = Script<TutotorialController>(Obj("TutotorialController"));
		tutorial.speedSlider = speed;
		Off(tutorial, canvas, "character", "panel", "handObj", "skeletonObj", "accelHelpAnim", "breakHelpAnim",
			"rightIndicationAnim", "leftIndicationAnim");
		tutorial.conversationText = Txt("conversationText", tutorial.panel);
		Script<CreateZombieAround>(Obj("CreateZombieAround"));
		// TutorialGhost stops here, with no turner, speed control, popups, track layout, loader or
		// timer.
		if (!inGame)
			return;

		if (current) {
			TurnerHandler turner = Script<TurnerHandler>(current);
			turner.turnnerSlider = MakeSlider("TurnerSlider", ui, -1, 1, false);
			turner.speedSlider = speed;
		}
		Script<SpeedControl>(Obj("SpeedControl"));
		PopUpManager popUps = Script<PopUpManager>(Obj("PopUpManager"));
		popUps.popUp = Obj("popUp", canvas, false);
		popUps.messageText = Txt("popUpText", popUps.popUp);
		popUps.yesNoButtons = Obj("yesNoButtons", popUps.popUp);
		foreach (string b in new[] { "popUpYes", "popUpNo" })	// wired in the editor to switch the popup off
			Obj(b, popUps.yesNoButtons).AddComponent<Button>().onClick.AddListener(() => popUps.popUp.SetActive(false));
		// Only a saved level of 0 to 20 gets a layout. Otherwise tracks is empty and every train's
		// CurrentTrack is set to null.
		Track[] tracks = level >= 0 && level <= 20 ? Layout(gm.levelObj[level]) : new Track[0];
		// All eight trains, not only the current one, start on the layout's first track.
		foreach (GameObject t in gm.trainsObj)
			t.GetComponent<TrackCart>().CurrentTrack = tracks.Length > 0 ? tracks[0] : null;
		TracksLoader loader = Script<TracksLoader>(Obj("TracksLoader"));
		loader.allTracks = tracks;
		// Adds one pair of empty meshes per track, so a layout gives the loader five containers
		// alongside its five tracks.
		foreach (Track t in tracks)
			loader.currentCointainer.Add(new TrackMeshCointer(new Mesh(), new Mesh()));
		// The timer's string and number settings are given here because Fill only supplies Unity
		// objects and game classes.
		SubTimer timer = Script<SubTimer>(Obj("SubTimer"));
		timer.timeTextUI = Txt("subTimerText", ui);
		timer.prefString = "NextGiftTime";
		timer.dicKeyType = "gift";
		timer.keys = new[] { "gift" };
		timer.text = "{0}";
		timer.updateDelay = 1;
	}

	// The saved level's track layout: tracks with two junctions (right, left) and a named trigger of each kind the train meets.
	static Track[] Layout(LevelObj level)
	{
		GameObject layout = Obj("TrackLayout", level.levelObj);
		// Builds five tracks. Track1 leads to Track2 and Track3 to Track4 through NextTrack, while
		// Track3 and Track5 are reached only through the junctions below.
		Track[] tracks = new Track[5];
		for (int i = 0; i < 5; i++) {
			GameObject t = Obj("Track" + (i + 1), layout);
			t.AddComponent<MeshCollider>();
			tracks[i] = t.AddComponent<Track>();
		}
		tracks[0].NextTrack = tracks[1];
		tracks[2].NextTrack = tracks[3];
		// The level's track is Track1, the one BuildGame puts every train on.
		level.track = tracks[0];

		// Each Message is a trigger named after its type, carrying a MessageSender. The value
		// rides along, for example 40 for the SpeedLimit sign and 2 for SwitchCam; three of the
		// messages carry an empty text.
		Message(layout, "SpeedLimit", "Speed Limit 40", 40);
		Message(layout, "SpeedLimitEnd", "Speed Limit End", 0);
		Message(layout, "Horn", "Blow the horn at the crossing", 0);
		Message(layout, "SwitchCam", string.Empty, 2);
		Message(layout, "Indication", string.Empty, 0);
		Message(layout, "Brake", string.Empty, 0);
		// This zone is a separate object with its own limit of 80, apart from the SpeedLimit
		// message's 40.
		Script<SpeedLimitZoneArea>(Trigger("SpeedLimitZone", layout)).speedLimit = 80;

		// The right junction has direction 1: it sits on Track1, is joined to Track2 and can
		// switch to Track3. Its crash trigger is a child of the junction.
		GameObject junction = Trigger("Junction", layout);
		ConnecterHandler connecter = Script<ConnecterHandler>(junction);
		connecter.direction = 1;
		connecter.currentTrack = tracks[0];
		connecter.alreadyConnectedTrack = tracks[1];
		connecter.NextconnectingTrack = tracks[2];
		connecter.crashObj = Trigger("JunctionCrash", junction);
		Script<CrashPoint>(connecter.crashObj);
		Script<CrashPoint>(Trigger("CrashPoint", layout));
		// The left junction has direction -1: it sits on Track3, is joined to Track4 and can
		// switch to Track5.
		connecter = Script<ConnecterHandler>(Trigger("JunctionLeft", layout));
		connecter.direction = -1;
		connecter.currentTrack = tracks[2];
		connecter.alreadyConnectedTrack = tracks[3];
		connecter.NextconnectingTrack = tracks[4];
		connecter.crashObj = Trigger("JunctionLeftCrash", connecter.gameObject);
		Script<CrashPoint>(connecter.crashObj);

		// The crossing starts off. Its red and green lamps are watched, and the crossing car's end
		// point is set 20 units along local z.
		GameObject crossing = Obj("RailwayCrossing", layout);
		RailWayGate gate = Script<RailWayGate>(crossing);
		gate.railwayState = RailWayGate.CurrentState.off;
		gate.obstacle = Watch(Obj("GateObstacle", crossing));
		gate.allSupportingAnimator = new Animator[] { Obj("GateBarrier", crossing).AddComponent<Animator>() };
		gate.lightRed = new GameObject[] { Lamp("RedLight", crossing) };
		gate.lightGreen = new GameObject[] { Lamp("GreenLight", crossing) };
		gate.objToMove = Obj("CrossingCar", crossing);
		gate.endPoint = Obj("CrossingEnd", crossing);
		gate.endPoint.transform.localPosition = new Vector3(0, 0, 20);
		// The Gate trigger names the crossing object as its messageTo.
		TriggerController trigger = Script<TriggerController>(Trigger("Gate", layout));
		trigger.typeOfTrigger = "Gate";
		trigger.messageTo = crossing;
		GameObject trainGate = Obj("RailWayGateTrain", layout);
		RailWayGateTrain gateTrain = Script<RailWayGateTrain>(trainGate);
		gateTrain.obstacle = Watch(Obj("GateTrainObstacle", trainGate));
		gateTrain.allSupportingAnimator = new Animator[] { Obj("GateTrainBarrier", trainGate).AddComponent<Animator>() };

		// Builds eight help triggers named Help plus the key; HelpRight, for example, has the
		// helpMsg "Right".
		foreach (string help in new string[] { "FirstTimeBreak", "Break", "StopNow", "Crash", "ReadyForRight", "Right", "ReadyForLeft", "Left" })
			Script<HelpPoint>(Trigger("Help" + help, layout)).helpMsg = help;
		Script<DestinationHandler>(Trigger("Destination", layout));
		return tracks;
	}

	#endregion

	#region Parts

	/// <summary>
	/// Inactive objects go into Switched here, so callers passing active false need no Watch;
	/// active objects are listed only through Watch. Without a parent the object stays at the root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent)
			go.transform.SetParent(parent.transform);
		if (!active) {
			go.SetActive(false);
			Switched.Add(go);
		}
		return go;
	}

	// An object that starts on and that the game switches off: `show` lists it while it is on.
	static GameObject Watch(GameObject go)
	{
		Switched.Add(go);
		return go;
	}

	// A game script: its empty fields get placeholders once the scene's explicit values are set.
	static T Script<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		toFill.Add(c);
		return c;
	}

	static Text Txt(string name, GameObject parent)
	{
		Text text = Obj(name, parent).AddComponent<Text>();
		text.text = string.Empty;
		return text;
	}

	// Text fields of a script, each on its own object under parent.
	static void Texts(object script, GameObject parent, params string[] fields)
	{
		foreach (string f in fields)
			script.GetType().GetField(f).SetValue(script, Txt(f, parent));
	}

	// Pages and popups of a script, each an inactive object under parent.
	static void Off(object script, GameObject parent, params string[] fields)
	{
		foreach (string f in fields)
			script.GetType().GetField(f).SetValue(script, Obj(f, parent, false));
	}

	/// <summary>
	/// Sets the range first, then the value 0. That is the bottom of the speed slider's 0..20 and
	/// the centre of the turner's -1..1.
	/// </summary>
	static Slider MakeSlider(string name, GameObject parent, float min, float max, bool wholeNumbers)
	{
		Slider slider = Obj(name, parent).AddComponent<Slider>();
		slider.wholeNumbers = wholeNumbers;
		slider.minValue = min;
		slider.maxValue = max;
		slider.value = 0;
		return slider;
	}

	static MyButton MakeButton(string name, GameObject parent, bool active)
	{
		GameObject go = Obj(name, parent, active);
		// The image, animator and transform all sit on one object, the same sharing that Fill
		// gives serializable classes.
		return new MyButton { _image = go.AddComponent<Image>(), _Anim = go.AddComponent<Animator>(), _transform = go.transform };
	}

	static MoreGameIcon[] Icons(string name, GameObject page, int count)
	{
		MoreGameIcon[] icons = new MoreGameIcon[count];
		for (int i = 0; i < count; i++)
			icons[i] = new MoreGameIcon { adImage = Obj(count == 1 ? name : name + (i + 1), page).AddComponent<Image>(), url = string.Empty };
		return icons;
	}

	// A train or carriage that runs on the tracks.
	static GameObject Cart(string name, GameObject parent, bool active)
	{
		// Parts are added with AddComponent, not Script, so the TrackCart's fields are not filled.
		GameObject go = Obj(name, parent, active);
		go.AddComponent<Rigidbody>();
		go.AddComponent<MeshCollider>();
		go.AddComponent<TrackCart>();
		return go;
	}

	static GameObject Trigger(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshCollider>();
		return go;
	}

	static void Message(GameObject parent, string type, string message, int value)
	{
		// The type names both the trigger object and typeOfMsg.
		MessageSender sender = Script<MessageSender>(Trigger(type, parent));
		sender.typeOfMsg = type;
		sender.message = message;
		sender.taskValue = value;
	}

	static GameObject Lamp(string name, GameObject parent)
	{
		GameObject go = Watch(Obj(name, parent));
		go.AddComponent<MeshRenderer>();
		LightBlinker blinker = Script<LightBlinker>(go);
		// The textures are set here because Fill would leave texture fields empty; it only makes
		// GameObjects and components.
		blinker.lightOn = new Texture2D(1, 1);
		blinker.lightOff = new Texture2D(1, 1);
		return go;
	}

	#endregion

	#region Filler

	// Gives every still-empty public or [SerializeField] object field of a game script a placeholder: a child object named
	// after the field with the component the field needs (a prefab asset for prefab fields); a [Serializable] class's
	// parts (MyButton's image, animator and transform) share one object: its GameObject, else one named after the field.
	static void Fill(object script, GameObject owner, GameObject holder = null)
	{
		// Walks from the script's own type up to, but not into, MonoBehaviour. Fields declared in
		// the game's base classes are filled and the engine's are not; for a serializable class
		// the walk ends after System.Object.
		for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// By operator precedence this skips a field that is non-public without
				// [SerializeField], or any field marked [NonSerialized].
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsDefined(typeof(NonSerializedAttribute), false))
					continue;
				if (f.FieldType.IsArray) {
					// An array is filled only when it is already allocated; a null array stays
					// null. Elements are named field plus index, for example stars0.
					Array a = f.GetValue(script) as Array;
					for (int i = 0; a != null && i < a.Length; i++)
						a.SetValue(Placeholder(f.FieldType.GetElementType(), a.GetValue(i), f.Name + i, owner, holder), i);
				} else
					f.SetValue(script, Placeholder(f.FieldType, f.GetValue(script), f.Name, owner, holder));
			}
	}

	static object Placeholder(Type type, object value, string name, GameObject owner, GameObject holder)
	{
		// For Unity objects, a live value stays. A GameObject field becomes the holder, a prefab
		// or a new child. Other asset types, such as textures, clips and sprites, and abstract
		// component types come back unchanged, possibly null.
		if (typeof(Object).IsAssignableFrom(type)) {
			if (value as Object != null)
				return value;
			if (type == typeof(GameObject))
				return holder ?? (Array.IndexOf(prefabFields, name) >= 0 ? EngineLoop.NewPrefab(name) : Obj(name, owner));
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				return value;
			GameObject go = holder ?? Obj(name, owner);
			if (type == typeof(Transform))
				return go.transform;
			// A holder shared by several fields gets each component type once; a second field of
			// the same type reuses that component.
			return go.GetComponent(type) ?? go.AddComponent(type);
		}
		// A serializable class from the game's own assembly with a parameterless constructor is
		// created when null. It is filled only if one of its public GameObject or component fields
		// is empty.
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(GameManager).Assembly
			&& type.GetConstructor(Type.EmptyTypes) != null) {
			if (value == null)
				value = Activator.CreateInstance(type);
			GameObject part = null;
			// Only Unity-typed fields count toward empty; numbers and strings left at their
			// defaults do not trigger filling.
			bool empty = false;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				bool unity = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType);
				empty |= unity && f.GetValue(value) as Object == null;
				// If several GameObject fields are set, the last one in field order becomes the
				// holder.
				if (f.FieldType == typeof(GameObject) && f.GetValue(value) as GameObject != null)
					part = (GameObject)f.GetValue(value);
			}
			if (empty)
				Fill(value, owner, part ?? Obj(name, owner));
		}
		return value;
	}

	#endregion
}
