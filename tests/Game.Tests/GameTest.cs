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
    /// <summary>What the game logged (its standard error) during the test.</summary>
    protected readonly StringWriter m_log = new StringWriter();
    readonly TextWriter m_stderr = Console.Error;

    protected GameTest()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Console.SetError(m_log);
        Player.Reset();
        ForgetListeners();
    }

    /// <summary>
    /// Objects of an earlier test are gone, but what they left in the game's static state would
    /// still act: handlers on static events, the dialog stack, queued profile events and a pending
    /// upload. A new process starts without them.
    /// </summary>
    static void ForgetListeners()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Type type in typeof(User).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(statics))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
                else if (field.GetValue(null) is System.Collections.IList list && !field.IsInitOnly)
                {
                    list.Clear();
                }
            }
        }
        DlgAbstract.IsAnyDlgOpen = false;
        typeof(ProfileEventsMonitor).GetField("m_uploadedEvents", statics).SetValue(null, null);
    }

    /// <summary>The tutorials of the menu and the task hint of a game, marked finished under their own
    /// keys, as a player who went through them has it: they start on a fresh data folder and would
    /// take the buttons a test presses.</summary>
    internal static void FinishMenuTutorials()
    {
        foreach (TutorialScenario scenario in new[] { TutorialScenario.AddGame, TutorialScenario.KeepPlaying,
            TutorialScenario.SpeedUpTask, TutorialScenario.GetAchievement, TutorialScenario.BuyTasksPack,
            TutorialScenario.BuyFeature, TutorialScenario.SeeTask })
        {
            TutorialController.FinishTutorial(scenario);
        }
    }

    public virtual void Dispose()
    {
        Console.SetError(m_stderr);
        Player.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
