using UnityEngine;

// A point where the train crashes: fails the level once, however long the train stays on it.
public class CrashPoint : MonoBehaviour
{
	bool isCrashed;

	public void DoCrash()
	{
		// Further hits are ignored, so the level fails only once.
		if (isCrashed)
			return;
		isCrashed = true;
		GameManager.instance.LevelFailedByCrash();
	}
}
