// Stand-in for the AppLovin ads SDK (not AppLovin's code; written from JApplovin's calls): loads and shows
// interstitial and rewarded ads and tells the listener object, loads answering on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
	public static bool hasFill = true;	// the network has an ad to give
	public static List<string> Shown = new List<string>();
	static bool inited, interReady, rewardedReady;
	static string listener;
	static int generation;

	public static void Reset()
	{
		hasFill = true;
		Shown.Clear();
		inited = interReady = rewardedReady = false;
		listener = null;
		generation++;
	}

	public static void InitializeSdk() { inited = true; }
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
	public static bool HasPreloadedInterstitial() { return interReady; }
	public static bool IsIncentInterstitialReady(string zone) { return rewardedReady; }

	public static void PreloadInterstitial()
	{
		bool fill = hasFill;
		if (inited)
			Later(fill ? "LOADEDINTER" : "LOADINTERFAILED", () => interReady |= fill);
	}

	public static void LoadRewardedInterstitial(string zone)
	{
		bool fill = hasFill;
		if (inited)
			Later(fill ? "LOADEDREWARDED" : "LOADREWARDEDFAILED", () => rewardedReady |= fill);
	}

	public static void ShowInterstitial()
	{
		EngineLoop.Device.Add("ad: AppLovin " + (interReady ? "shows" : "has no") + " interstitial");
		if (!interReady)
			return;
		interReady = false;
		Shown.Add("interstitial");
		Send("DISPLAYEDINTER");
		Send("HIDDENINTER");
	}

	public static void ShowRewardedInterstitial()
	{
		EngineLoop.Device.Add("ad: AppLovin " + (rewardedReady ? "shows" : "has no") + " rewarded video");
		if (!rewardedReady)
			return;
		rewardedReady = false;
		Shown.Add("rewarded");
		Send("DISPLAYEDREWARDED");
		Send("REWARDAPPROVEDINFO");
		Send("HIDDENREWARDED");
	}

	static GameObject Listener() { return listener == null ? null : GameObject.Find(listener); }

	static void Send(string ev)
	{
		GameObject o = Listener();
		if (o)
			o.SendMessage("onAppLovinEventReceived", ev, SendMessageOptions.DontRequireReceiver);
	}

	// the network answers a load on a later frame; with no listener to run on, at once
	static void Later(string ev, Action loaded)
	{
		GameObject o = Listener();
		MonoBehaviour runner = o ? o.GetComponent<MonoBehaviour>() : null;
		if (runner)
			runner.StartCoroutine(Answer(generation, ev, loaded));
		else
			loaded();
	}

	static IEnumerator Answer(int gen, string ev, Action loaded)
	{
		yield return null;
		if (gen != generation)
			yield break;
		loaded();
		Send(ev);
	}
}
