// Stand-in for the Unity player: builds the scenes and runs frames on commands read one a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static bool ended;

    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.error = Console.Out.WriteLine;
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line, Console.Out)) { }
        return 0;
    }

    /// <summary>Registers the scene builders, clears the engine and builds MenuScene, the first scene.</summary>
    public static void Start()
    {
        SceneManager.Register("MenuScene", MenuScene.Build);
        SceneManager.Register("GameScene", GameScene.Build);
        ended = false;
        Engine.Reset();
        Engine.Load("MenuScene");
    }

    /// <summary>Runs one command; false once the Player has ended (quit or Application.Quit).</summary>
    public static bool Execute(string line, TextWriter output)
    {
        if (ended) return false;
        Engine.error = output.WriteLine;
        int hash = line.IndexOf('#');
        string[] words = (hash < 0 ? line : line.Substring(0, hash)).Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0], arg = words.Length > 1 ? words[1].Trim() : "";
        GameObject go = null;
        KeyCode key = KeyCode.None;
        if ((command == "click" || command == "enter" || command == "exit" || command == "get") && (go = GameObject.Find(arg)) == null)
            output.WriteLine("no such object: " + arg);
        else if ((command == "click" || command == "enter") && !Shown(go.transform))
        {
            // A collapsed object has no area to hit: the click lands on nothing.
            output.WriteLine("not shown: " + arg);
            if (command == "click") { Input.Click(0); Frames(1); }
        }
        else if ((command == "key" || command == "hold" || command == "release") && (!Enum.TryParse(arg, out key) || !Enum.IsDefined(key)))
            output.WriteLine("no such key: " + arg);
        else switch (command)
        {
            case "click":
                Input.Click(0);
                // The three mouse messages and the button's onClick all go out in one frame, to
                // the object whether or not it has a collider. Unity sends OnMouseDown and
                // OnMouseUp only to a collider under the pointer, and raises onClick through its
                // event system.
                Engine.Frame(() =>
                {
                    go.SendMessage("OnMouseDown");
                    go.SendMessage("OnMouseUp");
                    go.SendMessage("OnMouseUpAsButton");
                    Button button = go.GetComponent<Button>();
                    if (button != null && button.interactable)
                        try { button.onClick.Invoke(); } catch (Exception e) { Engine.Report("Button.onClick", e); }
                });
                break;
            case "rclick": Input.Click(1); Frames(1); break;
            case "enter": Engine.Frame(() => { go.SendMessage("OnMouseEnter"); go.SendMessage("OnMouseOver"); }); break;
            case "exit": Engine.Frame(() => go.SendMessage("OnMouseExit")); break;
            case "key": Input.Press(key); Frames(1); Input.Release(key); Frames(1); break;
            case "hold": Input.Press(key); Frames(1); break;
            case "release": Input.Release(key); Frames(1); break;
            case "frames":
                if (int.TryParse(arg, out int n)) Frames(n); else output.WriteLine("not a number: " + arg);
                break;
            case "show":
                output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
                foreach (Transform root in Engine.Roots) Show(root, root.name, output);
                break;
            case "get": Get(go, arg, output); break;
            case "quit": ended = true; break;
            default: output.WriteLine("unknown command: " + command); break;
        }
        return !(ended |= Application.quitRequested);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n && !Application.quitRequested; i++) Engine.Frame();
    }

    static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");

    /// <summary>True when the object and all its ancestors have a non-zero x scale.</summary>
    static bool Shown(Transform t) => t == null || (t.localScale.x != 0 && Shown(t.parent));

    /// <summary>Prints each non-empty Text under t, skipping objects with a zero x scale.</summary>
    static void Show(Transform t, string path, TextWriter output)
    {
        if (t.localScale.x == 0) return;
        Text text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) output.WriteLine(path + ": " + Escape(text.text));
        foreach (Transform child in t) Show(child, path + "/" + child.name, output);
    }

    /// <summary>One line: scale, position, and the sprite, colour, text and button state where the object has them.</summary>
    static void Get(GameObject go, string path, TextWriter output)
    {
        string line = $"{path}: scale {go.transform.localScale} position {go.transform.position}";
        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null) line += $" sprite {(renderer.sprite == null ? "none" : renderer.sprite.name)} color {renderer.color}";
        Image image = go.GetComponent<Image>();
        if (image != null) line += $" image {(image.sprite == null ? "none" : image.sprite.name)} color {image.color}";
        Text text = go.GetComponent<Text>();
        if (text != null) line += $" text \"{Escape(text.text ?? "")}\" color {text.color}";
        Button button = go.GetComponent<Button>();
        if (button != null) line += button.interactable ? " button interactable" : " button not interactable";
        output.WriteLine(line);
    }
}
