using UnityEngine;

// A point where the train crashes: fails the level once, however long the train stays on it.
public class CrashPoint : HelpPoint
{
	public void DoCrash()
	{
		SendMessageToHelp();
	}
}
