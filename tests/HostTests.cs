/*
 * Drives the host from the Menu scene into InGame through text commands sent to Player.Run: play,
 * tap level 1, select a train. It then checks the active scene, the saved level and train, the
 * "show" report, and which level and train objects are present.
 */
using UnityEngine;
using Xunit;

public class HostTests
{
	// The host starts on Menu and plays menu -> level 1 -> a train -> InGame through commands.
	[Fact]
	public void PlaysFromMenuToLevelOneWithTheChosenTrain()
	{
		Player.Start("Menu");
		Assert.Equal("Menu", EngineLoop.ActiveScene);
		Assert.StartsWith("bad argument", Player.Run("Menu.OnLevelClick 99999999999"));	// said, and the session goes on
		Player.Run("wait 1");
		Player.Run("Menu.OnPlay");
		Player.Run("wait 1");
		Player.Run("tap Level1Play");
		Player.Run("wait 1");
		Player.Run("Menu.OnTrainSelect");
		Player.Run("wait 5");
		string shown = Player.Run("show");

		Assert.Equal("InGame", EngineLoop.ActiveScene);
		Assert.Equal(1, GameData.Level());
		Assert.Equal(1, GameData.GetCurrentTrainNo());
		Assert.Contains("scene: InGame", shown);
		Assert.Contains("Level1, Train1, Wheels1", shown);
		Assert.True(GameObject.Find("Level1").activeInHierarchy);
		Assert.True(GameObject.Find("Train1").activeInHierarchy);
		Assert.Null(GameObject.Find("Level2"));
		Assert.Null(GameObject.Find("Train2"));
		// Listener exceptions land in EngineLoop.Errors rather than stopping the run, so an empty
		// list means no handler threw along the way.
		Assert.Empty(EngineLoop.Errors);
	}
}
