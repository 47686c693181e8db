// The host's part, as Unity's scene files and player would do it: builds each scene's objects in
// code from the scripts of src/, wires their fields and buttons, and plays them from typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Every scene builder must be registered before the first Load, because Player.Load indexes Scenes
// directly and an unknown name would throw KeyNotFoundException.
Host.Register();
Player.Load("SplashScene");
Console.WriteLine(Host.Screen());
string line;
// Reading stops when ReadLine returns null at the end of input, and each command is followed by a
// fresh screen dump.
while ((line = Console.ReadLine()) != null)
{
    Host.Run(line);
    Console.WriteLine(Host.Screen());
}

/// <summary>
/// The scene builders run inside Player.Load after it clears Objects, so every object made here
/// joins the new scene's list in creation order. That order is also the order in which Screen
/// prints objects and click searches them.
/// </summary>
public static class Host
{
    /// <summary>
    /// Length of one simulated frame in seconds; a wait is rounded to a whole number of these, so
    /// "wait 1.9" runs 19 frames.
    /// </summary>
    public const float Frame = 0.1f;

    /// <summary>
    /// A null parent makes a root object, since SetParent tolerates null.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        return o;
    }

    /// <summary>
    /// Each script gets an object of its own, named after its type. Because it is made during Load,
    /// it is in Objects when Load calls Awake and Start.
    /// </summary>
    static T Script<T>() where T : MonoBehaviour, new() => Make(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Only Text gets the initial text; a TextMeshProUGUI label starts with null text, which Screen
    /// prints as nothing after the colon.
    /// </summary>
    static T Label<T>(string name, GameObject parent = null, string text = "") where T : Behaviour, new()
    {
        var label = Make(name, parent).AddComponent<T>();
        if (label is Text t) t.text = text;
        return label;
    }

    /// <summary>
    /// For count 6 the names run from Monster0 to Monster5; Screen prints these names on buttons,
    /// and the tests match them.
    /// </summary>
    static Sprite[] Sprites(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    /// <summary>
    /// Every button gets an Image so that Screen can print its sprite name; without a sprite, the
    /// button gets one named after itself. A null onClick leaves the button with no listeners.
    /// </summary>
    static Button Button(string name, Action onClick, GameObject parent = null, Sprite sprite = null)
    {
        var o = Make(name, parent);
        o.AddComponent<Image>().sprite = sprite ?? new Sprite { name = name };
        var button = o.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The panel starts inactive, so every child under it is hidden through activeInHierarchy and
    /// cannot be clicked until the panel is activated.
    /// </summary>
    static GameObject Panel()
    {
        var panel = Make("GameOverPanel");
        panel.SetActive(false);
        return panel;
    }

    public static void Register()
    {
        Player.Scenes["SplashScene"] = () =>
        {
            // The fill starts at zero, and Screen prints it as a percentage.
            var fill = Make("Loading").AddComponent<Image>();
            fill.fillAmount = 0;
            Script<Splash>().FillImage = fill;
        };
        Player.Scenes["HomeScene"] = () =>
        {
            var home = Script<HomeScript>();
            Button("Play", home.PlayGame);
            Button("HowToPlay", home.HowToPlay);
            Button("AboutDev", home.AboutDev);
            Script<SaveLoadHighscore>().highscore = Label<Text>("HighScore");
        };
        Player.Scenes["HTPScene"] = () =>
        {
            // Five Text pages, named Page1 to Page5, are made, and every page but the first is
            // switched off, so one page shows at a time.
            var pages = Enumerable.Range(1, 5).Select(i => Label<Text>("Page" + i, text: "How to play, page " + i).gameObject).ToArray();
            foreach (var page in pages.Skip(1))
                page.SetActive(false);
            var pager = Script<Switch>();
            pager.tutorial = pages;
            Button("Next", pager.Next);
            Button("Previous", pager.Previous);
            Button("Back", Script<HomeScript>().BackToHome);
        };
        Player.Scenes["CreditScene"] = () =>
        {
            Label<Text>("Credits", text: "Made by the game's developers");
            Button("Back", Script<HomeScript>().BackToHome);
        };
        Player.Scenes["Level1_5"] = () =>
        {
            var score = Script<ScoreManager>();
            score.scoreText = Label<Text>("Score");
            var chances = Script<ChanceManager>();
            chances.scoreText = Label<Text>("Chances");
            Script<LevelManager>().scoreText = Label<Text>("Level");
            var eggs = Script<Ndog>();
            eggs.gambar = Sprites("Monster", 6);
            // benar, pointMonster and chanceMonster are the very Sprite objects stored at entries
            // 0, 4 and 5 of gambar.
            eggs.benar = eggs.gambar[0];
            eggs.pointMonster = eggs.gambar[4];
            eggs.chanceMonster = eggs.gambar[5];
            eggs.Egg = Sprites("Egg", 9);
            // Twelve buttons, Egg1 to Egg12, share one argumentless handler and start on sprite
            // Egg0.
            eggs.ndog = Enumerable.Range(1, 12).Select(i => Button("Egg" + i, eggs.Pecah, sprite: eggs.Egg[0])).ToList();
            var panel = Panel();
            // One panel is shared by ChanceManager and Ndog, and the End and Restart buttons and
            // EndText sit under it.
            chances.GameOverPanel = eggs.GameOverPanel = panel;
            score.EndText = Label<TextMeshProUGUI>("EndText", panel);
            Button("End", score.End, panel);
            Button("Restart", score.RestartGame, panel);
        };
        Player.Scenes["LevelBonus"] = () =>
        {
            var game = Script<GameController>();
            game.CellBg = new Sprite { name = "CellBg" };
            game.ObjectSprite = Sprites("Object", 6);
            // The prefab is an asset: kept out of the scene, so it is neither shown nor clicked.
            game.CellPrefab = Button("Cell", null, sprite: game.CellBg).gameObject;
            Player.Objects.Remove(game.CellPrefab);
            game.Parent = Make("Cells");
            game.TimerUi = Label<TextMeshProUGUI>("Timer");
            game.GameOverPanel = Panel();
            Button("Restart", game.RestartGame, game.GameOverPanel);
            Label<TextMeshProUGUI>("Message", game.GameOverPanel);
        };
    }

    /// <summary>Runs one typed command: "click NAME" or "wait SECONDS".</summary>
    public static void Run(string command)
    {
        // The command is split into at most two trimmed words, so "click Egg1" gives "click" and
        // "Egg1". A pair like "turn page" also has two words but falls through to the
        // unknown-command branch.
        var words = command.Split(' ', 2, StringSplitOptions.TrimEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            // This takes the first active object, in creation order, whose name matches and whose
            // Button is enabled and interactable. A button shown as "(off)" cannot be clicked, so
            // the click prints a message and leaves the scene unchanged.
            var target = Player.Objects.FirstOrDefault(o => o.name == words[1] && o.activeInHierarchy
                && o.GetComponent<Button>() is { enabled: true, interactable: true });
            if (target == null)
            {
                Console.WriteLine("no clickable button " + words[1]);
                return;
            }
            // The handler takes no argument, so the selected object is how a handler shared by
            // several buttons can know which one was clicked.
            EventSystem.current.currentSelectedGameObject = target;
            target.GetComponent<Button>().onClick.Invoke();
            // One frame follows the click because LoadScene only sets pending. Without it, a scene
            // change requested by the handler would not show until the next command.
            Player.Frame(Frame);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out var seconds))
        {
            // The frame count is rounded: "wait 0.2" gives two frames, while "wait 0.04" or a
            // negative time runs none.
            for (int i = (int)Math.Round(seconds / Frame); i > 0; i--)
                Player.Frame(Frame);
        }
        else
            Console.WriteLine("unknown command: " + command);
    }

    /// <summary>The scene's name, then a line for each active object that shows something.</summary>
    public static string Screen()
    {
        var lines = new List<string> { "[" + Player.Scene + "]" };
        foreach (var o in Player.Objects.Where(o => o.activeInHierarchy))
        {
            // Every button built here has an Image, so the button branch can read image.sprite. A
            // Text or TextMeshProUGUI component is checked first, and an object with only an Image
            // prints fillAmount times 100: 0.2 prints as 20%.
            var image = o.GetComponent<Image>();
            if (o.GetComponent<Text>() is Text text)
                lines.Add($"  {o.name}: {text.text}");
            else if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp)
                lines.Add($"  {o.name}: {tmp.text}");
            else if (o.GetComponent<Button>() is Button button)
                lines.Add($"  button {o.name} {image.sprite?.name}" + (button.enabled && button.interactable ? "" : " (off)"));
            else if (image != null)
                lines.Add($"  {o.name}: {image.fillAmount * 100:0}%");
        }
        return string.Join(Environment.NewLine, lines);
    }
}
