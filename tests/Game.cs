using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example afresh on a prefs file of its own.
public abstract class Game : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    protected Game()
    {
        PlayerPrefs.Open(prefs);
    }

    // A new start of the program on the same prefs file.
    protected static string Run(params string[] commands)
    {
        Host.Run(commands);
        return Host.Show();
    }

    protected static string[] Commands(string commands)
    {
        return commands.Split(' ');
    }

    // Frames run until done holds (false if it never does within the frames).
    protected static bool Until(Func<bool> done, int frames = 3000)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Frame();
        return done();
    }

    protected static string Do(params string[] commands)
    {
        Host.Do(commands);
        return Host.Show();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }
}
