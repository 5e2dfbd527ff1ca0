using System;
using System.Collections.Generic;
using Dorvaria.Japan;
using UnityEngine;
using UnityEngine.SceneManagement;
using Velvero;

// The start: does the engine's part. It builds the first two scenes in code, as scene files would
// hold them, loads scene 0 and steps frames for about five seconds of game time.
public static class Program
{
    public static int Main()
    {
        // The game's event data as scene 0's loader would have left it.
        DB_Event.Events = new List<object> { "event 1", "event 2" };
        DB_Event.IsLoadData = true;
        EngineHost.AddScene(0, "Splash", () =>
        {
            Console.WriteLine("[scene 0] cached events: " + DB_Event.Events.Count + ", IsLoadData: " + DB_Event.IsLoadData);
            GameObject o = new GameObject("Project");
            o.AddComponent<xUnityProjectManager>();
            o.AddComponent<xSplash>();
        });
        EngineHost.AddScene(1, "Reload", () =>
        {
            Console.WriteLine("[scene 1] cached events: " + DB_Event.Events.Count + ", IsLoadData: " + DB_Event.IsLoadData);
            new GameObject("Reload").AddComponent<sslReloadScene>();
        });
        SceneManager.LoadScene(0);
        EngineHost.RunFor(5f);
        return 0;
    }
}
