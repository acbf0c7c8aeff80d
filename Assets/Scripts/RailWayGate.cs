/*
 * Runs a level-crossing gate. OnStateOn closes the gate: it activates the obstacle, shows red
 * lights, fires "Out" on the supporting animators and moves objToMove toward endPoint. After
 * delayTime seconds it reopens through OnStateOff, which fires "In" and shows green lights.
 * CheckState applies lights and obstacle from railwayState, and Start applies the value set in the
 * inspector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RailWayGate : MonoBehaviour
{
	public enum CurrentState
	{
		on,
		off,
		none}

	;

	public RailWayGate.CurrentState railwayState;
	public GameObject obstacle;
	public Animator[] allSupportingAnimator;
	public GameObject endPoint;
	Coroutine moveRoutine;
	public GameObject[] lightRed;
	public GameObject[] lightGreen;
	public float delayTime=8;
	public GameObject objToMove;

	void Start()
	{
		CheckState();
	}

	public void CheckState()
	{
		// Any state other than on, including none, is shown as open.
		if (railwayState == CurrentState.on) {
			obstacle.SetActive(true);
			foreach (GameObject g in lightGreen) {
				g.SetActive(false);
			}
			foreach (GameObject g in lightRed) {
				g.SetActive(true);
			}

		} else {
			obstacle.SetActive(false);

			foreach (GameObject g in lightRed) {
				g.SetActive(false);

			}
			foreach (GameObject g in lightGreen) {
				g.SetActive(true);

			}
		}


	}

	public void OnStateOn()
	{
		railwayState = RailWayGate.CurrentState.on;
		foreach (Animator an in allSupportingAnimator) {
			an.SetTrigger("Out");
		}
		CheckState();
		Invoke("ChangeStateBy",delayTime);
		moveRoutine=StartCoroutine(MoveToDestination());
	}
	IEnumerator MoveToDestination(){
		// Moves 5 units per second along objToMove's local forward and stops once it is within 2
		// units of endPoint.
		while (Vector3.Distance (objToMove.transform.position,endPoint.transform.position)>2) {
			objToMove.transform.Translate (Vector3.forward * 5*Time.deltaTime);
			yield return new WaitForSeconds (0);
		}
	}

	void StopIt(){
		if (moveRoutine != null) {
			StopCoroutine (moveRoutine);
		}
		Debug.Log ("Stoping");
	}
	void ChangeStateBy(){
		OnStateOff ();
	}
	public void OnStateOff()
	{
		railwayState = RailWayGate.CurrentState.off;
		foreach (Animator an in allSupportingAnimator) {
			an.SetTrigger("In");
		}
		CheckState();
	}

	void Update()
	{

	}
}
