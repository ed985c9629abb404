using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The back-end stand-in of a test: on a free port of this machine, in a folder of its own, with xyz
// pointed at it.
sealed class testserver : IDisposable
{
    public readonly string folder = Path.Combine(Path.GetTempPath(), "simulatortests-" + Guid.NewGuid().ToString("N"));
    public readonly backend server;
    readonly string root;

    public testserver(string sub = "")
    {
        int port = backend.freeport();
        server = new backend(root = Path.Combine(folder, sub), port);
        xyz.endpoint = "http://127.0.0.1:" + port + "/";
    }

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(folder, true);
    }

    // A student's solution of a scene as the back-end holds it for user 7 (nothing in the program sends one).
    public void solution(string subuser, string scene, byte[] data)
    {
        string dir = Path.Combine(root, "7", "solutions", subuser);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "1"), data);
        File.WriteAllText(Path.Combine(dir, "1.txt"), scene);
    }

    // Steps the engine until done: the answers come in on another thread, and the banners wait on
    // the clock, so a slow machine gets at least ten seconds.
    public static void until(Func<bool> done, int tries = 1000)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; (i < tries || clock.ElapsedMilliseconds < 10000) && !done(); i++)
        {
            Thread.Sleep(2);
            EngineLoop.step();
        }
        Assert.True(done());
    }
}
