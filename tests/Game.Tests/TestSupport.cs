using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSupport
{
    /// <summary>
    /// Every writable static field of the game assembly with its value as taken before the first
    /// test's game started.
    /// </summary>
    static Dictionary<FieldInfo, object> s_atStart;

    // No test reaches the server address the code names: the game is pointed at the local stand-in.
    [ModuleInitializer]
    internal static void PointAtLocalServer()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServerStub.GameServer.Start());
    }

    // A new game as a fresh start of the program gives it: a fresh engine, empty saved data in a folder
    // of its own, and the game's static state (singletons, counters, flags) as it is at start.
    public static void NewGame()
    {
        EngineLoop.Reset();
        DG.Tweening.DOTween.Clear();
        // A new folder each time, so no save of an earlier game is read.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        PlayerPrefs.DeleteAll();
        ResetStatics();
    }

    // The program started as the host starts it: the title, what the player's earlier games saved (before the menu
    // loads), then the taps.
    public static void Start(Action saved, params string[] taps)
    {
        Program.Start("TitleScene");
        // 29 frames bring up the title. The saved action runs before the first tap, so before the
        // menu loads.
        EngineLoop.RunFrames(29);
        saved?.Invoke();
        Tap(taps);
    }

    // A new game started and played by the taps.
    public static void Play(Action saved, params string[] taps)
    {
        NewGame();
        Start(saved, taps);
    }

    // Taps on the objects at these paths, each followed by a second of frames.
    public static void Tap(params string[] paths)
    {
        foreach (string p in paths)
        {
            // The path is the message, so a failed tap names its object.
            Assert.True(Program.Tap(p), p);
            // 30 frames, the second the comment above names.
            EngineLoop.RunFrames(30);
        }
    }

    // The program started again: a fresh engine and the game's static state as at start, the saved data kept.
    public static void Restart()
    {
        Program.Quit();
        EngineLoop.Reset();
        DG.Tweening.DOTween.Clear();
        ResetStatics();
    }

    static void ResetStatics()
    {
        Assembly game = typeof(TitleMain).Assembly;
        // The first call only takes the values at start and resets nothing.
        if (s_atStart == null)
        {
            s_atStart = new Dictionary<FieldInfo, object>();
            // Open generic types are skipped, since their static fields cannot be read without
            // type arguments.
            Type[] types = Array.FindAll(game.GetTypes(), t => !t.ContainsGenericParameters);
            // All class constructors run before any field is read, so statics one type's
            // constructor sets in another are in the values taken.
            foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (Type t in types)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Constants and readonly fields are never written back.
                    if (!f.IsLiteral && !f.IsInitOnly) s_atStart[f] = Copy(f.GetValue(null));
                }
            }
            return;
        }
        // Values and containers as they were; the game's own objects made at start (singletons) made again,
        // one whose constructor reads another's after that one.
        List<FieldInfo> made = new List<FieldInfo>();
        foreach (KeyValuePair<FieldInfo, object> start in s_atStart)
        {
            object v = start.Value;
            // Game-made reference objects other than CSVReader are made again. Everything else
            // gets its start value back.
            bool own = v != null && !v.GetType().IsValueType && v.GetType().Assembly == game && !(v is CSVReader);
            if (own) made.Add(start.Key);
            // Each such object is first set to null, so a constructor that reads one not yet made
            // fails and is retried.
            start.Key.SetValue(null, own ? null : Copy(v));
        }
        // If A's constructor reads B, A fails in round 0 while B is made, and A is made in round
        // 1. A chain deeper than five rounds leaves fields here and fails at 373.
        for (int round = 0; round < 5 && made.Count > 0; round++)
        {
            made = made.FindAll(f =>
            {
                // True allows private constructors. A constructor's own exception arrives wrapped
                // in TargetInvocationException.
                try { f.SetValue(null, Activator.CreateInstance(s_atStart[f].GetType(), true)); return false; }
                catch (TargetInvocationException) { return true; }
            });
        }
        Assert.Empty(made);
    }

    // A container of its own, so that what the game puts in it stays out of the values at start.
    static object Copy(object v)
    {
        // Arrays are cloned and collections built anew from their items. Other values are returned
        // as they are.
        return v is Array ? ((Array)v).Clone() : v is ICollection ? Activator.CreateInstance(v.GetType(), v) : v;
    }
}
