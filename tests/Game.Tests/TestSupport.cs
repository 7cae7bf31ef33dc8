using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSupport
{
    // No test reaches the server address the code names: the game is pointed at the local stand-in.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void PointAtLocalServer()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServerStub.GameServer.Start());
    }

    // A fresh engine and empty saved data in a folder of its own, as for a new player.
    public static void NewGame()
    {
        EngineLoop.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServerStub.GameServer.Start());
    }
}
