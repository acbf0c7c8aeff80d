// Names the menu scripts pass around: where a scene load came from, ad locations, train numbers and menu pages.

public enum eFrom
{
	Com
}

/// <summary>
/// Numbering starts at 1, like the train indices the menu arrows step through; index 0 is never
/// reached by them.
/// </summary>
public enum AdLocs
{
	storepage,
	levelsel,
	upgradepage,
	menu
}

public enum TrainNo
{
	Train1 = 1,
	Train2,
	Train3,
	Train4,
	Train5
}

public static class eMenuPage
{
	public const string Menu = "Menu";
	public const string Settings = "Settings";
	public const string LevelSelection = "LevelSelection";
	public const string Store = "Store";
	public const string TrainSelection = "TrainSelection";
	public const string Exit = "Exit";
}
