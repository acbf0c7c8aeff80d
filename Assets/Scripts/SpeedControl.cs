/*
 * Copies the speed slider's value onto the track under each cart and onto that track's next track.
 * On each change, it then checks the tutorial's waiting flags in a fixed order, so one slider move
 * finishes at most one tutorial step.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.Track;

// Drives the train from GameManager's speed slider and tells the tutorial when what it waits for has happened.
public class SpeedControl : MonoBehaviour
{
	public static SpeedControl instance;

	Slider speedSlider;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		speedSlider = GameManager.instance.speedSlider;
		speedSlider.onValueChanged.AddListener(delegate (float a) {
			OnSpeedChanged(a);
		});
	}

	void Update()
	{
		speedSlider.interactable = !GameManager.instance.offControl;
	}

	public void UpdateTrackSpeed()
	{
		foreach (TrackCart cart in GameManager.instance.allCart) {
			if (cart && cart.CurrentTrack) {
				cart.CurrentTrack.speed = speedSlider.value;
				if (cart.CurrentTrack.NextTrack)
					cart.CurrentTrack.NextTrack.speed = speedSlider.value;
			}
		}
	}

	void OnSpeedChanged(float speed)
	{
		UpdateTrackSpeed();
		TutotorialController tutorial = TutotorialController.instance;
		if (!tutorial)
			return;
		// Only the first matching flag is answered: a drop to 0 while both isWaitingForBreak and
		// isWaitingForStop are set finishes the brake step only.
		if (tutorial.isWaitingforCallBackAccel && speed > 0) {
			tutorial.CallbackMode1StartCFinish();
		} else if (tutorial.isWaitingForBreak && speed == 0) {
			tutorial.CallbackMode1C2Finish();
		} else if (tutorial.isWaitingForStop && speed == 0) {
			tutorial.CallbackWaitForStopFinish();
		}
	}
}
