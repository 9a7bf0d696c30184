// One test a job of shared/JOBS.md, played through the scenes that example/ builds, with the rules
// that each job rests on. The scripts keep static state, so every test sets it afresh.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test. The constructor therefore redirects Console, points
/// PlayerPrefs at a fresh empty temp file (no saved progress is seen), resets timeScale and reloads
/// "Menu".
/// </summary>
public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        PlayerPrefs.path = Path.GetTempFileName();
        // Time is static, and a test that wins or fails a level leaves timeScale at 0.
        Time.timeScale = 1;
        Program.Start();
    }

    /// <summary>Types the lines as a player would and returns what they printed.</summary>
    string Type(params string[] lines)
    {
        // Clearing first means the returned text holds only what these lines printed.
        output.GetStringBuilder().Clear();
        foreach (string line in lines) Program.Type(line);
        return output.ToString();
    }

    static T Find<T>() where T : Component => GameObject.FindObjectsOfType<T>()[0];

    /// <summary>
    /// Each expected line must appear whole, ending in a newline, at or after the point where the
    /// previous one matched. Other lines may come between.
    /// </summary>
    static void InOrder(string printed, params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            at = printed.IndexOf(line + Environment.NewLine, at);
            Assert.True(at >= 0, "missing, or out of order: " + line + "\n" + printed);
        }
    }

    /// <summary>Starts level n from the level screen, with the menu's time for it set to m:ss.</summary>
    string StartLevel(int n, int minutes = 1, float seconds = 30)
    {
        // The arrays are changed before the level button is pressed, so the Game scene's timer
        // starts from them: StartLevel(2, 2, 15) shows "2:15".
        var menu = Find<MenuSceneHandler>();
        menu.levelMinutes[n - 1] = minutes;
        menu.levelSeconds[n - 1] = seconds;
        return Type("OnButton Play", "OnLevelButton " + n);
    }

    [Fact]
    public void MenuPanelsFollowTheirButtons()
    {
        InOrder(Type("OnButton Play", "OnButton LevelBack", "OnButton Settings", "OnButton Exit", "OnButton Cross", "OnButton Exit", "OnButton No", "OnButton More", "OnButton Rate", "OnButton Privacy"),
            "levelScreen shown", "levelScreen hidden", "settings shown", "exitScreen shown", "ad shown: HZVideoAd", "exitScreen hidden", "settings hidden",
            "exitScreen shown", "exitScreen hidden", "MorePanel shown", "RatePanel shown", "PrivacyPanel shown");
        // These lines call existing methods, so not even "nothing here answers" is printed; they
        // simply change nothing.
        Assert.Equal("", Type("OnButton play", "PopYes Rate", "PopNo More"));
    }

    [Fact]
    public void GameOpensTheStoreAndYesQuits()
    {
        Assert.Equal("open URL https://play.google.com/store/apps/details?id=com.example.robot_game" + Environment.NewLine, Type("OnButton Game"));
        // Main calls Start again and reads its lines from this reader. "OnButton Yes" quits, so
        // "OnButton Play" is never read and the output ends with "quit".
        Console.SetIn(new StringReader("OnButton Yes\nOnButton Play\n"));
        Program.Main();
        Assert.EndsWith("quit" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void LinkPopupsOpenTheirAddressOnYesOnly()
    {
        InOrder(Type("OnButton More", "PopYes More Yes", "OnButton Rate", "PopYes Rate Yes", "OnButton Privacy", "PopYes Privacy Yes"),
            "open URL https://play.google.com/store/apps/developer?id=Example+Studio", "MorePanel hidden",
            "open URL https://play.google.com/store/apps/details?id=" + Application.identifier, "RatePanel hidden",
            "open URL https://privacy.example/", "PrivacyPanel hidden");
        string printed = Type("OnButton Rate", "PopNo Rate No", "OnButton More", "PopNo More No", "OnButton Privacy", "PopNo Privacy No");
        InOrder(printed, "RatePanel hidden", "MorePanel hidden", "PrivacyPanel hidden");
        Assert.DoesNotContain("open URL", printed);
    }

    [Fact]
    public void SettingsSlidersReachTheGameAndTheMenuVolume()
    {
        // Settings must be shown first, or Type cannot find the sliders.
        Type("OnButton Settings", "sensitivity 0.7", "sound 0.3");
        Assert.Equal(0.7f, StaticClass.sensitivity);
        Assert.Equal(0.3f, StaticClass.volume);
        Assert.Equal(0.3f, Find<AudioSource>().volume);
    }

    [Fact]
    public void AdsStartAndFallBackInTheMenu()
    {
        Program.Start();
        // This reads all output since construction, including the ad start lines from both loads.
        InOrder(output.ToString(), "Heyzap started for YOUR_HEYZAP_PUBLISHER_ID", "Chartboost interstitial cached at the default location", "HZVideoAd fetched", "HZIncentivizedAd fetched");
        Type("OnButton Exit");
        string printed = Type("OnLevelButton 1");
        Assert.Contains("ad shown: HZInterstitialAd", printed);
        // Splitting on the text gives one more piece than it has occurrences, so this asserts
        // exactly two fetches.
        Assert.Equal(2, printed.Split("HZIncentivizedAd fetched").Length - 1);
    }

    [Fact]
    public void LevelSelectUnlocksUpToTheSavedCount()
    {
        Func<int, bool> enabled = i => Find<LevelSelecton>().levels[i].transform.GetChild(0).GetComponent<Button>().interactable;
        Func<int, bool> locked = i => Find<LevelSelecton>().levels[i].transform.GetChild(0).GetChild(1).gameObject.activeSelf;
        Type("OnButton Play");
        // Indexes 0, 1 and 9 are levels 1, 2 and 10. With no saved count, only level 1 is enabled.
        Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 9 }.Select(enabled));
        Assert.True(locked(1));
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        // The saved count is read when the menu starts, so Start reloads it after SetInt.
        Program.Start();
        Type("OnButton Play");
        Assert.Equal(new[] { true, true, true, false }, new[] { 0, 1, 2, 3 }.Select(enabled));
        Assert.Equal(new[] { false, false, true }, new[] { 1, 2, 3 }.Select(locked));
    }

    [Fact]
    public void LevelButtonShowsAnAdThenLoadsTheGame()
    {
        InOrder(StartLevel(2, 2, 15), "ad shown: HZVideoAd", "loading shown", "levelScreen hidden", "scene Game loaded", "timer: text = 2:15");
        // levelIndex holds the level's number, not its array index.
        Assert.Equal(2, StaticClass.levelIndex);
    }

    [Fact]
    public void LevelShowsItsObjectiveAndVehiclesAfterTwoSeconds()
    {
        StartLevel(3);
        var master = Find<LevelMasterHandler>();
        Assert.True(master.objectiveScreen.activeSelf);
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => master.levels[i].activeSelf));
        Assert.Equal("Objective of level 3", master.objectiveText.text);
        // "wait 1.9" rounds up to 122 frames (1.90625 s), short of two seconds. The next 0.2 s
        // adds 13 frames and passes it.
        Assert.DoesNotContain("vehicles", Type("wait 1.9"));
        Assert.Contains("vehicles shown", Type("wait 0.2"));
    }

    [Fact]
    public void WinRaisesTheUnlockedCountAndSavesIt()
    {
        StartLevel(1);
        // Each of the three wins shows a different ad, in this order.
        InOrder(Type("LevelUnlock", "LevelUnlock", "LevelUnlock"), "Time.timeScale = 0", "levelWin shown", "PlayerPrefs LevelsUnlocked = 2",
            "ad shown: HZIncentivizedAd", "ad shown: HZVideoAd", "ad shown: HZInterstitialAd");
        Program.Start();
        Assert.Contains("Level 2 lock hidden", Type("OnButton Play"));
        // With 5 saved, winning level 3 keeps 5. With 10 saved, winning level 10 keeps 10.
        foreach (var (saved, level) in new[] { (5, 3), (10, 10) })
        {
            PlayerPrefs.SetInt("LevelsUnlocked", saved);
            Program.Start();
            StartLevel(level);
            Type("LevelUnlock");
            Assert.Equal(saved, PlayerPrefs.GetInt("LevelsUnlocked"));
        }
    }

    [Fact]
    public void TimerCountsDownStallsWhenFrozenAndFailsAtZero()
    {
        // Counting down from 1:01: one second shows 1:00; another 1.1 s (71 frames) shows 0:59.
        Assert.Contains("timer: text = 1:01", StartLevel(1, 1, 1));
        Assert.Contains("timer: text = 1:00", Type("wait 1"));
        Assert.Contains("timer: text = 0:59", Type("wait 1.1"));
        // After a win, timeScale is 0, so three seconds of frames add no game time and the timer
        // prints nothing.
        Assert.DoesNotContain("timer", Type("LevelUnlock", "wait 3"));
        Program.Start();
        // Start does not reset timeScale, and the win above froze it.
        Time.timeScale = 1;
        Assert.Contains("timer: text = 1:00", StartLevel(1, 1, 0));
        Assert.Contains("timer: text = 0:59", Type("wait 1.1"));
        Program.Start();
        Time.timeScale = 1;
        // A 0:01 level: 0.9 s is 58 frames (0.90625 s), not yet zero. The next 0.2 s crosses zero,
        // freezes time and shows the fail screen.
        StartLevel(2, 0, 1);
        Assert.DoesNotContain("levelfail", Type("wait 0.9"));
        InOrder(Type("wait 0.2"), "Time.timeScale = 0", "levelfail shown", "timer: text = 0:00");
    }

    [Fact]
    public void FailFreezesTimeShowsAnAdAndTheFailScreen()
    {
        StartLevel(1);
        InOrder(Type("LevelFail", "LevelFail", "LevelFail"), "Time.timeScale = 0", "ad shown: HZIncentivizedAd", "levelfail shown", "ad shown: HZVideoAd", "ad shown: HZInterstitialAd");
    }

    [Fact]
    public void PlayerSwitchesBetweenFistsKatanaAndGun()
    {
        InOrder(StartLevel(1), "gun hidden", "player: Animator IsAiming = False");
        var controls = Find<MiscControls>();
        var shooter = controls.player.GetComponent<vShooterManager>();
        Assert.Null(shooter.rWeapon);
        // 0.25 s is exactly 16 frames. The katana appears only after 7 more frames (0.1 s rounded
        // up).
        InOrder(Type("DrawWeapon", "wait 0.25"), "player: Animator trigger DrawWeapon", "aimButton: Animator enabled = False");
        InOrder(Type("wait 0.1"), "shoulderKatana hidden", "katana shown");
        Assert.Same(controls.katana.GetComponent<vMeleeWeapon>(), controls.player.GetComponent<vMeleeManager>().rightWeapon);
        InOrder(Type("GetGun"), "shoulderKatana shown", "katana hidden", "gun shown", "shoot: sprite = gunImage", "aimButton: Animator enabled = True");
        Assert.Same(controls.gun.GetComponent<vShooterWeapon>(), shooter.rWeapon);
        InOrder(Type("DrawWeapon", "wait 0.4", "DrawWeapon", "wait 0.4"), "gun hidden", "shoot: sprite = punchImage", "katana shown", "katana hidden");
        Assert.Null(shooter.rWeapon);
        // Each AimButton flips alwaysAiming, so two presses turn it on and off again.
        InOrder(Type("AimButton", "AimButton"), "player: alwaysAiming = True", "player: alwaysAiming = False");
    }
}
