// Does Unity's part for the game's scripts: builds the Menu and Game scenes from the real classes,
// loads "Menu", then reads typed lines, each a button press or a level event, with a frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main runs the loop until Application.quitting fires or input ends: Start loads "Menu", then
/// every typed line goes to Type. The flag matters because the stub's Application.Quit only raises
/// the event. After "OnButton Yes" the next line is never read.
/// </summary>
public static class Program
{
    /// <summary>A frame's length: a binary fraction of a second, so game time adds up exactly.</summary>
    public const float FrameTime = 1f / 64;

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Type(line);
    }

    /// <summary>Registers the scenes, sets the player settings and loads "Menu".</summary>
    public static void Start()
    {
        // The builders must be registered before the first load, because Engine.Frame runs
        // scenes[name] and a name with no builder throws KeyNotFoundException.
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Game"] = BuildGame;
        // The tests expect this identifier at the end of the store link that "OnButton Game"
        // opens.
        Application.identifier = "com.example.robot_game";
        // LoadScene only records the name, so Frames runs the frame that builds the scene and then
        // one more in which its behaviours start.
        SceneManager.LoadScene("Menu");
        Frames();
    }

    /// <summary>
    /// "wait seconds" lets game time pass; "slider value" moves a slider that is shown; "Method
    /// [argument]" calls that public method on the scene's behaviour that has it.
    /// </summary>
    public static void Type(string line)
    {
        // The limit of two keeps everything after the first space as one argument: "PopYes More
        // Yes" calls PopYes with "More Yes".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : null;
        // "wait" with no number, or one that does not parse, fails TryParse and is looked up like
        // any other word below.
        if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The wait rounds up to whole frames: "wait 1.1" gives 1.1 × 64 = 70.4, so 71 frames
            // of game time, which is 1.109375 s.
            for (int frame = 0; frame < Math.Ceiling(seconds / FrameTime); frame++) Engine.Frame(FrameTime);
            return;
        }
        // FindObjectsOfType skips objects that are not active in the hierarchy. So the sliders
        // under the hidden settings panel answer only after "OnButton Settings" shows it.
        var slider = GameObject.FindObjectsOfType<Slider>().FirstOrDefault(s => s.gameObject.name == words[0]);
        // DeclaredOnly matches only public methods declared on the behaviour's own class, so
        // inherited members such as StartCoroutine never answer. The first active behaviour that
        // declares the name is used.
        var call = GameObject.FindObjectsOfType<MonoBehaviour>()
            .Select(b => (behaviour: b, method: b.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
            .FirstOrDefault(c => c.method != null);
        try
        {
            // A slider wins over a method of the same name. A missing value makes float.Parse
            // throw ArgumentNullException, which the catch below reports.
            if (slider != null) slider.value = float.Parse(argument, CultureInfo.InvariantCulture);
            else if (call.method != null) call.method.Invoke(call.behaviour, call.method.GetParameters()
                .Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            else Console.WriteLine("nothing here answers to '" + line + "'");
        }
        catch (Exception e) when (e is FormatException || e is ArgumentNullException || e is TargetParameterCountException)
        {
            Console.WriteLine("'" + line + "': that argument does not fit");
        }
        // Each handled line, even a rejected one, is followed by a frame, so Update and any due
        // coroutines run before the next line is read.
        Frames();
    }

    /// <summary>One frame, and one more after a scene load, so the new scene starts at once.</summary>
    static void Frames()
    {
        // Frame returns true after a load, so the loop runs one more frame in which the new
        // scene's behaviours get Start. A load requested in that frame keeps the loop going.
        while (Engine.Frame(FrameTime)) { }
    }

    /// <summary>
    /// Scenes are built with Engine logging off, so hiding an object here prints nothing.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        var panel = new GameObject(name, parent);
        panel.SetActive(false);
        return panel;
    }

    static void BuildMenu()
    {
        // The menu's AudioSource sits on the root object; the settings test reads its volume
        // through Find<AudioSource>.
        var menu = new GameObject("Menu").AddComponent<MenuSceneHandler>();
        var root = menu.gameObject;
        root.AddComponent<AudioSource>();
        menu.mainMenu = new GameObject("mainMenu", root);
        menu.levelScreen = Hidden("levelScreen", root);
        menu.loading = Hidden("loading", root);
        menu.loading.AddComponent<LoadingHandler>();
        menu.exitScreen = Hidden("exitScreen", root);
        menu.settings = Hidden("settings", root);
        // The start values are set during the build, so they print nothing; later moves print a
        // line.
        menu.sensitivity = new GameObject("sensitivity", menu.settings).AddComponent<Slider>();
        menu.sensitivity.value = 0.5f;
        menu.sound = new GameObject("sound", menu.settings).AddComponent<Slider>();
        menu.sound.value = 1;
        menu.RatePanel = Hidden("RatePanel", root);
        menu.MorePanel = Hidden("MorePanel", root);
        menu.PrivacyPanel = Hidden("PrivacyPanel", root);
        // Level n is given n minutes and 30 seconds unless a test overrides the entry. Both arrays
        // have one entry for each of the ten levels.
        menu.levelMinutes = Enumerable.Range(1, 10).ToArray();
        menu.levelSeconds = Enumerable.Repeat(30f, 10).ToArray();
        // Creation order fixes the child indexes the tests rely on. A level's child 0 is its
        // button, and under the button child 0 is the label and child 1 is the lock.
        menu.levelScreen.AddComponent<LevelSelecton>().levels = Enumerable.Range(1, 10).Select(n =>
        {
            var level = new GameObject("Level " + n, menu.levelScreen);
            var button = new GameObject("Level " + n + " button", level);
            button.AddComponent<Button>();
            new GameObject("Level " + n + " label", button);
            // Level 1 is never locked, so its lock icon starts hidden.
            new GameObject("Level " + n + " lock", button).SetActive(n > 1);
            return level;
        }).ToArray();
    }

    static void BuildGame()
    {
        var master = new GameObject("LevelMaster").AddComponent<LevelMasterHandler>();
        var root = master.gameObject;
        // All ten levels start hidden; level n is levels[n - 1], so level 3 is index 2.
        master.levels = Enumerable.Range(1, 10).Select(n => Hidden("Level " + n, root)).ToArray();
        master.levelObjectives = Enumerable.Range(1, 10).Select(n => "Objective of level " + n).ToArray();
        master.objectiveScreen = Hidden("objectiveScreen", root);
        master.objectiveText = new GameObject("objectiveText", master.objectiveScreen).AddComponent<Text>();
        master.levelWin = Hidden("levelWin", root);
        master.env = new GameObject("env", root);
        master.playerCam = new GameObject("playerCam", root);
        master.vehicles = Hidden("vehicles", root);

        var controls = new GameObject("Controls").AddComponent<MiscControls>();
        var player = controls.player = new GameObject("player");
        player.AddComponent<Animator>();
        player.AddComponent<vShooterManager>();
        player.AddComponent<vMeleeManager>();
        controls.katana = Hidden("katana", player);
        controls.katana.AddComponent<vMeleeWeapon>();
        controls.shoulderKatana = new GameObject("shoulderKatana", player);
        controls.gun = new GameObject("gun", player);
        controls.gun.AddComponent<vShooterWeapon>();
        controls.aimButton = new GameObject("aimButton");
        controls.aimButton.AddComponent<Animator>();
        // With no parent, levelfail is a root object. The same object is handed to the timer on
        // the last line, so both scripts show one fail screen.
        controls.levelfail = Hidden("levelfail", null);
        controls.shoot = new GameObject("shoot");
        // The shoot image starts with the punch sprite, and controls.punchImage is that same
        // object. gunImage is only created, not shown.
        controls.shoot.AddComponent<Image>().sprite = controls.punchImage = new Sprite { name = "punchImage" };
        controls.gunImage = new Sprite { name = "gunImage" };

        var timer = new GameObject("Timer").AddComponent<TimerHandler>();
        timer.timer = new GameObject("timer", timer.gameObject).AddComponent<Text>();
        timer.levelFail = controls.levelfail;
    }
}
