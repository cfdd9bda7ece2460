using System.Text;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the start program makes it, in a fresh data folder, driven by typed
/// commands. Prefs given here are stored before the first scene loads, as an earlier run would.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly string DataDir = Directory.CreateTempSubdirectory("game-test").FullName;

    public Game(string language = "English", params (string key, object value)[] prefs)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        Engine.Reset();
        foreach (var (key, value) in prefs)
        {
            if (value is string text)
                PlayerPrefs.SetString(key, text);
            else
                PlayerPrefs.SetInt(key, (int)value);
        }
        Scenes.Register();
        Engine.LoadFirstScene(0);
    }

    /// <summary>
    /// A player who has seen the tutorial and reached the given story level.
    /// </summary>
    public static Game AtLevel(int level, params (string key, object value)[] more)
    {
        var prefs = new List<(string, object)> { ("tutorialPlayed", 1), ("playerlevel", level), ("playerhighestlevel", level) };
        prefs.AddRange(more);
        return new Game("English", prefs.ToArray());
    }

    /// <summary>
    /// Such a player in that level, opened from the menu after the intro.
    /// </summary>
    public static Game Open(int level, params (string key, object value)[] prefs)
    {
        Game game = AtLevel(level, prefs);
        game.Do("wait 12; tap Enter; wait 2");
        return game;
    }

    public static ManagerScript Manager => GameObject.FindGameObjectWithTag("GameController").GetComponent<ManagerScript>();

    /// <summary>
    /// Runs typed commands, one a line or separated by ';', and returns what they printed.
    /// </summary>
    public string Do(string commands)
    {
        var screen = new StringWriter();
        foreach (string line in commands.Split('\n', ';'))
            Program.Run(line, screen);
        return screen.ToString();
    }

    public string Screen => Do("show");

    /// <summary>
    /// What the commands log on standard error (Debug.Log).
    /// </summary>
    public string Logged(string commands)
    {
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    /// <summary>
    /// What the commands print on standard output besides the screen (OpenURL, the sign-in
    /// stand-in's views).
    /// </summary>
    public string Printed(string commands)
    {
        TextWriter output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(output);
        }
        return printed.ToString();
    }

    /// <summary>
    /// The text shown by the object at this path, or null when it is not on screen.
    /// </summary>
    public string Text(string path)
    {
        foreach (string line in Engine.ScreenText())
            if (line.StartsWith(path + ": "))
                return line.Substring(path.Length + 2);
        return null;
    }

    public string Display => Text("Canvas/Game/Screen/Display");

    public string Moves => Text("Canvas/Game/Screen/Moves");

    public string Button(int i) => Text("Canvas/Game/Board/Grid" + i + "/Top/Text");

    public void Dispose()
    {
        Directory.Delete(DataDir, true);
    }
}
