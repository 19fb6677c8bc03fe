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
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const int SettleFrames = 30;
    const int MaxFrames = 3000;

    static int Main()
    {
        EngineLoop.Reset();

        var prefab = Resources.Load<GameObject>("MainScene");
        var scene = prefab.GetComponent<MainScene>();
        var data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "DummyApi.json"));
        SetField(scene, "_serverData", new TextAsset(data));
        SetField(scene, "_isPreferPrefab", true);
        var root = UnityEngine.Object.Instantiate(prefab);
        root.name = "MainScene";
        // The scene's camera is its main camera.
        root.GetComponent<MainScene>().GetComponentInChildren<Camera>().tag = "MainCamera";

        var last = Settle();
        Console.WriteLine(last);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line == "quit") break;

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
            if (now == screen)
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

        var button = obj.GetComponent<Button>();
        if (button != null)
        {
            text.AppendLine($"  [{Label(button)}]{(button.interactable ? "" : " (disabled)")}");
        }
        else
        {
            var label = obj.GetComponent<Text>();
            if (label != null && !string.IsNullOrEmpty(label.text) && obj.GetComponentInParent<Button>() == null)
                text.AppendLine($"  {label.text}");
            var toggle = obj.GetComponent<Toggle>();
            if (toggle != null) text.AppendLine($"  ({(toggle.isOn ? "x" : " ")}) {obj.name}");
        }

        for (var i = 0; i < transform.childCount; i++) Print(transform.GetChild(i), text);
    }

    static string Label(Button button)
    {
        var label = button.GetComponentsInChildren<Text>().Select(x => x.text).FirstOrDefault(x => !string.IsNullOrEmpty(x));
        return label ?? button.name;
    }

    static GameObject FindClickable(string name)
    {
        var buttons = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Button>()).Where(x => x.gameObject.activeInHierarchy).ToArray();
        var button = buttons.FirstOrDefault(x => Label(x) == name) ?? buttons.FirstOrDefault(x => x.name == name);
        if (button != null) return button.gameObject;
        return EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Transform>()).Select(x => x.gameObject)
            .FirstOrDefault(x => x.activeInHierarchy && x.name == name);
    }
}
