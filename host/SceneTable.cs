// The host's scene table: for each scene the game loads, the game's root scripts that scene holds;
// and its asset table: for a prefab the game loads, the game's scripts it holds.
using System;
using UnityEngine;

public static class SceneTable
{
    public static void Register()
    {
        EngineLoop.Scenes["TitleScene"] = delegate
        {
            GameObject title = new GameObject("Title");
            title.AddComponent<TitleMain>();
            title.transform.Find("TitleCanvas/MainPanel/EnterGame").gameObject.AddComponent<EnterGame>();
        };
        EngineLoop.Scenes["loading"] = delegate
        {
            new GameObject("Loading").AddComponent<Loading>();
        };
    }
}
