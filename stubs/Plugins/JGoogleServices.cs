// Stand-in for the game's Google Play Games service (sign-in, leaderboard, achievements; not the SDK):
// the player signs in; scores, achievements and boards need a signed-in player.
using System.Collections.Generic;
using UnityEngine;

public class JGoogleServices : MonoBehaviour
{
	public static JGoogleServices instance;
	public bool Authenticated { get; private set; }
	public List<string> shown = new List<string>();	// "leaderboard", "achievements"
	public int lastScore;
	public List<int> achievements = new List<int>();

	void Awake() { instance = this; }

	public void SignIn()
	{
		Authenticated = true;
		Report();
	}

	public void SignOut()
	{
		Authenticated = false;
		Report();
	}

	void Report()
	{
		if (JAllCalls.instance)
			JAllCalls.instance.CallBackSignInGoogle();
	}

	public void ShowLeaderBoard() { if (Authenticated) shown.Add("leaderboard"); }
	public void ShowAchievement() { if (Authenticated) shown.Add("achievements"); }
	public void SubmitScore(int score) { if (Authenticated) lastScore = score; }

	public void UnlockAchivments(int id)
	{
		if (Authenticated && !achievements.Contains(id))
			achievements.Add(id);
	}
}
