using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerHandler : MonoBehaviour {

    float minutes;
    float seconds;
	public Text timer;
	public GameObject levelFail;
	bool counting;

	// Use this for initialization
	void Start () {
        // remMin and remSec must be set before this scene starts. The format shows 2 min 5 s as
        // "2:05".
        seconds =  StaticClass.remSec;
        minutes = StaticClass.remMin;
        timer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        // Whole minutes roll to 60 s here, as the countdown does on reaching 0, so "1:00" shows "0:59".
        if(seconds == 0 && minutes > 0)
        {
            seconds = 60.0f;
            minutes--;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // counting allows only one countdown coroutine at a time. Each run ticks once and clears it,
        // so the next Update starts another.
        if (!counting) {
            counting = true;
            StartCoroutine(TimerCountdown());
        }
    }

	IEnumerator TimerCountdown()
	{
			// Scaled time: the countdown stops while timeScale is 0.
			yield return new WaitForSeconds (1);
			seconds--;
		if (minutes <= 0 && seconds <= 0) {
            Time.timeScale = 0.0f;
			levelFail.SetActive (true);
		}
        timer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        // On reaching 0 the clock rolls to 60 and minutes drops. The display "1:00" shows "0:59"
        // on the next tick.
        if(seconds == 0)
        {
            seconds = 60.0f;
            minutes--;
        } 
        counting = false;
	}

}
