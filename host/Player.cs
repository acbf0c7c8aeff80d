// Plays the Unity player's part: starts the game on a scene, runs its frames and turns typed commands into what a
// player or the physics engine would do. Tests drive it the same way as the command line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
	static StringBuilder output = new StringBuilder();
	/// <summary>
	/// Counts of SceneLoads, Device and Errors entries already printed; Said prints only the
	/// entries past them, so each is printed once.
	/// </summary>
	static int errorsSaid, loadsSaid, deviceSaid;

	// A new run of the game on firstScene ("Menu", "Pages", "InGame" or "TutorialGhost"); returns what it printed.
	public static string Start(string firstScene = "Menu")
	{
		output.Clear();
		EngineLoop.Reset();
		// A new process: the game's static counters and the plug-ins' static state start over.
		Menu.countSBig = 0;
		GameManager.rateCount = 0;
		PagesController.adsCount = 0;
		AppLovin.Reset();
		SPFacebook.Reset();
		errorsSaid = 0;
		loadsSaid = 0;
		deviceSaid = 0;
		// Set before the first LoadScene so that every scene, Splash included, is built by
		// Scenes.Build.
		EngineLoop.SceneBuilder = Scenes.Build;
		string adServer = "file://" + AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/') + "/AdServer/";
		JAds.xmlUrl = adServer + "indiantraindrivesimulatornew.xml";
		JAds.imagePathUrl = adServer;
		EngineLoop.LoadScene("Splash");	// the game's first scene: the services object, kept across loads
		EngineLoop.RunSeconds(1);	// while it shows, the ad config and the house-ad icons load
		EngineLoop.LoadScene(firstScene);
		// A few frames after the load, so the first scene's start-up has run before its output is
		// returned.
		EngineLoop.Step(3);
		return Said();
	}

	// Runs one command line, then one frame (not after `wait`); returns what it printed.
	public static string Run(string commandLine)
	{
		output.Clear();
		string line = commandLine.Trim();
		// Blank lines and # comments do nothing and take no frame.
		if (line.Length == 0 || line.StartsWith("#"))
			return string.Empty;
		// The command is the first word; the rest keeps its inner spaces, so object names may
		// contain them.
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		try {
			Do(command, rest);
		} catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException) {
			Say("bad argument in: " + line);
		}
		// wait runs its own frames, so no extra one follows it.
		if (command != "wait")
			EngineLoop.Step();
		return Said();
	}

	static void Do(string command, string rest)
	{
		switch (command) {
		case "wait":
			EngineLoop.RunSeconds(Number(rest));
			break;
		case "tap":
			Tap(rest);
			break;
		case "slider":
			// slider NAME VALUE: the last word is the value and everything before it is the name.
			Drag(Name(rest), Number(Last(rest)));
			break;
		case "escape":
			EngineLoop.PressKey(KeyCode.Escape);
			break;
		case "focus":
			// "on" sends true and any other word sends false.
			EngineLoop.Broadcast("OnApplicationFocus", rest == "on");
			break;
		case "enter":
			Touch(rest, "OnTriggerEnter");
			break;
		case "stay":
			// stay NAME SECONDS runs one OnTriggerStay per frame, seconds / FrameSeconds frames
			// rounded (e.g. 1 s with 0.02 s frames is 50). It stops early once the train or
			// trigger is gone.
			int frames = (int)Math.Round(Number(Last(rest)) / EngineLoop.FrameSeconds);
			for (int i = 0; i < frames && Touch(Name(rest), "OnTriggerStay"); i++)
				EngineLoop.Step();
			break;
		case "exit":
			Touch(rest, "OnTriggerExit");
			break;
		case "show":
			Show();
			break;
		default:
			// Any command with a dot is taken as Class.Method.
			if (command.Contains("."))
				Call(command, rest);
			else
				Say("unknown command: " + command);
			break;
		}
	}

	// The store's answers to a payment: no player's tap makes them.
	static readonly string[] storeAnswers = { "JAllCalls.CallBackItemPurchased", "JAllCalls.OnPurchaseNoAds", "PagesController.ItemPurchaseSuccessfully" };

	// Class.Method [argument]: the handler a scene's button calls, on the live component of that class.
	static void Call(string handler, string arg)
	{
		if (Array.IndexOf(storeAnswers, handler) >= 0) {
			Say("refused: " + handler + " is the store's answer to a payment, not a player's tap");
			return;
		}
		// The class is split off at the last dot and matched by Name only, so the first Component
		// type of that name in the game's assembly is used.
		string className = handler.Substring(0, handler.LastIndexOf('.'));
		string methodName = handler.Substring(handler.LastIndexOf('.') + 1);
		Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == className && typeof(Component).IsAssignableFrom(t));
		Object target = type != null ? Object.FindObjectOfType(type) : null;
		if (target == null) {
			Say("no live " + className);
			return;
		}
		// An argument, if any, is passed whole as the single parameter, and only methods with
		// exactly that many parameters qualify.
		int count = arg.Length == 0 ? 0 : 1;
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == methodName && m.GetParameters().Length == count)
			.OrderBy(m => m.ReturnType == typeof(void) ? 0 : 1).FirstOrDefault();
		if (method == null) {
			Say("no method " + handler + (count == 0 ? " without" : " with one") + " argument");
			return;
		}
		object[] args = count == 0 ? new object[0] : new object[] { Parse(arg, method.GetParameters()[0].ParameterType) };
		Guard(handler, () => method.Invoke(target, args));
	}

	static object Parse(string arg, Type type)
	{
		// SceneObjects can include inactive objects (Show filters them out), so this may pick an
		// inactive one; no match passes null.
		if (type == typeof(GameObject))
			return EngineLoop.SceneObjects().FirstOrDefault(go => go.name == arg);
		if (type.IsEnum)
			return Enum.Parse(type, arg);
		// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	// tap NAME: the onClick of the Button on the active object NAME.
	static void Tap(string name)
	{
		// GameObject.Find sees only active objects, so a hidden button is reported as missing
		// rather than refused.
		GameObject go = GameObject.Find(name);
		Button button = go ? go.GetComponent<Button>() : null;
		if (button == null)
			Say("no button on an active object " + name);
		else if (!button.interactable)
			Say("refused: button " + name + " is not interactable");
		else
			Guard("tap " + name, () => button.onClick.Invoke());
	}

	// slider NAME VALUE: a player's drag, refused when the Slider is not interactable.
	static void Drag(string name, float value)
	{
		GameObject go = GameObject.Find(name);
		Slider slider = go ? go.GetComponent<Slider>() : null;
		if (slider == null)
			Say("no slider on an active object " + name);
		else if (!slider.interactable)
			Say("refused: slider " + name + " is not interactable");
		else
			Guard("slider " + name, () => slider.value = value);
	}

	// The active train meets the trigger NAME: the physics engine's message to the train with the trigger's Collider.
	static bool Touch(string name, string message)
	{
		// Without a live GameManager there is no train, and nothing is touched.
		GameObject train = GameManager.instance ? GameManager.instance.trainAsQ : null;
		GameObject trigger = GameObject.Find(name);
		Collider collider = trigger ? trigger.GetComponent<Collider>() : null;
		if (train == null || !train.activeInHierarchy)
			Say("no active train");
		else if (collider == null)
			Say("no active trigger " + name);
		else {
			// Sent to the train, not the trigger, carrying the trigger's Collider.
			// DontRequireReceiver lets a train with no handler ignore it.
			train.SendMessage(message, collider, SendMessageOptions.DontRequireReceiver);
			// true lets stay keep stepping; false ends its loop.
			return true;
		}
		return false;
	}

	// show: the scene, the active pages, popups and other switched objects and clones, animated panels that are in (not out
	// again), the volumes, every active Text and Image and the saved values.
	static void Show()
	{
		Say("scene: " + EngineLoop.ActiveScene);
		List<GameObject> live = EngineLoop.SceneObjects().Where(go => go.activeInHierarchy).ToList();
		Say("shown: " + string.Join(", ", Scenes.Switched.Where(go => go != null && go.activeInHierarchy).Select(Label)
			.Concat(live.Where(go => go.name.EndsWith("(Clone)")).Select(go => go.name))));
		// A panel counts as in when In is set and was set after Out, so one slid in and out again
		// is left out.
		Say("in: " + string.Join(", ", live.Where(go => go.GetComponent<Animator>() && go.GetComponent<Animator>().GetBool("In")
			&& go.GetComponent<Animator>().SetAfter("In", "Out")).Select(go => go.name)));
		Say("audio: listener " + F(AudioListener.volume) + string.Concat(live.SelectMany(go => go.GetComponents<AudioSource>())
			.Where(a => a.enabled).Select(a => ", " + a.gameObject.name + " " + F(a.volume))));
		foreach (GameObject go in live) {
			foreach (Text text in go.GetComponents<Text>())
				if (text.enabled)
					Say("  " + go.name + ": " + (text.text ?? string.Empty).Replace("\n", "\\n") + Colour(text));
			foreach (Image image in go.GetComponents<Image>())
				if (image.enabled)
					Say("  " + go.name + ": image" + (image.sprite != null && !string.IsNullOrEmpty(image.sprite.name) ? " " + image.sprite.name : "")
						+ (image.fillAmount < 1 ? " fill " + F(image.fillAmount) : "") + Colour(image));
		}
		Say("saved: Coins " + GameData.GetCoins() + ", Gems " + GameData.GetTotalGems() + ", Dollar " + GameData.GetTotalDollar() + ", Level " + GameData.Level());
	}

	// A player's action that throws is logged as Unity logs an exception in a UI event, and the game goes on.
	static void Guard(string what, Action action)
	{
		try {
			action();
		} catch (Exception e) {
			// Reflection wraps the handler's exception; the inner one is what gets logged.
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			// Recorded in Errors, which Said prints after the command, so the run goes on.
			EngineLoop.Errors.Add(what + ": " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e.StackTrace);
		}
	}

	// A switched object's name, with its parent's where several share it (the Pages lockers' "lock").
	static string Label(GameObject go)
	{
		Transform parent = go.transform.parent;
		// Two switched objects named "lock" under different parents print as parent/lock; a unique
		// name prints bare.
		return parent != null && Scenes.Switched.Count(o => o != null && o.name == go.name) > 1 ? parent.name + "/" + go.name : go.name;
	}

	static string Colour(Graphic graphic)
	{
		// Pure white is left out; any other colour, including a different alpha, is printed.
		return graphic.color.Equals(Color.white) ? "" : " (colour " + graphic.color + ")";
	}

	static string F(float value)
	{
		// At most two decimals with no trailing zeros: 0.5 gives "0.5", 1 gives "1", 0.333 gives
		// "0.33".
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static string Last(string rest)
	{
		// With no space, this is the whole rest.
		return rest.Substring(rest.LastIndexOf(' ') + 1);
	}

	static string Name(string rest)
	{
		// With no space, the whole rest is the name, so "stay NAME" with no seconds fails to parse
		// as a number.
		return rest.LastIndexOf(' ') < 0 ? rest : rest.Substring(0, rest.LastIndexOf(' ')).Trim();
	}

	static void Say(string text)
	{
		output.AppendLine(text);
		Console.WriteLine(text);
	}

	// Scene loads, what the device showed outside the game and engine errors since the last command, then all that was printed.
	static string Said()
	{
		// Printed after the command's own lines, in this order: loads, device messages, errors.
		for (; loadsSaid < EngineLoop.SceneLoads.Count; loadsSaid++)
			Say("loaded scene " + EngineLoop.SceneLoads[loadsSaid]);
		for (; deviceSaid < EngineLoop.Device.Count; deviceSaid++)
			Say(EngineLoop.Device[deviceSaid]);
		for (; errorsSaid < EngineLoop.Errors.Count; errorsSaid++)
			Say("error: " + EngineLoop.Errors[errorsSaid]);
		return output.ToString();
	}
}
