/*
 * Passes one trigger event on to another object. The first DoSomeStuff call sends "OnStateOn" or
 * "ActivateAITrain" to messageTo, depending on typeOfTrigger, and later calls return at once.
 * isMessaged is set before the switch, so an unknown type or a missing target still uses up the
 * single send.
 */
using UnityEngine;


public class TriggerController : MonoBehaviour
{

	public string typeOfTrigger;
	public GameObject messageTo;
	bool isMessaged;


	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void DoSomeStuff(Collider other)
	{
		if (isMessaged) {
			return;
		}
		Debug.Log ("Getting in");
		isMessaged = true;
		switch (typeOfTrigger) {
		case "Gate":
			if (messageTo) {
				messageTo.SendMessage ("OnStateOn");
			}
			break;
		case "ActivateAITrain":
			if (messageTo) {
				messageTo.SendMessage ("ActivateAITrain");
			}
			break;
		}
	}
}
