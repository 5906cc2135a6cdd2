// Shared set-up: every test runs on a fresh data folder and a fresh engine, one at a time
// (the engine and the game keep static state).
using System;
using System.IO;
using System.Reflection;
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
        ForgetListeners();
    }

    /// <summary>
    /// Objects of an earlier test are gone, but the handlers they put on the game's static events
    /// and the dialog stack would still be called: a new process starts without them.
    /// </summary>
    static void ForgetListeners()
    {
        foreach (Type type in typeof(User).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
                {
                    field.SetValue(null, null);
                }
            }
        }
        var stack = (System.Collections.IList)typeof(DlgAbstract).GetField("m_activeScreens", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        stack.Clear();
        DlgAbstract.IsAnyDlgOpen = false;
    }

    public virtual void Dispose()
    {
        Player.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
