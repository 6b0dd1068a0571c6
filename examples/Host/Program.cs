// The host example: does Unity's part for the client and no more. It starts the game-server and web-services
// stand-ins in-process, builds the named scene from the project's components (Scenes.cs), runs frames, follows
// SceneManager.LoadScene, and takes a script (Script.cs). Usage: Host <scene> [script] [extra args...]
using System;
using System.IO;
using System.Threading;
using Sfs2X.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebServices;

static class Program
{
    static void Main(string[] args)
    {
        if (args.Length == 0) { Console.WriteLine("Usage: Host <scene> [script] [extra args...]"); Environment.Exit(1); }
        // The second argument is the script when it names a file; extra arguments (e.g. s_<code>) stay in the command line.
        string scriptPath = args.Length > 1 && File.Exists(args[1]) ? args[1] : null;
        if (scriptPath == null && args.Length > 1 && !args[1].StartsWith("s_")) { Console.WriteLine("Script not found: " + args[1]); Environment.Exit(1); }

        if (!Scenes.Known(args[0])) { Console.WriteLine("Scene " + args[0] + " is not in the host's scene table (examples/Host/Scenes.cs)"); Environment.Exit(1); }
        GameServer.host = ServerConfig.serverAddress;
        GameServer.port = ServerConfig.serverPort;
        var web = new WebServer(new Uri("http://" + ServerConfig.webServicesAddress).Port);
        var script = scriptPath == null ? null : new Script(File.ReadAllLines(scriptPath), web);
        if (script != null) script.RunLeadingEnv();

        EngineLoop.sceneLoader = Scenes.Build;
        SceneManager.LoadScene(args[0]);
        if (script != null) script.Run();
        else while (!EngineLoop.quitRequested) { Step(); Thread.Sleep(33); }
        Console.WriteLine(EngineLoop.quitRequested ? "Quit." : "End of script.");
        web.Dispose();
        Environment.Exit(0);
    }

    public static void Step()
    {
        try { EngineLoop.Step(1f / 30f); }
        catch (Exception e) { Console.WriteLine("! frame: " + e); }
    }

    public static void Wait(double seconds)
    {
        double end = Time.realtimeSinceStartupAsDouble + seconds - 1e-6;
        while (Time.realtimeSinceStartupAsDouble < end && !EngineLoop.quitRequested) Step();
    }
}
