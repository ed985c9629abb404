// Stand-in for the engine's player: `Player [scene index] [frames]` builds the scene, runs the frames at
// about the engine's pace, prints what the program logs and, at the end, the texts the scene's active UI shows.
// The back-end stand-in runs meanwhile on the port of xyz.endpoint (the SIMULATOR_ENDPOINT setting), the relay
// stand-in on the port of remote.relay (the SIMULATOR_RELAY setting).
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int scene = args.Length > 0 ? int.Parse(args[0]) : 2;
        int frames = args.Length > 1 ? int.Parse(args[1]) : 120;
        Scenes.install();
        var server = new backend(System.IO.Path.Combine(Application.persistentDataPath, "server"), new Uri(xyz.endpoint).Port);
        var sessions = new relay(new Uri(remote.relay).Port);
        EngineLoop.loadscene(scene);
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < frames && !Application.quitasked; i++)
        {
            EngineLoop.step(1f / 60f);
            int wait = (int)((i + 1) * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        Console.WriteLine("--- texts shown in scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + " ---");
        foreach (string t in EngineLoop.visibletexts()) Console.WriteLine(t);
        sessions.Dispose();
        server.Dispose();
        return 0;
    }
}
