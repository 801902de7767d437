// The host's part: loads the Game scene, runs one frame, then runs typed commands and prints a status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {
    // The settings panel's buttons and the SettingsController methods they are wired to.
    static Dictionary<string, string> settingsButtons = new Dictionary<string, string> {
        { "back", "Return" }, { "close", "HidePanel" }, { "music", "Music" }, { "sfx", "SFX" },
        { "advice", "Advice" }, { "tutorial", "Tutorial" }, { "haptic", "Haptic" }, { "googleplay", "GooglePlay" },
        { "language", "Idioma" }, { "credits", "Creditos" }, { "restore", "Restore" }, { "click", "ClickSound" },
    };

    public static void Main(string[] args) {
        // The loop stops one short of the end so that args[i + 1] always exists. For example,
        // "--screen 800x600" splits on 'x' into width 800 and height 600, and a malformed size
        // throws out of Main. For "--lang Spanish" the language becomes Spanish, and any
        // unparsable name becomes Unknown. Both options are applied before Start, so the scene
        // sees them when it loads.
        for (int i = 0; i + 1 < args.Length; i++) {
            if (args[i] == "--screen") {
                string[] size = args[i + 1].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            if (args[i] == "--lang") {
                Application.systemLanguage = Enum.TryParse(args[i + 1], out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }
        Start();
        Console.WriteLine(Status());
        // Reads lines until input ends and prints each command's reply, which is the status line,
        // a help line or a message from Show.
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Command(line));
    }

    public static void Start() {
        // Invariant culture makes the "0.00" formats in Status and the float.Parse in "wait" use a
        // dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("Game");
        // This first frame lets the scene's components wake, so Game.obj and Hero.obj are set
        // before Status reads them.
        Engine.Frame();
    }

    public static string Command(string line) {
        // Empty entries are dropped, so repeated spaces don't shift the words, and any words after
        // the second are ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "", arg = words.Length > 1 ? words[1] : "";
        try {
            switch (command) {
                case "":
                    break;
                case "wait":
                    // Seconds are turned into a whole number of frames. For example, "wait 1" with
                    // a deltaTime of 0.02 runs 1 / 0.02 = 50 frames, and zero or a negative value
                    // runs none.
                    for (int i = (int)Math.Round(float.Parse(arg) / Time.deltaTime); i > 0; i--) Engine.Frame();
                    break;
                case "tap":
                    // Ctrl is down for one frame; the hero acts on it in the next frame's physics step.
                    Engine.Frame(KeyCode.LeftControl);
                    Engine.Frame();
                    break;
                case "play":
                    // Each command first checks through Shown that its panel is present, so a
                    // command given on the wrong screen only prints a note.
                    if (!Shown("TitleCanvas")) break;
                    GameObject.Find("TitleCanvas").SetActive(false);
                    Game.obj.startGame();
                    break;
                case "pause":
                    if (Shown("Pause")) Game.obj.pauseGame();
                    break;
                case "again":
                    if (Shown("ResultsPanel")) Game.obj.resetGame();
                    break;
                case "gift":
                    // "gift N" looks up the ribbon named "Ribbon" + N, the name
                    // ResultScreenController.Initialize gives ribbon N.
                    if (Shown("ResultsPanel")) GameObject.Find("Ribbon" + arg).SendMessage("ActivateGift");
                    break;
                case "settings":
                    if (Shown("TitleCanvas")) GameObject.Find("_SettingsController").SendMessage("ShowPanel");
                    break;
                case "show":
                    return Show(arg);
                default:
                    // An unknown word returns the help text instead of the status line.
                    if (!settingsButtons.ContainsKey(command)) {
                        return "commands: wait S, tap, play, pause, again, gift N, settings, show NAME, " + string.Join(", ", settingsButtons.Keys);
                    }
                    if (Shown("SettingsCanvas")) GameObject.Find("_SettingsController").SendMessage(settingsButtons[command]);
                    break;
            }
        }
        catch (Exception e) {
            // A failing command, such as "wait abc", is printed, and the status line is still
            // returned, so the input loop goes on.
            Console.WriteLine(e);
        }
        return Status();
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so a hidden panel counts as not shown.
    /// </summary>
    static bool Shown(string name) {
        if (GameObject.Find(name) != null) return true;
        Console.WriteLine(name + " is not shown");
        return false;
    }

    public static string Status() {
        Game game = Game.obj;
        Hero hero = Hero.obj;
        // Paused wins over ended, and ended wins over started; with none of the three flags set,
        // the state is idle.
        string state = game.isGamePaused ? "paused" : game.isGameEnded ? "ended" : game.isGameStarted ? "started" : "idle";
        Vector3 p = hero.transform.position;
        return $"score={game.score} coins={game.coinsTxt.text} best={game.bestTxt.text} data={game.dataTxt.text} state={state} "
            + $"hero={p.x:0.00},{p.y:0.00} speed={hero.speed:0.00} step={hero.stepTile} "
            + $"corner={Scenario.obj.isCorner.ToString().ToLower()} enemy={hero.enemyAhead.ToString().ToLower()}";
    }

    /// The object named by a path of names, "Ribbon0/Gift", active or not.
    public static GameObject Find(string path) {
        // The first name is matched among Engine.Objects, then each further name among the direct
        // children of the previous match only. The first match wins when names repeat, and a
        // missing step yields null.
        string[] names = path.Split('/');
        GameObject go = Engine.Objects.FirstOrDefault(o => o.name == names[0]);
        foreach (string name in names.Skip(1)) {
            if (go == null) break;
            go = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).FirstOrDefault(c => c.name == name);
        }
        return go;
    }

    public static string Show(string name) {
        GameObject go = Find(name);
        if (go == null) return name + ": no such object";
        Vector3 p = go.transform.position;
        // Child names are joined by commas. Each component that is present then adds its own
        // fields to the line.
        string children = string.Join(",", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject.name));
        string s = $"{name} active={go.activeInHierarchy} pos={p.x:0.##},{p.y:0.##} children={children}";
        Text text = go.GetComponent<Text>();
        if (text != null) s += $" text=\"{text.text}\" font={text.font}";
        Image image = go.GetComponent<Image>();
        if (image != null) s += $" sprite={image.sprite} color={image.color}";
        Animator animator = go.GetComponent<Animator>();
        if (animator != null) s += $" state={animator.state} bools={animator.Bools}";
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null) s += $" playing={audio.isPlaying} volume={audio.volume}";
        return s;
    }
}
