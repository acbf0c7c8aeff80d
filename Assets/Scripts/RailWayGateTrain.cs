/*
 * Runs a timed gate that starts itself. Start calls OnStateOn, which sets the state to off, fires
 * "In" and activates the obstacle; after delayTime seconds OnStateOff sets the state to on, fires
 * "Out" and deactivates it. With the default delay, the obstacle blocks for 8 seconds after the
 * scene starts.
 */
using UnityEngine;

public class RailWayGateTrain : MonoBehaviour
{
	public enum CurrentState
	{
		on,
		off,
		none}

	;

	public RailWayGateTrain.CurrentState railwayState;
	public GameObject obstacle;
	public Animator[] allSupportingAnimator;


	public float delayTime=8;


	void Start()
	{
		OnStateOn ();
	}

	public void CheckState()
	{
		if (railwayState == CurrentState.on) {
			obstacle.SetActive(false);
		} else {
			obstacle.SetActive(true);
		}
	}

	public void OnStateOn()
	{
		railwayState = RailWayGateTrain.CurrentState.off;
		foreach (Animator an in allSupportingAnimator) {
			an.SetTrigger("In");
		}
		CheckState();
		Invoke("ChangeStateBy",delayTime);
	}
	void ChangeStateBy(){
		OnStateOff ();
	}
	public void OnStateOff()
	{
		railwayState = RailWayGateTrain.CurrentState.on;
		foreach (Animator an in allSupportingAnimator) {
			an.SetTrigger("Out");
		}
		CheckState();
	}

	void Update()
	{

	}
}
