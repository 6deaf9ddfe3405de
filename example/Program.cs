using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: loads the menu scene, runs frames, feeds the player's commands from standard input
/// and prints the screen after each command when it changed. The first argument may set the
/// screen size, as 1024x768.
/// </summary>
public class Program
{
    static string printedScreen;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            string[] size = args[0].Split('x');
            Screen.width = int.Parse(size[0]);
            Screen.height = int.Parse(size[1]);
        }
        Start();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
            PrintScreen();
        }
    }

    public static void Start()
    {
        Engine.scenes["menu"] = MenuScene.Build;
        Application.LoadLevelAsync("menu");
        Engine.Frame();
    }

    /// <summary>
    /// One of the commands: wait S, click X Y, press X Y, release, type TEXT, load SCENE, pause,
    /// lowmemory.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ');
        switch (words[0])
        {
            case "wait":
                for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60f); frames > 0; frames--)
                {
                    Engine.Frame();
                }
                break;
            case "click":
            case "press":
                Engine.Press(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                Engine.Frame();
                if (words[0] == "press")
                {
                    break;
                }
                goto case "release";
            case "release":
                Engine.Release();
                Engine.Frame();
                // A button or a field takes its input in the frame it is drawn in; the next frame
                // shows what that did.
                Engine.Frame();
                break;
            case "type":
                Engine.Type(line.Substring(5).Replace("\\b", "\b"));
                Engine.Frame();
                Engine.Frame();
                break;
            case "load":
                Application.LoadLevelAsync(words[1]);
                Engine.Frame();
                break;
            case "pause":
                Engine.Pause();
                Engine.Frame();
                break;
            case "lowmemory":
                Application.lowMemory?.Invoke();
                Engine.Frame();
                break;
        }
    }

    /// <summary>
    /// The last frame's screen, a line per GUI element.
    /// </summary>
    public static string ScreenText()
    {
        return string.Join("\n", GUI.frame.Select(element => string.Format("{0} {1} {2:0},{3:0} {4:0}x{5:0}", element.kind, element.text.Replace("\n", "\\n"), element.rect.x, element.rect.y, element.rect.width, element.rect.height)));
    }

    static void PrintScreen()
    {
        string screen = ScreenText();
        if (screen != printedScreen)
        {
            Console.WriteLine(screen);
            Console.WriteLine();
            printedScreen = screen;
        }
    }
}
