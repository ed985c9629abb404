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

    public testserver(string sub = "")
    {
        int port = backend.freeport();
        server = new backend(Path.Combine(folder, sub), port);
        xyz.endpoint = "http://127.0.0.1:" + port + "/";
    }

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(folder, true);
    }

    // Steps the engine until done: the answers come in on another thread.
    public static void until(Func<bool> done, int tries = 1000)
    {
        for (int i = 0; i < tries && !done(); i++)
        {
            Thread.Sleep(2);
            EngineLoop.step();
        }
        Assert.True(done());
    }
}
