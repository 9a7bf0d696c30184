/*
 * Locks every level button except the first, then unlocks the first LevelsUnlocked entries from
 * saved progress and hides each one's second child.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelecton : MonoBehaviour {

	public GameObject[] levels;

	// Use this for initialization
	void Start () {

        for (int i = 1; i < levels.Length ; i++)
        {
            levels[i].transform.GetChild(0).GetComponent<Button>().interactable = false;
        }

        // With 4 saved, indices 0 to 3 unlock.
        for (int j = 0; j < PlayerPrefs.GetInt("LevelsUnlocked"); j++)
        {
            levels[j].transform.GetChild(0).GetComponent<Button>().interactable = true;
            levels[j].transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
