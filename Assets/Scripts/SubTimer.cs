using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A countdown whose deadline is stored in PlayerPrefs under prefString as a DateTime string, so it
/// carries over between sessions.
/// </summary>
public class SubTimer : MonoBehaviour {
public delegate string lootWord();
public TextMesh[] timeText;
public UnityEngine.UI.Text timeTextUI;
public GUIText timeTextGui;


public string prefString;
public string dicKeyType;
public string emptyText=string.Empty;
private bool initialized;
public float updateDelay = 0;
public bool isDone=true;
public bool isbyValue;
public string text;	

public	string[] keys;
public	Dictionary<string, lootWord> lootWords = new Dictionary<string, lootWord>();
float lastTime;
public bool shouldContinuToNextTime;
public int secondsToGo=0;
public int minuteToGo=30;//time limit is 30 minutes or you have x amount of time before the gem falls
public int hoursToGo = 0;



	// Use this for initialization
	void Start () {
		// With no stored deadline, a new one is written now. Awake has already registered the
		// lootWords entry that reads it.
		if (PlayerPrefs.GetString(prefString) == string.Empty)
			StartNextTime ();
	}
	
	void Awake () {
		if (!initialized)
			Initialize ();
	}

	void Initialize() {

		// The entry returns the time left. Once the deadline has passed it sends
		// GainSomethingByTime, writes a new deadline if shouldContinuToNextTime is set, and shows
		// emptyText.
		lootWords.Add(dicKeyType,()=>{
		System.TimeSpan et = System.Convert.ToDateTime (PlayerPrefs.GetString(prefString)) - System.DateTime.Now ;
	
		if(et.TotalSeconds<=0)
		{
				if(shouldContinuToNextTime)
		{
					Debug.Log("Sala yah ku update hora");
							System.TimeSpan ett = new System.TimeSpan(hoursToGo,minuteToGo,secondsToGo);//this will count the time it takes for the timer starts
							System.DateTime nextTime = System.DateTime.Now + ett;
							PlayerPrefs.SetString(prefString,nextTime.ToString());
					UpdateStuff();
							return emptyText;
		}
				else
				{
					//if no countinue to next time
					UpdateStuff();
					return emptyText;
				}

		}
		
		

		// Hours are never printed. For example, 1 h 5 min 9 s left shows 05:09, and a day or more
		// shows only the number of days.
		return (et.Days>0?(et.Days+" Days"):(string.Format ("{0:00}:{1:00}", et.Minutes ,et.Seconds )));
		
		
	});
		
		initialized = true;
	}

	
	void StartNextTime ()
	{
		System.TimeSpan ett = new System.TimeSpan(hoursToGo,minuteToGo,secondsToGo);//this will count the time it takes for the timer starts
		System.DateTime nextTime = System.DateTime.Now + ett;
		PlayerPrefs.SetString(prefString,nextTime.ToString());
	
	}

	void UpdateLabel() {
	// Each key fills the matching {n} slot of text in order. A key with no entry fills its slot
	// with emptyText.
	object[] fetch = new object[keys.Length];
	for (int i = 0; i < keys.Length; i++) {
		if (lootWords.ContainsKey(keys[i])){
			fetch[i] = lootWords[keys[i]]();
		}
		else
			fetch[i] = emptyText;

	}
		if (timeText.Length > 0)
		for (int i = 0; i < timeText.Length; i++) {
			timeText[i].text = string.Format(text, fetch);
		}

		if (timeTextGui)
			timeTextGui.text = string.Format (text, fetch);

		if (timeTextUI)
			timeTextUI.text = string.Format (text, fetch);
	}
	
	// Update is called once per frame
	void Update () {
		// A zero or negative updateDelay turns label refreshing off.
		if (updateDelay <= 0f)
			return;
		
		// simple caching system
		if (lastTime+updateDelay > Time.unscaledTime)
			return;
		// Unscaled time is used so the label keeps refreshing while Time.timeScale is 0, as it is
		// on GameManager's pause page.
		lastTime = Time.unscaledTime;

		UpdateLabel ();
			
	}

	void UpdateStuff()
	{
		
        // DontRequireReceiver keeps this silent when nothing on the object handles
        // GainSomethingByTime.
        SendMessage("GainSomethingByTime", SendMessageOptions.DontRequireReceiver);
	}
}
