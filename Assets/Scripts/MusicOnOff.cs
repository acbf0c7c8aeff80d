/*
 * Music toggle stored in the PlayerPrefs key "Music": on Awake it sets the key to "On" once, then
 * picks its Image sprite and asks the menu to reapply the music volume.
 */
using UnityEngine;
using UnityEngine.UI;
public class MusicOnOff : MonoBehaviour {
	public Sprite onTexture,OffTexture;
	// Use this for initialization
	void Awake ()
	{
		FirstTimeMusicOn ();
		CheckMusic ();
		
	}
	
	void FirstTimeMusicOn()
	{
		// GetInt returns 0 for an absent key, so the default is written only on the first run.
		if (PlayerPrefs.GetInt ("OneTimeMusicCheck") == 0) {
			Debug.Log( "MusicOn");
			PlayerPrefs.SetString ("Music", "On");
			PlayerPrefs.SetInt ("OneTimeMusicCheck", 1);
		}
	}

	void CheckMusic()
	{
		if (PlayerPrefs.GetString ("Music") != "On") {
			transform.GetComponent<Image> ().sprite = OffTexture;
		} else {
			transform.GetComponent<Image> ().sprite = onTexture;
		}

		if (Menu.instance) {
			Menu.instance.CheckBgMusic ();
		}
	}

	public void SwitchMusic()
	{
		if (PlayerPrefs.GetString ("Music")!="On") {
			transform.GetComponent<Image> ().sprite = onTexture;
			Debug.Log( "On");
			PlayerPrefs.SetString ("Music", "On");
		} else {
			transform.GetComponent<Image> ().sprite = OffTexture;
			PlayerPrefs.SetString ("Music", "Off");
			Debug.Log( "Off");
		}
		CheckMusic ();
	}
}
