// Stand-in for the ZenFulcrum Track plug-in's Track and TrackCart (not its code; written from the game's calls):
// a track piece with its meshes, the track after it and the speed it drives carts at, and a cart on a track.
using UnityEngine;

namespace ZenFulcrum.Track
{
	public class Track : MonoBehaviour
	{
		public Mesh railMesh, tieMesh;
		public Track NextTrack;
		public float speed;	// the speed the track drives a cart at
		public bool built;	// last built with both a rail and a tie mesh
		public int builds;	// how many times the track was built

		public void UpdateTracks()
		{
			built = railMesh && tieMesh;
			builds++;
		}
	}

	public class TrackCart : MonoBehaviour
	{
		public Track CurrentTrack;
	}
}
