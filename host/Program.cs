// The start: does Unity's part of running the game. Builds the first scene from the scene table,
// runs the frame loop, and delivers a player's taps read from standard input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "TitleScene";
        int frames = args.Length > 1 ? int.Parse(args[1]) : 150;
        Boot();
        EngineLoop.LoadSceneNow(scene);
        Console.WriteLine("host: scene " + EngineLoop.CurrentScene);
        Run(frames);
        if (Console.IsInputRedirected)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length > 0 && !Tap(line))
                {
                    Debug.LogWarning("host: nothing to tap at " + line);
                }
                Run(frames);
            }
        }
        Console.WriteLine("host: stopped in " + EngineLoop.CurrentScene + " after " + Time.frameCount + " frames");
        PlayerPrefs.Save();
        return 0;
    }

    // Frames, saying each scene the game reaches; a frame waits for the answers to the requests in flight.
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            string scene = EngineLoop.CurrentScene;
            while (EngineLoop.RequestsInFlight > 0) System.Threading.Thread.Sleep(1);
            EngineLoop.Frame();
            if (EngineLoop.CurrentScene != scene)
            {
                Console.WriteLine("host: scene " + EngineLoop.CurrentScene);
            }
        }
    }

    // Sets the environment the game reads when it is not set, and registers the scene and asset tables.
    public static void Boot()
    {
        if (Environment.GetEnvironmentVariable("GAME_DATA_DIR") == null)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.GetCurrentDirectory());
        }
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServerStub.GameServer.Start());
        }
        SceneTable.Register();
    }

    // A tap on the live object at a path (or the end of one): pressed (so it is the selected object),
    // released and clicked, as Unity's event system delivers it; a Button or Toggle is its own click handler.
    public static bool Tap(string path)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            return false;
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        EventSystem.current.SetSelectedGameObject(go);
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
        return true;
    }

    public static GameObject Find(string path)
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string full = PathOf(t);
            if (full == path || full.EndsWith("/" + path))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
