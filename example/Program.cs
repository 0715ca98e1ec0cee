// The start: does the host's part that Unity does in the game. It builds the scene as the Unity
// scene would, fills the public fields as the Inspector would, runs frames and turns typed
// commands into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every object made through Make, in creation order. BuildScene empties it and Show prints its
    /// active members in this order.
    /// </summary>
    static readonly List<GameObject> ui = new List<GameObject>();

    public static void Main(string[] args)
    {
        // UTF-8 output lets the poem characters and the '□' that Show prints reach the console
        // intact.
        Console.OutputEncoding = Encoding.UTF8;
        // The word "testing" anywhere among the arguments sets GameManager2.isTesting on every
        // build of the scene.
        Start(args.Contains("testing"));
        string line;
        // Reading ends at end of input or at a line that trims to "quit". Empty answers print
        // nothing.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = Command(line);
            if (answer != "")
            {
                Console.WriteLine(answer);
            }
        }
    }

    /// <summary>
    /// Builds the scene, registers that builder for scene loads and runs a frame.
    /// </summary>
    public static void Start(bool testing)
    {
        // SceneManager keeps this builder under "Main", so a scene load rebuilds the same scene.
        // Engine.Frame carries out a pending load.
        UnityEngine.SceneManagement.SceneManager.Register("Main", () => BuildScene(testing));
        BuildScene(testing);
        // This first frame runs Start on each live behaviour, so the first typed command meets
        // started components.
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one typed command, then lets a frame pass; returns what it has to say.
    /// </summary>
    public static string Command(string line)
    {
        // Splitting with empty entries removed turns "  click  Foo" into ["click", "Foo"]. A blank
        // line gives no words and returns at once without a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string answer = "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                return "";
            case "click":
                answer = Click(words.Skip(1).ToArray());
                break;
            case "key":
                // A missing or unknown key name answers with every KeyCode name, and no frame
                // passes.
                if (words.Length < 2 || !Enum.TryParse(words[1], out KeyCode key))
                {
                    return "keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode)));
                }
                Input.Press(key);
                break;
            case "tap":
                Input.Click();
                break;
            case "slider":
                GameManager2 gameManager = Manager<GameManager2>();
                // Invariant culture reads "0.5" the same under any locale. The value is set
                // directly, then OnSliderChange is called to act on it.
                gameManager.poemSlider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
                gameManager.OnSliderChange();
                break;
            case "put":
                // Only the first character of the fourth word is used, so "put 0 1 2 ab" puts a
                // cube of 'a'.
                answer = Put(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3]), words[4][0]);
                break;
            case "wait":
                // Frames run until the summed deltaTime reaches the seconds: with a deltaTime of
                // d, "wait S" runs about S/d frames. It returns without the extra frame the other
                // commands get.
                for (float t = 0; t < float.Parse(words[1], CultureInfo.InvariantCulture); t += Time.deltaTime)
                {
                    Engine.Frame();
                }
                return "";
            case "show":
                return Show();
            default:
                return "commands: click METHOD [ARG], key KEY, tap, slider N, put SIDE ROW COL CHAR, wait SECONDS, show, quit";
        }
        // The frame comes after the action, so a key pressed above is seen by that frame's Update
        // before the frame clears its input. A cube moved by put is checked against the tapes in
        // this same frame.
        Engine.Frame();
        return answer;
    }

    static T Manager<T>()
    {
        // AudioManager is looked up on "Audio Manager" and every other type on "Game Manager".
        // Find returns only active objects.
        return GameObject.Find(typeof(T) == typeof(AudioManager) ? "Audio Manager" : "Game Manager").GetComponent<T>();
    }

    /// <summary>
    /// What a button, toggle or dropdown does: a public method of GameManager2 or AudioManager.
    /// </summary>
    static string Click(string[] words)
    {
        // GameManager2 is searched first, so a method that both managers have with the same
        // parameter count is called on GameManager2.
        foreach (object target in new object[] { Manager<GameManager2>(), Manager<AudioManager>() })
        {
            // A method matches by name and parameter count. "click Foo 3" finds a public Foo
            // taking one parameter, and the first such method in GetMethods order is taken.
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == words.Length - 1);
            if (method != null)
            {
                // Each later word is converted to its parameter's type with invariant culture, so
                // "2" becomes an int 2 or a float 2.0 as the parameter needs.
                object[] arguments = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                method.Invoke(target, arguments);
                return "";
            }
        }
        return "no button calls " + string.Join(" ", words);
    }

    /// <summary>
    /// Drags a loose cube of that character on that side onto that tape.
    /// </summary>
    static string Put(int side, int row, int collum, char character)
    {
        // FindObjectsOfType skips inactive objects, so only active tapes can be targets. Row and
        // collum must match exactly.
        TapeController tape = Tapes(side).FirstOrDefault(t => t.row == row && t.collum == collum);
        // Cubes already counted on a taped tape are left out. The first loose cube with the
        // character is taken.
        GameObject cube = LooseCubes(side).FirstOrDefault(c => c.GetComponent<TextMeshPro>().text[0] == character);
        if (tape == null || cube == null)
        {
            return tape == null ? "no such tape" : "no loose cube " + character;
        }
        // Only the position moves. FloorManager2.Update lays the cube if the tape is untaped, on
        // the cube's side and of the same character. Otherwise the cube stays there loose.
        cube.transform.position = tape.transform.position;
        return "";
    }

    /// <summary>
    /// The side's tapes row by row.
    /// </summary>
    public static IEnumerable<TapeController> Tapes(int side)
    {
        // Ordering by row, then collum, makes each row in Show read from collum 0 upward.
        return UnityEngine.Object.FindObjectsOfType<TapeController>().Where(t => t.side == side).OrderBy(t => t.row).ThenBy(t => t.collum);
    }

    /// <summary>
    /// The cubes of a side less one on each taped tape of its character.
    /// </summary>
    public static List<GameObject> LooseCubes(int side)
    {
        // Clones of the Cube prefab are named "Cube(Clone)". x decides the side: with a
        // middleOffset of 100, a cube at x 49 counts for side 0 and one at x 50 for side 1.
        List<GameObject> cubes = UnityEngine.Object.FindObjectsOfType<TextMeshPro>().Select(t => t.gameObject).Where(o => o.name == "Cube(Clone)" && o.transform.position.x >= GameManager2.middleOffset / 2 == (side == 1)).ToList();
        foreach (TapeController tape in Tapes(side).Where(t => t.isTaped))
        {
            // A laid cube has the tape's exact position, so x and z compare equal; y is ignored.
            // If no cube matches, Remove(null) removes nothing.
            cubes.Remove(cubes.FirstOrDefault(c => c.transform.position.x == tape.transform.position.x && c.transform.position.z == tape.transform.position.z && c.GetComponent<TextMeshPro>().text[0] == tape.correctChar));
        }
        return cubes;
    }

    /// <summary>
    /// The visible objects with their texts, then each side's tapes row by row and loose cubes.
    /// </summary>
    static string Show()
    {
        StringBuilder text = new StringBuilder();
        // activeInHierarchy hides the children of inactive canvases even when they are themselves
        // set visible.
        foreach (GameObject shown in ui.Where(o => o.activeInHierarchy))
        {
            // The text comes from a TMP text first, then a legacy Text, then the dropdown's index.
            // A toggle replaces it with on or off. An object with none of these is listed by name
            // alone.
            string words = shown.GetComponent<TMP_Text>()?.text ?? shown.GetComponent<Text>()?.text ?? shown.GetComponent<TMP_Dropdown>()?.value.ToString();
            Toggle toggle = shown.GetComponent<Toggle>();
            words = toggle == null ? words : toggle.isOn ? "on" : "off";
            // Newlines become " / " so that each object stays on one output line.
            text.AppendLine(words == null ? shown.name : shown.name + ": " + words.Replace("\n", " / "));
        }
        for (int side = 0; side < 2; side++)
        {
            foreach (IGrouping<int, TapeController> row in Tapes(side).GroupBy(t => t.row))
            {
                // A taped tape shows its character and an untaped one shows '□'. For example,
                // "side 0 row 1: 春□□" has one tape taped.
                text.AppendLine("side " + side + " row " + row.Key + ": " + string.Concat(row.Select(t => t.isTaped ? t.correctChar : '□')));
            }
            List<GameObject> loose = LooseCubes(side);
            if (loose.Count > 0)
            {
                text.AppendLine("side " + side + " loose cubes: " + string.Concat(loose.Select(c => c.GetComponent<TextMeshPro>().text)));
            }
        }
        // TrimEnd drops the final newline that AppendLine leaves.
        return text.ToString().TrimEnd();
    }

    /// <summary>
    /// The object starts inactive unless visible is set, and it joins ui so that Show can list it.
    /// </summary>
    static GameObject Make(string name, bool visible = false, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.SetActive(visible);
        if (parent != null)
        {
            made.transform.parent = parent.transform;
        }
        ui.Add(made);
        return made;
    }

    static GameObject[] Make(string name, int count, bool visible = false, GameObject[] parents = null)
    {
        // Names run "name 0", "name 1" and so on. When parents are given, every object is visible
        // and goes under the parent of the same index, so parents needs at least count entries.
        return Enumerable.Range(0, count).Select(i => Make(name + " " + i, visible || parents != null, parents?[i])).ToArray();
    }

    /// <summary>
    /// Adds one T to each owner and hands back the same array, so it can wrap a Make call.
    /// </summary>
    static GameObject[] With<T>(GameObject[] owners) where T : Component, new()
    {
        foreach (GameObject owner in owners)
        {
            owner.AddComponent<T>();
        }
        return owners;
    }

    static AudioSource Music(string name)
    {
        // Music objects are not put into ui, so Show never lists them.
        return new GameObject(name).AddComponent<AudioSource>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// The scene: the managers, and one object per public GameObject field of GameManager2 named
    /// after it, with the components that the code reads from it. Title, title cubes, cutoff and
    /// start buttons are visible at first.
    /// </summary>
    static void BuildScene(bool testing)
    {
        // Emptying the list keeps Show to the objects of the scene being built.
        ui.Clear();
        GameObject managerObject = new GameObject("Game Manager");
        GameManager2 gameManager = managerObject.AddComponent<GameManager2>();
        GameSL gameSL = managerObject.AddComponent<GameSL>();
        GameObject audioObject = new GameObject("Audio Manager");
        audioObject.AddComponent<AudioSource>();
        AudioManager audioManager = audioObject.AddComponent<AudioManager>();
        GameObject floorObject = new GameObject("Floor Manager");
        FloorManager2 floorManager = floorObject.AddComponent<FloorManager2>();
        TapeSpawner tapeSpawner = floorObject.AddComponent<TapeSpawner>();
        CubeSpawner cubeSpawner = floorObject.AddComponent<CubeSpawner>();
        PoemController poemController = new GameObject("Poems").AddComponent<PoemController>();

        audioManager.gameManager = gameManager;
        audioManager.ding = Clip("ding");
        audioManager.onePlayerWin = Clip("onePlayerWin");
        audioManager.gooseClip = Clip("goose");
        audioManager.applaud = Clip("applaud");
        audioManager.buttonDown = Clip("buttonDown");
        audioManager.buttonUp = Clip("buttonUp");
        audioManager.SoundOn = true;
        gameSL.gameManager = gameManager;
        gameSL.audioManager = audioManager;
        // A prefab stays out of the scene, so Find and FindObjectsOfType never return it.
        // Instantiate copies its components onto each clone, so FloorManager2 finds a
        // TapeController on each tape.
        tapeSpawner.tapePrefab = Engine.Prefab("Tape");
        tapeSpawner.tapePrefab.AddComponent<TapeController>();
        tapeSpawner.tapePrefabMedium = Engine.Prefab("TapeMedium");
        tapeSpawner.tapePrefabMedium.AddComponent<TapeController>();
        cubeSpawner.cubePrefab = Engine.Prefab("Cube");
        // CubeSpawner writes each cube's character into this TextMeshPro, and the floor and Show
        // read it back.
        cubeSpawner.cubePrefab.AddComponent<TextMeshPro>();
        floorManager.tapeSpawner = tapeSpawner;
        floorManager.cubeSpawner = cubeSpawner;

        gameManager.isTesting = testing;
        gameManager.cubeSpawner = cubeSpawner;
        gameManager.poemController = poemController;
        gameManager.floorManager = floorManager;
        gameManager.gameSL = gameSL;
        gameManager.background2pA = Music("background2pA");
        gameManager.background2pB = Music("background2pB");
        gameManager.backgroundMenu = Music("backgroundMenu");
        gameManager.background1p = Music("background1p");

        gameManager.gameTitle = Make("gameTitle", true);
        gameManager.gameTitleCubes = With<CubeControllerGameTitle>(Make("gameTitleCubes", 6, true));
        for (int i = 0; i < 6; i++)
        {
            // The six title cubes stand 3 apart along x at height 10: x = 0, 3, 6, 9, 12, 15.
            gameManager.gameTitleCubes[i].transform.position = new Vector3(i * 3, 10, 0);
        }
        gameManager.cutoff = Make("cutoff", true);
        gameManager.startButton = Make("startButton", 3, true);
        // Only the first start button carries a RawImage.
        gameManager.startButton[0].AddComponent<RawImage>();

        gameManager.floorPoemInfo = With<TextMeshPro>(Make("floorPoemInfo", 2));
        gameManager.win = Make("win", 2);
        gameManager.finish = Make("finish", 2);
        // Because these texts sit under the finish objects, Show lists them only while the
        // matching finish object is active.
        gameManager.finishPoemInfo = With<TextMeshProUGUI>(Make("finishPoemInfo", 2, parents: gameManager.finish));
        gameManager.finishTime = With<TextMeshProUGUI>(Make("finishTime", 2, parents: gameManager.finish));
        gameManager.finalTime = With<TextMeshProUGUI>(Make("finalTime", 2, parents: gameManager.win));
        gameManager.scoreObject = With<TextMeshProUGUI>(Make("scoreObject", 2));
        gameManager.poemTitleSingleCanvas = Make("poemTitleSingleCanvas");
        // This child is set visible but stays hidden until its canvas is activated.
        gameManager.poemTitleSingleObject = Make("poemTitleSingleObject", true, gameManager.poemTitleSingleCanvas);
        gameManager.poemTitleSingleText = gameManager.poemTitleSingleObject.AddComponent<TextMeshPro>();
        gameManager.addOil = Make("addOil");
        gameManager.continueEndButtonsCanvas = Make("continueEndButtonsCanvas");
        gameManager.continueButtons = Make("continueButtons", 2, parents: new[] { gameManager.continueEndButtonsCanvas, gameManager.continueEndButtonsCanvas });
        gameManager.p0ContinueEndButtonsCanvas = Make("p0ContinueEndButtonsCanvas");
        gameManager.p0SkipButton = Make("p0SkipButton", true, gameManager.p0ContinueEndButtonsCanvas);
        gameManager.p0ContinuButton = Make("p0ContinuButton", true, gameManager.p0ContinueEndButtonsCanvas);
        gameManager.p0RetryButton = Make("p0RetryButton", true, gameManager.p0ContinueEndButtonsCanvas);
        gameManager.p0EndButton = Make("p0EndButton", true, gameManager.p0ContinueEndButtonsCanvas);
        // This RectTransform takes the place of the Transform and keeps its parent and position.
        gameManager.p0EndButton.AddComponent<RectTransform>();
        gameManager.challengeScoreCanvas = Make("challengeScoreCanvas");
        gameManager.challengeScoreObject = Make("challengeScoreObject", true, gameManager.challengeScoreCanvas);
        gameManager.challengeScoreObject.AddComponent<TextMeshProUGUI>();
        gameManager.challengeWinCanvas = Make("challengeWinCanvas");
        gameManager.challengeNameObject = Make("challengeNameObject", true, gameManager.challengeWinCanvas);
        gameManager.challengeNameObject.AddComponent<TextMeshProUGUI>();
        gameManager.controllButtonsCanvas = Make("controllButtonsCanvas", 2);
        gameManager.gradeGeese = Make("gradeGeese", 12);
        gameManager.confirmButtonsCanvas = Make("confirmButtonsCanvas", 2);
        gameManager.difficultyButtonsCanvas = Make("difficultyButtonsCanvas");
        gameManager.pausePanel = Make("pausePanel");
        gameManager.topPausePanel = Make("topPausePanel");
        gameManager.settingsCanvas = Make("settingsCanvas");
        gameManager.clearRecordButton = Make("clearRecordButton", true, gameManager.settingsCanvas);
        // AddComponent returns the Toggle, so the field holds the component while ui holds its
        // object.
        gameManager.soundToggle = Make("soundToggle", true, gameManager.settingsCanvas).AddComponent<Toggle>();
        gameManager.twoPlayerDropdown = Make("twoPlayerDropdown", true, gameManager.settingsCanvas).AddComponent<TMP_Dropdown>();
        gameManager.aboutCanvas = Make("aboutCanvas");
        gameManager.challengeCanvas = Make("challengeCanvas");
        gameManager.sliderCanvas = Make("sliderCanvas");
        gameManager.poemSlider = Make("poemSlider", true, gameManager.sliderCanvas).AddComponent<Slider>();
        gameManager.sliderText = Make("sliderText", true, gameManager.sliderCanvas);
        gameManager.sliderText.AddComponent<Text>();
    }
}
