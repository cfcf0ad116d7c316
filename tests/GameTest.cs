using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: an empty engine before and after each test, settings in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
    }

    protected GameTest() { Host.Reset(); }

    public void Dispose() { Host.Reset(); }

    // Holds the keys for n frames.
    protected static void Frames(int n, params KeyCode[] keys)
    {
        Host.SetKeys(keys);
        for (int i = 0; i < n; i++) Host.Frame();
    }

    // Starts the example's levels as the README start does, from the intro or in the sandbox.
    protected static void Start(bool sandbox = false)
    {
        Levels.Register(sandbox);
        Application.LoadLevel(sandbox ? "Level1" : "Intro");
        Frames(1);
    }

    // Runs the intro into the menu, then presses Space on the selected Start button.
    protected static void StartPlaying()
    {
        Start();
        Frames(130);
        Frames(1, KeyCode.Space);
        Frames(30);
    }

    // Builds objects as a scene would and loads them.
    protected static void Scene(Action build)
    {
        Host.RegisterLevel("Test", build);
        Application.LoadLevel("Test");
        Frames(1);
    }

    protected static string State { get { return GameLogic.game.state.GetType().Name; } }

    // The next run of the game on this machine: the start with the input, on fresh copies of the
    // engine stand-in, the game and the start, so that only the files of the data folder reach it.
    // Returns the fields' texts, by object name, that it shows at the end.
    protected static Func<string, string> NextRun(string input)
    {
        var run = new NextRunContext();
        run.LoadFromAssemblyName(new AssemblyName("Example")).GetType("Program").GetMethod("Run").Invoke(null, new object[] { new StringReader(input), false });
        Assembly engine = run.LoadFromAssemblyName(new AssemblyName("Stubs"));
        return name =>
        {
            dynamic shown = engine.GetType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { name });
            return shown.GetComponent(engine.GetType("UnityEngine.TextMesh")).text;
        };
    }

    class NextRunContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            bool own = name.Name == "Stubs" || name.Name == "Game" || name.Name == "Example";
            return own ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }
}
