// The start: does the engine's part for scene 0. It creates the object carrying MainScene, with the
// values the scene would give it, runs frames, prints the screen as text each time it settles, and
// takes the player's input from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using BrateVo.DotRike.Pages;
using InGame;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const int SettleFrames = 30;
    const int MaxFrames = 3000;

    static int Main(string[] args)
    {
        EngineLoop.Reset();

        // The engine has the game's scripts loaded before it opens a scene.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MainScene).TypeHandle);
        // Scene 0 holds the object carrying MainScene; a scene named as the argument (a page's own
        // scene, e.g. RanchPage) is opened alone, and it asks for scene 0 itself.
        EngineLoop.SetBuildScene(0, LoadMainScene);
        if (args.Length > 0) UnityEngine.SceneManagement.SceneManager.LoadScene(args[0]);
        else LoadMainScene();

        var last = Settle();
        Console.WriteLine(last);

        string line;
        string held = null;
        while ((line = Console.ReadLine()) != null)
        {
            if (held != null) EngineLoop.ReleaseButton(held);
            held = null;
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line == "quit") break;
            // A pad button before the rest of the line is held while the rest is done (B held
            // with a direction dashes, Y held only turns).
            if (line.StartsWith("Fire") && line.Contains(' '))
            {
                held = line.Substring(0, line.IndexOf(' '));
                line = line.Substring(held.Length).Trim();
                EngineLoop.PressButton(held);
            }
            s_MessagesBefore = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<MessageLog>()).Sum(x => x.History.Count());

            if (line.StartsWith("click "))
            {
                var target = FindClickable(line.Substring(6).Trim());
                if (target == null)
                {
                    Console.WriteLine($"(nothing to click named {line.Substring(6).Trim()})");
                    continue;
                }
                EngineLoop.Click(target);
            }
            else if (line.StartsWith("frames ") && int.TryParse(line.Substring(7), out var frames))
            {
                EngineLoop.RunFrames(frames);
            }
            else if (line.StartsWith("slide ") && line.Split(' ').Length == 3 && float.TryParse(line.Split(' ')[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var to))
            {
                // The player drags a slider (named as its object) to a value.
                var slider = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Slider>()).FirstOrDefault(x => x.gameObject.activeInHierarchy && x.name == line.Split(' ')[1]);
                if (slider == null)
                {
                    Console.WriteLine($"(nothing to slide named {line.Split(' ')[1]})");
                    continue;
                }
                slider.value = to;
            }
            else
            {
                EngineLoop.TapButton(line);
            }

            var screen = Settle();
            if (screen != last) Console.WriteLine(screen);
            last = screen;
        }
        return 0;
    }

    /// <summary>
    /// The object carrying MainScene with the values the scene gives it: the server's data (and
    /// the data of each language folder beside it, named after the folder).
    /// </summary>
    static void LoadMainScene()
    {
        var prefab = Resources.Load<GameObject>("MainScene");
        var scene = prefab.GetComponent<MainScene>();
        var folder = Path.Combine(AppContext.BaseDirectory, "data");
        SetField(scene, "_serverData", new TextAsset(File.ReadAllText(Path.Combine(folder, "DummyApi.json"))));
        SetField(scene, "_languageServerData", Directory.GetDirectories(folder)
            .Select(x => new TextAsset(File.ReadAllText(Path.Combine(x, "DummyApi.json"))) { name = Path.GetFileName(x) }).ToArray());
        SetField(scene, "_isPreferPrefab", true);
        var root = UnityEngine.Object.Instantiate(prefab);
        root.name = "MainScene";
        // The scene's camera is its main camera.
        root.GetComponent<MainScene>().GetComponentInChildren<Camera>().tag = "MainCamera";
    }

    /// <summary>
    /// How many messages the dungeon's log had when the last input came.
    /// </summary>
    static int s_MessagesBefore;

    static void SetField(object target, string name, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field == null) continue;
            field.SetValue(target, value);
            return;
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    /// <summary>
    /// Runs frames until the screen has stayed the same for a while (work on other threads, such
    /// as the API client's, takes real time).
    /// </summary>
    static string Settle()
    {
        var screen = Screen();
        var same = 0;
        var sameSince = DateTime.UtcNow;
        for (var i = 0; i < MaxFrames; i++)
        {
            EngineLoop.RunFrame();
            var now = Screen();
            // A screen with nothing on it yet (the first page still loading) has not settled.
            if (now == screen && now.Length > 0)
            {
                if (++same >= SettleFrames && DateTime.UtcNow - sameSince > TimeSpan.FromMilliseconds(500)) break;
            }
            else
            {
                screen = now;
                same = 0;
                sameSince = DateTime.UtcNow;
            }
            Thread.Sleep(1);
        }
        return Screen();
    }

    /// <summary>
    /// The active pages and dialogs with their visible texts and buttons.
    /// </summary>
    static string Screen()
    {
        var text = new StringBuilder();
        foreach (var root in EngineLoop.GetRootGameObjects().Where(x => x.activeInHierarchy))
        {
            Print(root.transform, text);
        }
        return text.ToString().TrimEnd();
    }

    static void Print(Transform transform, StringBuilder text)
    {
        var obj = transform.gameObject;
        if (!obj.activeInHierarchy) return;

        var view = obj.GetComponents<MonoBehaviour>().FirstOrDefault(x => x is PageViewBase || x is DialogBase);
        if (view != null) text.AppendLine($"== {view.GetType().Name}");

        // The dungeon's key pad on one line.
        if (obj.GetComponent<KeyPad>() != null)
        {
            text.AppendLine("  " + string.Join(" ", obj.GetComponentsInChildren<Button>().Select(x => $"[{x.name}]")
                .Concat(obj.GetComponentsInChildren<Toggle>().Select(x => $"({(x.isOn ? "x" : " ")}) {x.name}"))));
            return;
        }

        // The messages of the dungeon's log since the last input (its window empties a few seconds
        // after each, before the screen settles).
        var log = obj.GetComponent<MessageLog>();
        if (log != null)
        {
            var history = log.History.ToArray();
            foreach (var message in history.Skip(history.Length < s_MessagesBefore ? 0 : s_MessagesBefore).Select(x => string.Join(" ", x)))
                text.AppendLine("  > " + Plain(message));
            return;
        }

        // The dungeon's HUD on one line: each value under its name (floor, level, hp, gold, satiety…).
        if (obj.GetComponent<UIView>() != null)
        {
            text.AppendLine("  " + string.Join("  ", obj.GetComponentsInChildren<Text>().Where(x => !x.name.EndsWith("LabelText") && !string.IsNullOrEmpty(x.text))
                .Select(x => x.name.TrimStart('_').Replace("ValueText", "").Replace("Text", "") + " " + x.text)));
            return;
        }

        var button = obj.GetComponent<Button>();
        if (button != null)
        {
            // The button's other texts (a row's name, price...) follow its label.
            var more = button.GetComponentsInChildren<Text>().Select(x => Plain(x.text)).Where(x => !string.IsNullOrEmpty(x)).Skip(1);
            text.AppendLine($"  [{Label(button)}]{(button.interactable ? "" : " (disabled)")}{string.Concat(more.Select(x => " " + x))}");
        }
        else
        {
            var label = obj.GetComponent<Text>();
            if (label != null && !string.IsNullOrEmpty(label.text) && obj.GetComponentInParent<Button>() == null)
                text.AppendLine($"  {Plain(label.text)}");
            var toggle = obj.GetComponent<Toggle>();
            if (toggle != null) text.AppendLine($"  ({(toggle.isOn ? "x" : " ")}) {obj.name}");
            var slider = obj.GetComponent<Slider>();
            if (slider != null) text.AppendLine($"  <{slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)}> {obj.name}");
        }

        for (var i = 0; i < transform.childCount; i++) Print(transform.GetChild(i), text);

        var dungeon = obj.GetComponent<MainSystem>();
        if (dungeon != null && dungeon.Floor != null && dungeon.Player != null) PrintFloor(dungeon, text);
    }

    /// <summary>
    /// The floor from the dungeon's map model, one character a cell, as the map view draws it
    /// with what the player sees on it (README gives the key): # wall, . floor, ~ water, > stairs,
    /// ^ trap, ! item, E enemy, @ the player.
    /// </summary>
    static void PrintFloor(MainSystem dungeon, StringBuilder text)
    {
        var map = dungeon.Floor.Map;
        for (var row = 0; row < map.Rows; row++)
            text.AppendLine(("  " + new string(Enumerable.Range(0, map.Cols).Select(col => Cell(dungeon, new Loc(row, col))).ToArray())).TrimEnd());
    }

    static char Cell(MainSystem dungeon, Loc loc)
    {
        var map = dungeon.Floor.Map;
        if (dungeon.Player.Loc == loc) return '@';
        if (dungeon.FindEnemy(loc)?.Visible == true) return 'E';
        if (dungeon.FindFieldItem(loc)?.Visible == true) return '!';
        if (dungeon.FindFieldTrap(loc)?.Visible == true) return '^';
        if (loc == map.StairsLoc && map.StairsVisible == MapModel.StairsVisibleState.IsShowing) return '>';
        var cell = map.MapData[loc.Row, loc.Col];
        return cell == MapChar.Wall ? '#' : cell == MapChar.Water ? '~' : cell == MapChar.None ? ' ' : '.';
    }

    static string Label(Button button)
    {
        var label = button.GetComponentsInChildren<Text>().Select(x => x.text).FirstOrDefault(x => !string.IsNullOrEmpty(x));
        return label == null ? button.name : Plain(label);
    }

    /// <summary>
    /// A rich text as the screen shows it: without its tags (colour, bold, italics, size).
    /// </summary>
    static string Plain(string text) => System.Text.RegularExpressions.Regex.Replace(text, "</?(color|b|i|size)(=[^>]*)?>", "");

    static GameObject FindClickable(string name)
    {
        var buttons = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Button>()).Where(x => x.gameObject.activeInHierarchy).ToArray();
        // The dialog opened last lies over the rest: a button of the same name there comes first.
        var top = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<DialogBase>()).LastOrDefault(x => x.gameObject.activeInHierarchy);
        buttons = buttons.OrderBy(x => top != null && x.GetComponentInParent<DialogBase>() == top ? 0 : 1).ToArray();
        var button = buttons.FirstOrDefault(x => Label(x) == name) ?? buttons.FirstOrDefault(x => x.name == name);
        if (button != null) return button.gameObject;
        // A row's label may lie beside its button (not inside it): the nearest button around the label.
        var text = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Text>()).FirstOrDefault(x => x.gameObject.activeInHierarchy && x.text == name);
        for (var t = text?.transform.parent; t != null; t = t.parent)
        {
            button = t.GetComponentsInChildren<Button>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
            if (button != null) return button.gameObject;
        }
        return EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Transform>()).Select(x => x.gameObject)
            .FirstOrDefault(x => x.activeInHierarchy && x.name == name);
    }
}
