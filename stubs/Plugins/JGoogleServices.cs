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
		EngineLoop.Device.Add("Google Play: signed in");
		Report();
	}

	public void SignOut()
	{
		Authenticated = false;
		EngineLoop.Device.Add("Google Play: signed out");
		Report();
	}

	void Report()
	{
		if (JAllCalls.instance)
			JAllCalls.instance.CallBackSignInGoogle();
	}

	public void ShowLeaderBoard() { Board("leaderboard"); }
	public void ShowAchievement() { Board("achievements"); }

	void Board(string board)
	{
		if (Authenticated)
			shown.Add(board);
		EngineLoop.Device.Add("Google Play: " + board + (Authenticated ? " shown" : " not shown, not signed in"));
	}

	public void SubmitScore(int score)
	{
		if (!Authenticated)
			return;
		lastScore = score;
		EngineLoop.Device.Add("Google Play: score " + score + " submitted");
	}

	public void UnlockAchivments(int id)
	{
		if (Authenticated && !achievements.Contains(id)) {
			achievements.Add(id);
			EngineLoop.Device.Add("Google Play: achievement " + id + " unlocked");
		}
	}
}
