using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds a fresh scene, with its own save folder, and runs frames as the host does.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saves = Directory.CreateTempSubdirectory("saves").FullName;
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected Host host;

    protected GameTest()
    {
        Console.SetOut(log);
        Start();
    }

    /// <summary>Starts the game (again) on the same save folder.</summary>
    protected void Start(bool keyboard = false, bool debug = false) { host = new Host(saves, keyboard, debug); }

    protected SceneManager sm { get { return host.scene.sceneManager; } }

    /// <summary>Runs host commands; returns what they print.</summary>
    protected string Run(params string[] commands) { return string.Concat(commands.Select(host.Execute)); }

    protected static T Find<T>(string tag) where T : class { return GameObject.FindGameObjectWithTag(tag).GetComponent<T>(); }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(saves, true);
        Assert.Empty(EngineHost.errors);
    }
}
