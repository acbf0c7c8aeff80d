/*
 * Sound toggle button that stores "On" or "Off" under the PlayerPrefs key "Sound" and shows the
 * matching sprite on this object's Image. On the first Awake, while OneTimeSoundCheck is still 0,
 * sound is set to "On" and the check is marked done.
 */
using UnityEngine;
using UnityEngine.UI;
public class SoundOnOff : MonoBehaviour
{
	public Sprite onTexture;
	public Sprite OffTexture;
	// Use this for initialization

	void Awake()
	{
		FirstTimeSoundOn ();
		CheckSound();
	}


	void FirstTimeSoundOn()
	{
		if (PlayerPrefs.GetInt("OneTimeSoundCheck") == 0)
		{
			Debug.Log("SoundOn");
			PlayerPrefs.SetString("Sound", "On");
			PlayerPrefs.SetInt("OneTimeSoundCheck",1);

		}
	}

	void CheckSound()
	{
		// Any value other than "On", including a missing key, shows the off sprite.
		if(PlayerPrefs.GetString("Sound")!="On")
		{
			transform.GetComponent<Image>().sprite=OffTexture;
		}else{
			transform.GetComponent<Image>().sprite=onTexture;
		}
	}

	public void  SwitchSound()
	{
		if(PlayerPrefs.GetString("Sound")!="On")
		{
			transform.GetComponent<Image>().sprite=onTexture;
			Debug.Log("On");
			PlayerPrefs.SetString("Sound", "On");
		}else{
			transform.GetComponent<Image>().sprite=OffTexture;
			PlayerPrefs.SetString("Sound", "Off");
			Debug.Log("Off");
		}
	}
}
