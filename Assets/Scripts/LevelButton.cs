/*
 * Drives one level tile: a quarter second after Start it writes the level number and shows lock or
 * play visuals from GameData, and the lock and play objects each get an added Button that passes
 * the level number to Menu.instance.OnLevelClick.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

	public int levelNo  = 0;
	public Text levelNoText;
	public GameObject lockObj;
	public GameObject playObj;
	public GameObject lockStep;
	void Start()
	{
		Invoke("CheckLocks", 0.25f);
		
		Button btn_p = playObj.AddComponent<Button>();
		Button btn_l = lockObj.AddComponent<Button>();
		btn_p.onClick.AddListener(() => {OnPlay ();});
		btn_l.onClick.AddListener(() => {OnPlay ();});
	}

	public void CheckLocks()
	{
		levelNoText.text = "" + levelNo;
		if (GameData.IsLevelUnLock (levelNo)) {
			lockStep.SetActive (false);
			lockObj.SetActive (false);
			playObj.SetActive (true);
		} else {
			lockStep.SetActive (true);
			playObj.SetActive (false);
			lockObj.SetActive (true);
		}
	}

	void OnPlay()
	{
		Menu.instance.OnLevelClick (levelNo);
	}

	public void OnClick()
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
