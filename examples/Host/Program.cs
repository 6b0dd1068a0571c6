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
        // A window this host opened (OpenProgram) uses the opener's web services.
        var web = Environment.GetEnvironmentVariable("HOST_OPENER") == null ? new WebServer(new Uri("http://" + ServerConfig.webServicesAddress).Port) : null;
        var script = scriptPath == null ? null : new Script(File.ReadAllLines(scriptPath), web);
        if (script != null) script.RunLeadingEnv();

        EngineLoop.sceneLoader = Scenes.Build;
        EngineLoop.urlOpener = OpenProgram;
        SceneManager.LoadScene(args[0]);
        if (script != null) script.Run();
        else while (!EngineLoop.quitRequested) { Step(); Thread.Sleep(33); }
        Console.WriteLine(EngineLoop.quitRequested ? "Quit." : "End of script.");
        web?.Dispose();
        // the windows this run opened end with it
        foreach (var w in opened) if (!w.HasExited) w.Kill(true);
        Environment.Exit(0);
    }

    static readonly System.Collections.Generic.List<System.Diagnostics.Process> opened = new System.Collections.Generic.List<System.Diagnostics.Process>();

    // The OS starts a program of the client's folder (file:///<folder>/<Name>.exe) opened by URL: here the host again,
    // on scene <Name>, with the script named by the environment variable HOST_SCRIPT_<Name> (if any). The program's own
    // name (<productName>.exe s_<code>) starts it on scene Redirect with that argument.
    static void OpenProgram(string url)
    {
        var p = ProgramStart(url);
        if (p != null) opened.Add(System.Diagnostics.Process.Start(p));
    }

    internal static System.Diagnostics.ProcessStartInfo ProgramStart(string url)
    {
        var m = System.Text.RegularExpressions.Regex.Match(url, @"/(\w+)\.exe( s_\w+)?$");
        string scene = m.Groups[1].Value == Application.productName ? "Redirect" : m.Groups[1].Value;
        if (!m.Success || !Scenes.Known(scene)) return null;
        var p = new System.Diagnostics.ProcessStartInfo("dotnet");
        p.ArgumentList.Add(typeof(Program).Assembly.Location);
        p.ArgumentList.Add(scene);
        var script = Environment.GetEnvironmentVariable("HOST_SCRIPT_" + scene);
        if (script != null) p.ArgumentList.Add(script);
        if (m.Groups[2].Success) p.ArgumentList.Add(m.Groups[2].Value.Trim());
        p.Environment["HOST_OPENER"] = Environment.ProcessId.ToString();
        return p;
    }

    public static void Step()
    {
        try { EngineLoop.Step(1f / 30f); }
        catch (Exception e) { Console.WriteLine("! frame: " + e); }
    }

    // Frames at the pace of the clock, for runs with another process (a window this host opened).
    public static void Sleep(double seconds)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end && !EngineLoop.quitRequested) { Step(); Thread.Sleep(33); }
    }

    public static void Wait(double seconds)
    {
        double end = Time.realtimeSinceStartupAsDouble + seconds - 1e-6;
        while (Time.realtimeSinceStartupAsDouble < end && !EngineLoop.quitRequested) Step();
    }
}
