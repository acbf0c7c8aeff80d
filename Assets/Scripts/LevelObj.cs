/*
 * Serializable pairing of a level's GameObject with its ZenFulcrum track.
 */
using UnityEngine;

[System.Serializable]
public class LevelObj
{
	public GameObject levelObj;
	public ZenFulcrum.Track.Track track;
}
