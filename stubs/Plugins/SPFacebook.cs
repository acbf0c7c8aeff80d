// Stand-in for the Facebook plug-in's SPFacebook and FB_* types (not its code; written from JFacebook's calls):
// sign-in, user and friends data, invites and feed posts, each answered on a later frame like the real SDK.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum FB_ProfileImageSize { square, small, normal, large }

public class FB_Result
{
	public string Error;	// null on success
	public FB_Result(string error) { Error = error; }
}

public class FB_AppRequestResult
{
	public bool IsSucceeded;
	public string ReuqestId;
	public List<string> Recipients = new List<string>();
}

public class FB_UserInfo
{
	public string Id, Name;
	Dictionary<FB_ProfileImageSize, Texture2D> images = new Dictionary<FB_ProfileImageSize, Texture2D>();

	public void LoadProfileImage(FB_ProfileImageSize size)
	{
		if (!images.ContainsKey(size)) {
			int side = size == FB_ProfileImageSize.large ? 200 : size == FB_ProfileImageSize.normal ? 100 : 50;
			images[size] = new Texture2D(side, side);
		}
	}

	// the image of that size once it has been loaded, else null
	public Texture2D GetProfileImage(FB_ProfileImageSize size)
	{
		Texture2D image;
		return images.TryGetValue(size, out image) ? image : null;
	}
}

public class SPFacebook : MonoBehaviour
{
	public static SPFacebook Instance { get; private set; }
	public static Action OnInitCompleteAction;
	public static Action<bool> OnFocusChangedAction;
	public static Action<FB_Result> OnAuthCompleteAction, OnUserDataRequestCompleteAction, OnFriendsDataRequestCompleteAction;
	public static Action<FB_AppRequestResult> OnAppRequestCompleteAction;
	static int generation, requests;

	public FB_UserInfo userInfo;
	public List<FB_UserInfo> friendsList = new List<FB_UserInfo>();
	public List<string> posts = new List<string>();	// the link of each feed post
	public bool IsInited { get; private set; }
	public bool IsLoggedIn { get; private set; }
	bool initing;

	public static void Reset()
	{
		OnInitCompleteAction = null;
		OnFocusChangedAction = null;
		OnAuthCompleteAction = OnUserDataRequestCompleteAction = OnFriendsDataRequestCompleteAction = null;
		OnAppRequestCompleteAction = null;
		generation++;
		requests = 0;
		if (Instance) {
			Instance.IsInited = Instance.IsLoggedIn = Instance.initing = false;
			Instance.userInfo = null;
			Instance.friendsList = new List<FB_UserInfo>();
			Instance.posts.Clear();
		}
	}

	void Awake() { Instance = this; }

	public void Init()
	{
		if (IsInited || initing)
			return;
		initing = true;
		StartCoroutine(Answer(false, () => {
			IsInited = true;
			if (OnInitCompleteAction != null) OnInitCompleteAction();
		}));
	}

	public void Login()
	{
		StartCoroutine(Answer(true, () => {
			IsLoggedIn = IsInited;
			EngineLoop.Device.Add("Facebook: " + (IsLoggedIn ? "logged in" : "login failed"));
			if (OnAuthCompleteAction != null) OnAuthCompleteAction(new FB_Result(IsLoggedIn ? null : "not initialized"));
		}));
	}

	public void Logout()
	{
		IsLoggedIn = false;
		userInfo = null;
		friendsList = new List<FB_UserInfo>();
	}

	public void LoadUserData()
	{
		StartCoroutine(Answer(false, () => {
			if (IsLoggedIn) {
				userInfo = new FB_UserInfo { Id = "100001", Name = "Player" };
				EngineLoop.Device.Add("Facebook: user data loaded");
			}
			if (OnUserDataRequestCompleteAction != null) OnUserDataRequestCompleteAction(new FB_Result(IsLoggedIn ? null : "not logged in"));
		}));
	}

	public void LoadFrientdsInfo(int limit)
	{
		StartCoroutine(Answer(false, () => {
			friendsList = new List<FB_UserInfo>();	// the signed-in player has no friends here
			if (IsLoggedIn) EngineLoop.Device.Add("Facebook: friends data loaded");
			if (OnFriendsDataRequestCompleteAction != null) OnFriendsDataRequestCompleteAction(new FB_Result(IsLoggedIn ? null : "not logged in"));
		}));
	}

	public void SendInvite(string title, string message, string data)
	{
		StartCoroutine(Answer(true, () => {
			FB_AppRequestResult r = new FB_AppRequestResult { IsSucceeded = IsInited };
			EngineLoop.Device.Add("Facebook: " + (IsInited ? "invite sent" : "invite failed"));
			if (IsInited) {
				r.ReuqestId = (++requests).ToString();
				foreach (FB_UserInfo f in friendsList)
					r.Recipients.Add(f.Id);
			}
			if (OnAppRequestCompleteAction != null) OnAppRequestCompleteAction(r);
		}));
	}

	public void FeedShare(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string actionName, string actionLink, string reference)
	{
		posts.Add(link);
		EngineLoop.Device.Add("Facebook: post " + link);
		StartCoroutine(Answer(true, null));
	}

	// the answer comes on a later frame; a dialog takes the app's focus while it is open
	IEnumerator Answer(bool dialog, Action result)
	{
		int gen = generation;
		if (dialog && OnFocusChangedAction != null)
			OnFocusChangedAction(false);
		yield return null;
		if (gen != generation)
			yield break;
		if (dialog && OnFocusChangedAction != null)
			OnFocusChangedAction(true);
		if (result != null)
			result();
	}
}
