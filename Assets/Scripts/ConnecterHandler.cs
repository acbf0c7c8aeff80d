using UnityEngine;
using ZenFulcrum.Track;

// A junction trigger: which way the turner slider must point (1 right, -1 left) and the tracks it joins.
public class ConnecterHandler : MonoBehaviour
{
	/// <summary>
	/// Only 1 or -1 are meaningful here, matching the slider convention above.
	/// </summary>
	public int direction = 1;
	public Track currentTrack;
	public Track NextconnectingTrack;
	public Track alreadyConnectedTrack;
	public GameObject crashObj;
}
