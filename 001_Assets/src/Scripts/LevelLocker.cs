using UnityEngine;

public class LevelLocker : MonoBehaviour {

	private GameObject lockObj;
	// Use this for initialization
	void Start () 
	{
		lockObj = transform.Find ("lock").gameObject;
		CheckLock ();
	}

	public void CheckLock(){
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
