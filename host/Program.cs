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
        Start(scene);
        Console.WriteLine("host: scene " + EngineLoop.CurrentScene);
        Run(frames);
        if (Console.IsInputRedirected)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                string[] words = line.Split(' ');
                bool drag = words.Length == 4 && words[0] == "drag";
                if (line.Length > 0 && !(drag ? Drag(words[1], float.Parse(words[2]), float.Parse(words[3]), frames) : Tap(line)))
                {
                    Debug.LogWarning("host: nothing to tap at " + line);
                }
                if (!drag)
                {
                    Run(frames);
                }
            }
        }
        Console.WriteLine("host: stopped in " + EngineLoop.CurrentScene + " after " + Time.frameCount + " frames");
        Quit();
        return 0;
    }

    // The program's start as Unity's player gives it: the first scene, its first frame, then the focus the program gains.
    public static void Start(string scene)
    {
        Boot();
        EngineLoop.LoadSceneNow(scene);
        EngineLoop.Frame();
        EngineLoop.Broadcast("OnApplicationFocus", true);
    }

    // The program's end: the focus lost, then the quit; what the game saved is kept.
    public static void Quit()
    {
        EngineLoop.Broadcast("OnApplicationFocus", false);
        EngineLoop.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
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

    // A drag: a finger put on the object at a path, moved by (dx, dy) pixels over its first frames, held still
    // until the frames end, then lifted. Input has its touch each frame; the object's handlers get the press,
    // the moves, the release and (after a move) the drop, as Unity's event system delivers them.
    public static bool Drag(string path, float dx, float dy, int frames)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            return false;
        }
        int moving = Math.Min(10, frames - 1);
        Vector2 step = moving > 0 ? new Vector2(dx, dy) / moving : Vector2.zero;
        PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        EventSystem.current.SetSelectedGameObject(go);
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        Input.touches = new[] { new Touch { position = data.position, phase = TouchPhase.Began } };
        Run(1);
        bool moved = step != Vector2.zero;
        if (moved) foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        for (int i = 1; i < frames; i++)
        {
            TouchPhase phase = TouchPhase.Stationary;
            if (moved && i <= moving)
            {
                data.position += step;
                phase = TouchPhase.Moved;
                foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
            }
            Input.touches = new[] { new Touch { position = data.position, phase = phase } };
            Run(1);
        }
        Input.touches = new Touch[0];
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        if (moved) foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        if (moved) foreach (IDropHandler h in go.GetComponents<IDropHandler>()) h.OnDrop(data);
        return true;
    }

    // The live object at a path (or the end of one); "path#n" is the n-th of same-named copies there, in the order made.
    public static GameObject Find(string path)
    {
        int at = path.LastIndexOf('#'), n;
        if (at < 0 || !int.TryParse(path.Substring(at + 1), out n)) n = 1;
        else path = path.Substring(0, at);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string full = PathOf(t);
            if ((full == path || full.EndsWith("/" + path)) && --n == 0)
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
