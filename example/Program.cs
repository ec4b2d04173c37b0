// The console host: it plays the engine's part for the game's scripts. It lays out the level scene
// in code, as the Unity scene would, runs frames and takes the player's input as typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Every level shares this one scene; the sceneLoaded handler lays out only a scene of this
    /// name, so loading any other, such as the menu, leaves an empty scene.
    /// </summary>
    public const string LevelScene = "Level";

    /// <summary>
    /// Opens the first level, then runs one command per input line until the input ends.
    /// </summary>
    public static void Main()
    {
        Open("Level1");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A malformed number or a missing coordinate, as in "press 400", is reported and
            // skipped; any other exception ends the program.
            try
            {
                Run(line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Cannot read: " + line);
            }
        }
    }

    // As the menu would: keeps LevelInfo with the chosen level, loads the level scene and runs its first frame.
    public static void Open(string levelName)
    {
        new GameObject("Level info").AddComponent<LevelInfo>();
        // When a kept LevelInfo survives from an earlier Open, the new one's Awake gives itself
        // up, so Instance still names the kept one and the level name is set there.
        LevelInfo.Instance.LevelName = levelName;
        // Assigned rather than added to, so repeated Opens keep a single handler.
        SceneManager.sceneLoaded = scene => { if (scene.name == LevelScene) LayOut(); };
        SceneManager.LoadScene(LevelScene);
        // Runs Start on every script of the new scene before the first command is read.
        Engine.Step();
    }

    // The level scene, its inspector fields set.
    public static void LayOut()
    {
        // With the stub camera's 800 by 600 pixels and orthographic size 5, the screen centre
        // (400, 300) maps to world (0, 0) and every 60 pixels is one unit.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        GameObject sound = new GameObject("Sound manager");
        sound.AddComponent<AudioSource>();
        // A script gets Awake as soon as it is added, so the component beside it is added first.
        sound.AddComponent<SoundManagerScript>();

        GameObject mage = new GameObject("Mage");
        mage.AddComponent<Animator>();
        mage.AddComponent<MageWandWave>();

        GameObject trail = new GameObject("Wand trail");
        trail.AddComponent<TrailRenderer>();
        trail.AddComponent<MouseTrail>();

        GameObject canvas = new GameObject("Canvas");
        // Fields set after AddComponent are in place for Start, which runs in the next frame, but
        // not for Awake.
        UIController ui = canvas.AddComponent<UIController>();
        ui.scoreText = Child(canvas, "Score text").AddComponent<Text>();
        GameObject lives = Child(canvas, "Lives text");
        ui.livesText = lives.AddComponent<Text>();
        ui.lifeTextAnimator = lives.AddComponent<Animator>();

        WinLoseHandler handler = new GameObject("Win lose handler").AddComponent<WinLoseHandler>();
        // Seconds of play before the level is won; the tests wait 59 seconds and see no win
        // screen, then one more and see it.
        handler.levelDuration = 60;
        handler.WinScreen = EndScreen(canvas, "Win screen", ui, "Next level", "Retry", "Menu");
        handler.LoseScreen = EndScreen(canvas, "Lose screen", ui, "Retry", "Menu");
        // Find goes through the still inactive win screen, which FindObjectsOfType would skip.
        ui.nextLevelButton = handler.WinScreen.transform.Find("Panel/Vertical Container/Next level").GetComponent<Button>();

        // Prefabs are not in the scene: they sit under an inactive object.
        GameObject prefabs = new GameObject("Prefabs");
        // Objects under it are not found by FindObjectsOfType, so their scripts get no Start or
        // Update; copies made with Instantiate have no parent and are live.
        prefabs.SetActive(false);

        SpeechBubbleGenerator speech = new GameObject("Speech").AddComponent<SpeechBubbleGenerator>();
        // The tests expect the first maxDialoguesAtStart lines to open the level in order,
        // dialogueTime seconds each, and later random bubbles to come only from the remaining
        // lines.
        speech.dialogues = new[] { "Welcome, apprentice!", "Swing your wand at what flies by.", "Let nothing get past you!",
            "Nice one!", "Keep going!", "Watch out!", "Is that all you've got?" };
        speech.maxDialoguesAtStart = 3;
        speech.dialogueTime = 2;
        speech.randomSpeechTimeMin = 3;
        speech.randomSpeechTimeMax = 6;
        speech.canvas = canvas;
        speech.speechPrefab = Child(prefabs, "Speech bubble");
        // The tests find bubbles by this child's name.
        Child(speech.speechPrefab, "Speech text").AddComponent<Text>();

        ObjectSpawner spawner = new GameObject("Spawner").AddComponent<ObjectSpawner>();
        spawner.transform.position = new Vector3(0, -4, 0);
        // With one prefab, every spawn is a copy of the vase, placed at the spawner's position.
        spawner.prefabs = new[] { Child(prefabs, "Vase") };

        CustomCursor cursor = new GameObject("Cursor").AddComponent<CustomCursor>();
        // These names are what Cursor prints and what the tests compare.
        cursor.gameCursor = new Texture2D(32, 32) { name = "Wand cursor" };
        cursor.menuCursor = new Texture2D(32, 32) { name = "Menu cursor" };
    }

    // An end screen, hidden until the game ends, with its score text and buttons wired to UIController.
    static GameObject EndScreen(GameObject canvas, string name, UIController ui, params string[] buttons)
    {
        // Inactive until the game ends, so its buttons cannot be clicked by name before then.
        GameObject screen = Child(canvas, name);
        screen.SetActive(false);
        // The path Panel/Vertical Container is what LayOut and the tests look up with Find.
        GameObject container = Child(Child(screen, "Panel"), "Vertical Container");
        Child(container, "Score text").AddComponent<Text>();
        foreach (string label in buttons)
        {
            Button button = Child(container, label).AddComponent<Button>();
            // Only Retry and Menu get listeners here; a Next level button reaches UIController as
            // its nextLevelButton instead.
            if (label == "Retry") button.onClick.AddListener(ui.OnClickRetry);
            if (label == "Menu") button.onClick.AddListener(ui.OnClickMenu);
        }
        return screen;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // One command; each but wait and show happens in a frame of its own.
    public static void Run(string line)
    {
        // At most two parts: "click Next level" gives the command "click" and the rest "Next
        // level"; an empty line gives an empty command, which returns.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // Frames are the seconds divided by the 0.02 second step, rounded: "wait 1.9" runs
                // 95 frames; a wait of 0.01 seconds or less runs none.
                for (int frames = (int)Math.Round(float.Parse(rest) / Time.deltaTime); frames > 0; frames--) Engine.Step();
                return;
            case "press":
            case "move":
                string[] xy = rest.Split(' ');
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
                // Pressing while already held is not a new press, since SetMouseButton sets the
                // down flag only on a change.
                if (words[0] == "press") Input.SetMouseButton(true);
                break;
            case "release": Input.SetMouseButton(false); break;
            case "swing": With<MageWandWave>(mage => mage.swing()); break;
            case "sound": SoundManagerScript.PlaySound(rest); break;
            case "score": With<UIController>(ui => ui.AddScore(int.Parse(rest))); break;
            case "miss": With<UIController>(ui => ui.OnMissObject()); break;
            case "click":
                // Only buttons active in the hierarchy and interactable are found, so end-screen
                // buttons work once their screen is shown, and an uninteractable Next level prints
                // the message instead.
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == rest && b.interactable);
                if (button == null) Console.WriteLine("No button to click: " + rest);
                else button.onClick.Invoke();
                break;
            case "show": Show(); return;
            case "": return;
            default: Console.WriteLine("Unknown command: " + line); return;
        }
        // Each command that did not return above gets one frame to take effect.
        Engine.Step();
    }

    static void With<T>(Action<T> act) where T : Object
    {
        // The first active instance; there is none in a scene the host does not lay out, such as
        // the menu.
        T found = Object.FindObjectOfType<T>();
        if (found == null) Console.WriteLine("No " + typeof(T).Name + " in this scene");
        else act(found);
    }

    // The active scene and level, each active object with its text, the trail's points and the cursor.
    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", level: " + LevelInfo.Instance.LevelName);
        foreach (Transform shown in Object.FindObjectsOfType<Transform>())
        {
            Text text = shown.GetComponent<Text>();
            // Every object active in the hierarchy, by its path, with its text if it has one.
            Console.WriteLine("  " + shown.path + (text == null ? "" : ": " + text.text));
        }
        TrailRenderer trail = Object.FindObjectOfType<TrailRenderer>();
        if (trail != null) Console.WriteLine("Trail: " + string.Join(" ", trail.points));
        // Empty before any cursor has been set.
        Console.WriteLine("Cursor: " + Cursor.current?.name);
    }
}
