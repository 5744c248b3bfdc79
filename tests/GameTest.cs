using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine, its own save folder and a host that plays the scene.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly Host Host;
    private readonly TextWriter console = Console.Out;
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dataPath;
        Host = new Host(Output);
        // Debug output and opened addresses print to the console.
        Console.SetOut(Output);
    }

    protected string DataPath => dataPath;

    /// <summary>Boots the scene (story off unless asked) and runs the commands; returns the screen.</summary>
    protected string Start(bool story, params string[] commands)
    {
        if (!story) PlayerPrefs.SetInt("disableStory", 1);
        Host.Boot();
        return Play(commands);
    }

    protected string Play(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
        return Host.Screen();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Console.SetOut(console);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
