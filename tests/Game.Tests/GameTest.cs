// Shared set-up: every test runs on a fresh data folder and a fresh engine, one at a time
// (the engine and the game keep static state).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataDir;

    protected GameTest()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Player.Reset();
    }

    public virtual void Dispose()
    {
        Player.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
