/*
 * Keeps the rail and tie meshes off the Track components whenever this object is enabled or
 * disabled, and puts them back during play. OnEnable clears them before Start runs. In play mode,
 * a coroutine then copies currentCointainer entry i onto allTracks[i], calls UpdateTracks, and
 * waits 0.01 s before the next track to spread the rebuilds over time. GetTracksMesh fills the
 * container from the tracks under an object, taking only tracks that have both meshes.
 */
#pragma warning disable 0612, 0618

using ZenFulcrum.Track;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// A rail mesh and tie mesh pair, stored per track so the meshes can be restored after being
/// cleared.
/// </summary>
[System.Serializable]
public class TrackMeshCointer{
	public Mesh railMesh;
	public Mesh  tieMesh;

	public TrackMeshCointer(Mesh r,Mesh t){
		railMesh = r;
		tieMesh = t;	
	}
	public void SetMesh(Mesh r, Mesh t){
		railMesh = r;
		tieMesh = t;	
	}
}
[ExecuteInEditMode]
public class TracksLoader : MonoBehaviour
{

	public Mesh railMesh;
	public Mesh tieMesh;
	public Track[] allTracks; 
	public List<TrackMeshCointer> currentCointainer=new List<TrackMeshCointer>();



	// add all mesh to the track and then remove all meshes from the track

	void Start()
	{

		if (Application.isPlaying) {
			StartCoroutine(AddMeshToTracks());
		}
	}

	void OnEnable()
	{
		RemoveTracksMesh();
	}

	void OnDisable()
	{
		RemoveTracksMesh();
	}

	void RemoveTracksMesh()
	{
		foreach (Track trac in allTracks) {
			trac.railMesh = null;
			trac.tieMesh = null;
		}
	}

	IEnumerator AddMeshToTracks()
	{
		for (int i = 0; i < allTracks.Length; i++) {
			// Pairs by index, so currentCointainer needs at least as many entries as allTracks, in
			// the same order.
			allTracks [i].tieMesh = currentCointainer [i].tieMesh;
			allTracks [i].railMesh = currentCointainer [i].railMesh;
			allTracks [i].UpdateTracks ();
			yield return new  WaitForSeconds (0.01f);
		}
	}

	void GetTracksMesh(GameObject Obj)
	{
		     
			Debug.Log ("Object Name " + Obj.name);
			allTracks = Obj.GetComponentsInChildren<Track> ();
			for (int i = 0; i < allTracks.Length; i++) {
				if (allTracks [i].tieMesh != null && allTracks [i].railMesh != null) {
					TrackMeshCointer cont = new TrackMeshCointer (allTracks [i].railMesh, allTracks [i].tieMesh);
					currentCointainer.Add (cont);
				}
			}
		}
	

	void SetTracksMesh()
	{

	}

	void Update()
	{

	}

}
