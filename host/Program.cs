// The start program: loads the first scene, runs the frame loop and turns typed commands into taps
// and key presses. Standard output is the screen; the game's log goes to standard error.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line, Console.Out))
                break;
        }
    }

    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadFirstScene(0);
    }

    /// <summary>
    /// Runs one typed command; false once the game should quit.
    /// </summary>
    public static bool Run(string line, TextWriter screen)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        switch (words[0])
        {
            case "wait":
                Engine.Advance(Seconds(words[1]));
                break;
            case "tap":
                Press(words[1], 1f / 30f);
                break;
            case "hold":
                Press(words[1], Seconds(words[2]));
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Frame();
                Engine.Frame();
                break;
            case "show":
                foreach (string text in Engine.ScreenText())
                    screen.WriteLine(text);
                screen.WriteLine("--");
                break;
            case "quit":
                return false;
            default:
                Console.Error.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    static float Seconds(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Pointer down, held for the given time, pointer up on the same object, then 0.2 s of frames.
    // The press reaches the object only while it is shown and its Image takes raycasts.
    static void Press(string name, float held)
    {
        GameObject target = Engine.Find(name);
        Image image = target == null ? null : target.GetComponent<Image>();
        if (target == null || !target.activeInHierarchy || (image != null && !image.raycastTarget))
        {
            Console.Error.WriteLine("tap: " + name + " takes no taps now");
            Engine.Advance(held + 0.2f);
            return;
        }
        PointerEventData data = new PointerEventData(null);
        foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
            Logged(() => handler.OnPointerDown(data));
        Engine.Advance(held);
        foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
            Logged(() => handler.OnPointerUp(data));
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable)
            Logged(button.onClick.Invoke);
        Engine.Advance(0.2f);
    }

    // As in the engine: an exception in a handler is logged and the game goes on.
    static void Logged(Action handler)
    {
        try
        {
            handler();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
}
