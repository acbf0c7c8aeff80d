using UnityEngine;

public class LevelLocker : MonoBehaviour {

	public int levelNo = 0;
	private GameObject lockObj;
	// Use this for initialization
	void OnEnable () 
	{
		// Requires a child named "lock"; without it, this line throws.
		lockObj = transform.Find ("lock").gameObject;
		CheckLock ();
	}

	public void CheckLock(){
		lockObj.SetActive (!GameData.IsLevelUnLock (levelNo));
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
