using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh scene built by the start, with its own save folder (a first run).
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly Scene scene;

    protected Play()
    {
        Host.Unload();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "colorshooter-tests", Guid.NewGuid().ToString());
        UnityEngine.Random.InitState(7);
        scene = Scene.Build();
        Host.Frame(1 / 60f);
    }

    public void Dispose() => Host.Unload();

    protected static void Cmd(string line) => Program.Run(null, line.Split(' '));
    protected static void Wait(float seconds) => Cmd("wait " + seconds);
    protected static void Click(string what) => Program.Click(what);
}
