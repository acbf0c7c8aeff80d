using UnityEngine;

// Runs command lines through the host as a session file would, and starts InGame on a saved level and train.
public static class Session
{
	public static string Run(params string[] lines)
	{
		// No lines give an empty result.
		string said = string.Empty;
		foreach (string line in lines)
			said += Player.Run(line);
		return said;
	}

	// As the menus leave it: level, train and mode saved, then the InGame scene loaded.
	public static string InGame(int level, int train = 1, int mode = 1)
	{
		Player.Start("Menu");
		GameData.SetLevel(level);
		GameData.SetCurrentTrainNo(train);
		GameData.SetMode(mode);
		UnityEngine.SceneManagement.SceneManager.LoadScene("InGame");
		// The short wait lets the InGame load finish before callers inspect the scene.
		return Run("wait 0.2");
	}
}
