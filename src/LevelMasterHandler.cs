/*
 * Sets up the chosen level when the game scene starts and records progress when the level is won.
 * Start shows the objective screen, enables only the level object at StaticClass.levelIndex minus
 * one, copies the matching objective text and turns the vehicles on after a two-second wait.
 * LevelUnlock pauses play, shows the win screen, raises the saved unlock count and plays an ad.
 * levels and levelObjectives are parallel arrays read with the same index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Heyzap;
using ChartboostSDK;

public class LevelMasterHandler : MonoBehaviour {

	public GameObject[] levels;
    public GameObject objectiveScreen;
    public Text objectiveText;
    public GameObject levelWin;
    public string[] levelObjectives;
    public GameObject env;
    public GameObject playerCam;
    public GameObject vehicles;

	// Use this for initialization
	void Start () {
        HZVideoAd.Fetch();
        HZIncentivizedAd.Fetch();
        objectiveScreen.SetActive(true);
        StartCoroutine(ActivateVehicles());
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
        // levelIndex is 1-based and must be 1 or more, as set by the menu's level button, so level
        // 3 enables levels[2].
        levels[StaticClass.levelIndex - 1].SetActive(true);
        objectiveText.text = levelObjectives[StaticClass.levelIndex - 1];
        StartCoroutine(ActivateVehicles());
    }

    IEnumerator ActivateVehicles()
    {
        // WaitForSeconds counts scaled time, so this delay stretches if timeScale is lowered.
        yield return new WaitForSeconds(2);
        vehicles.SetActive(true);
    }

    public void LevelUnlock()
    {
        Time.timeScale = 0.0f;
        levelWin.SetActive(true);
        // Each branch raises LevelsUnlocked to the next level only when it is lower, so replaying
        // an old level never lowers progress: winning level 3 with 2 saved stores 4, while winning
        // level 1 with 4 saved leaves 4. An unset key reads as 0.
        if (StaticClass.levelIndex == 1 && PlayerPrefs.GetInt("LevelsUnlocked") < 2)
        {
            PlayerPrefs.SetInt("LevelsUnlocked",2);
        }
        if (StaticClass.levelIndex == 2 && PlayerPrefs.GetInt("LevelsUnlocked") < 3)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 3);
        }
        if (StaticClass.levelIndex == 3 && PlayerPrefs.GetInt("LevelsUnlocked") < 4)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 4);
        }
        if (StaticClass.levelIndex == 4 && PlayerPrefs.GetInt("LevelsUnlocked") < 5)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 5);
        }
        if (StaticClass.levelIndex == 5 && PlayerPrefs.GetInt("LevelsUnlocked") < 6)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 6);
        }
        if (StaticClass.levelIndex == 6 && PlayerPrefs.GetInt("LevelsUnlocked") < 7)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 7);
        }
        if (StaticClass.levelIndex == 7 && PlayerPrefs.GetInt("LevelsUnlocked") < 8)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 8);
        }
        if (StaticClass.levelIndex == 8 && PlayerPrefs.GetInt("LevelsUnlocked") < 9)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 9);
        }
        if (StaticClass.levelIndex == 9 && PlayerPrefs.GetInt("LevelsUnlocked") < 10)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 10);
        }
        // Level 10 has no next level, so the count is held at 10.
        if (StaticClass.levelIndex == 10)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 10);
        }

        // Ads are tried in the order rewarded, then video, then interstitial, and only the first
        // one that reports ready is shown.
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        else if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        else
        {
            HZInterstitialAd.Show();
        }

    }
}
