using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: registers the scenes, sets the screen, and runs frames from typed
/// commands. The tests drive the game through it too.
/// </summary>
public static class Host
{
    const string Usage = "commands: wait SECONDS | tap X Y | hold SECONDS | click BUTTON | escape | show | gizmos | quit";

    public static void Main()
    {
        Start(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start(string prefsPath)
    {
        Scenes.Register();
        Screen.width = 720;
        Screen.height = 1280;
        PlayerPrefs.path = prefsPath;
        // The frame that loads the menu, then its first frame.
        Application.LoadLevel(0);
        Application.Frame();
        Application.Frame();
    }

    public static void Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (word.Length == 0 ? "" : word[0])
            {
                case "wait":
                    Frames(float.Parse(word[1]));
                    break;
                case "tap":
                    Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0f);
                    Input.mouseDown = true;
                    Input.touchCount = 1;
                    Frames(0f);
                    break;
                case "hold":
                    // The touch is down on the frames at its start and at its end.
                    Input.touchCount = 1;
                    Frames(float.Parse(word[1]) + Time.unscaledDeltaTime);
                    break;
                case "click":
                    Click(word[1]);
                    break;
                case "escape":
                    Input.escape = true;
                    Frames(0f);
                    break;
                case "show":
                    Show();
                    break;
                case "gizmos":
                    foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
                    {
                        t.gameObject.SendMessage("OnDrawGizmos");
                    }
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine(Usage);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(Usage);
        }
    }

    // Runs the frames of that many seconds, at least one; a press lasts its first frame.
    static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60f)) && Application.isPlaying; i++)
        {
            Application.Frame();
            Input.mouseDown = false;
            Input.escape = false;
        }

        Input.touchCount = 0;
    }

    // As NGUI would: only a shown button whose collider is enabled takes a click, sent after the
    // frame of the press.
    static void Click(string name)
    {
        GameObject button = GameObject.Find(name);
        if (button == null || button.GetComponent<ButtonMessage>() == null)
        {
            Console.WriteLine("No button " + name + " is shown.");
        }
        else if (!button.GetComponent<BoxCollider>().enabled)
        {
            Console.WriteLine("Button " + name + " is disabled.");
        }
        else
        {
            Frames(0f);
            button.SendMessage("OnClick");
            Frames(0f);
        }
    }

    static void Show()
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var label = t.GetComponent<UILabel>();
            var sprite = t.GetComponent<UISprite>();
            Console.WriteLine(t.gameObject.name + " at " + t.position + (t.eulerAngles.z != 0f ? " turned " + t.eulerAngles.z.ToString("F0") : "")
                + (label != null ? " \"" + label.text + "\"" : sprite != null ? " [" + sprite.spriteName + "]" : ""));
        }
    }
}
