/*
 * Drives the main menu: each UI button calls OnButton, PopYes or PopNo with a name string that
 * picks which panel to open or close, and level buttons call OnLevelButton. Start starts the ad
 * SDK and preloads ads, and Update copies the sensitivity and sound sliders into StaticClass every
 * frame, so the game scene reads the latest values. Choosing a level stores its index and time
 * limit in StaticClass before the loading object is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ChartboostSDK;
using Heyzap;

public class MenuSceneHandler : MonoBehaviour {

	public GameObject mainMenu;
    public GameObject levelScreen;
    public GameObject loading;
    public GameObject exitScreen;
    public GameObject settings;
    public Slider sensitivity;
    public Slider sound;
    public GameObject RatePanel;
    public GameObject MorePanel;
    public GameObject PrivacyPanel;
    // Each level's time, level 1 first, as levelObjectives are held in the game scene.
    public int[] levelMinutes;
    /// <summary>
    /// Parallel to levelMinutes, read with the same index: minutes 2 and seconds 30 at index 0 give
    /// level 1 a 2:30 limit.
    /// </summary>
    public float[] levelSeconds;

    // Use this for initialization
    void Start () {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
        CBExternal.cacheInterstitial(CBLocation.Default);
        HZVideoAd.Fetch();
        HZIncentivizedAd.Fetch();
    }

    public void Update()
    {
        StaticClass.sensitivity = sensitivity.value;
        StaticClass.volume = sound.value;
        // Applies the volume to this object's own AudioSource, so one must be on the same
        // GameObject.
        GetComponent<AudioSource>().volume = StaticClass.volume;
    }

    /// <summary>
    /// number is 1-based, matching levelIndex, and must not exceed the lengths of levelMinutes and
    /// levelSeconds.
    /// </summary>
    public void OnLevelButton(int number)
    {
        if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        else
        {
            HZInterstitialAd.Show();
        }
        // These are written before loading is shown, because the game scene reads them in its
        // Start methods.
        StaticClass.levelIndex = number;
        StaticClass.remMin = levelMinutes[number - 1];
        StaticClass.remSec = levelSeconds[number - 1];
        loading.SetActive(true);
        levelScreen.SetActive(false);
    }

    public void OnButton(string name)
    {
        // Names not listed fall through and do nothing, so they must match the strings set on the
        // buttons exactly.
        switch (name)
        {
            case "Play":
                levelScreen.SetActive(true);
                break;
            case "Settings":
                settings.SetActive(true);
                break;
            case "Exit":
                exitScreen.SetActive(true);
                if (HZVideoAd.IsAvailable())
                {
                    HZVideoAd.Show();
                }
                else
                {
                    HZInterstitialAd.Show();
                }
                break;
            case "LevelBack":
                levelScreen.SetActive(false);
                break;
            // One close button serves both the exit and settings panels, so it hides both.
            case "Cross":
                exitScreen.SetActive(false);
                settings.SetActive(false);
                break;
            case "More":
                MorePanel.SetActive(true);
                break;
            case "Rate":
                RatePanel.SetActive(true);
                break;
            case "Game":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.robot_game");
                break;
            case "Yes":
                Application.Quit();
                break;
            case "No":
                exitScreen.SetActive(false);
                break;
            case "Privacy":
                PrivacyPanel.SetActive(true);
                break;
        }
    }

    public void PopYes(string name)
    {
        // Each Yes case opens its link and then closes its panel; the Rate link is built from this
        // app's own identifier.
        switch (name)
        {
            case "More Yes":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
                MorePanel.SetActive(false);
                break;
            case "Rate Yes":
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                RatePanel.SetActive(false);
                break;
            case "Privacy Yes":
                Application.OpenURL("https://privacy.example/");
                PrivacyPanel.SetActive(false);
                break;
        }
    }

    public void PopNo(string name)
    {
        switch (name)
        {
            // The No cases only close the panel and open nothing.
            case "More No":
                MorePanel.SetActive(false);
                break;
            case "Rate No":
                RatePanel.SetActive(false);
                break;
            case "Privacy No":
                PrivacyPanel.SetActive(false);
                break;
        }
    }

}
