using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests that run the engine stand-in: each starts from an empty engine with its own save
/// folder and reads what the game logs, and leaves nothing behind.
/// </summary>
public abstract class EngineTest : IDisposable
{
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    private readonly TextWriter consoleOut = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Host.Reset();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(consoleOut);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
    }

    protected string[] OutputLines()
    {
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    protected static void RunFrames(float seconds)
    {
        for (float time = 0f; time < seconds - 0.001f; time += 0.1f)
        {
            Host.Frame(0.1f);
        }
    }
}
