using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the plug: a fresh engine, an empty data folder, the server stand-in on a free port, the console kept.
/// </summary>
public sealed class Harness : IDisposable
{
    public readonly GameServer server;
    public readonly string files = Directory.CreateTempSubdirectory("plug-files").FullName;
    readonly string dataFolder = Directory.CreateTempSubdirectory("plug-data").FullName;
    readonly StringWriter console = new StringWriter();
    readonly TextWriter original = Console.Out;

    public Harness()
    {
        Loop.Reset();
        Application.persistentDataPath = dataFolder;
        ResourceManager.gResourceLocation = ResourceLocation.Editor_Resource;
        GlobalDataManager data = Singleton<GlobalDataManager>.Instance;
        data.global_user_info = null;
        data.enter_scene_info = data.last_enter_scene_info = null;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new GameServer(port, files);
        server.Start();
        GameConfig.cServerListAddress = server.address;
        Console.SetOut(console);
    }

    public string Output => console.ToString();
    public string State => SingletonBehaviour<LogicManager>.Instance.fsm.currentStateName;

    /// <summary>Starts the plug as the host does.</summary>
    public void Start() => new GameObject("GlobalManager").AddComponent<GlobalManager>();

    /// <summary>Ends this run's objects, as a closed app; the data folder stays for the next start.</summary>
    public void Restart()
    {
        Loop.Reset();
        Start();
    }

    public void RunUntil(Func<bool> done, string what)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.Elapsed.TotalSeconds < 15, "timed out waiting for " + what + "\n" + Output);
            Loop.Frame();
            Thread.Sleep(1);
        }
    }

    public void Dispose()
    {
        Console.SetOut(original);
        Loop.Reset();
        server.Stop();
        Directory.Delete(files, true);
        Directory.Delete(dataFolder, true);
    }
}
