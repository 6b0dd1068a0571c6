using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sfs2X.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebServices;

namespace Tests {
    /// <summary>
    /// Starts the client as the host example does: the game-server and web-services stand-ins where ServerConfig
    /// points, a scene built from the host's scene table, and frames driven by the host's script commands.
    /// </summary>
    static class Client {
        static WebServer web;

        [ModuleInitializer]
        internal static void KeepDataApart() {
            string dir = Path.Combine(Path.GetTempPath(), "quavorix-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        }

        public static WebServer Web {
            get { return web ?? (web = new WebServer(new Uri("http://" + ServerConfig.webServicesAddress).Port)); }
        }

        // A new start of the program: no objects, no connections, the statics as they begin.
        public static void Reset() {
            EngineLoop.Reset();
            GameServer.Reset();
            GameServer.host = ServerConfig.serverAddress;
            GameServer.port = ServerConfig.serverPort;
            Web.Requests.Clear();
            PlayerPrefs.DeleteAll();
            SFS.connectedToServer = SFS.loggedIn = false;
            SFS.loggedInUsername = SFS.loggedInPassword = SFS.currentZone = string.Empty;
            typeof(SFS).GetProperty("currentRoom").SetValue(null, null);
            UserStatics.ResetData();
            GameRoomsManager.pendingRequests.Clear();
            // the option lists the table options screen loads once a run
            foreach (var f in typeof(Lobby_TableOptions).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.Name.StartsWith("loaded") && f.Name != "loadedCardOptions") f.SetValue(null, null);
        }

        public static void Start(string scene) {
            Reset();
            EngineLoop.sceneLoader = Scenes.Build;
            SceneManager.LoadScene(scene);
        }

        // Runs host script lines (reply, push, web, set, click, call, key, wait...).
        public static void Run(params string[] lines) {
            new Script(lines, Web).Run();
        }

        // Script lines run on a device whose culture is the named one (e.g. "de-DE", a comma for the decimal point).
        public static void RunInCulture(string culture, params string[] lines) {
            var was = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try { Run(lines); } finally { CultureInfo.CurrentCulture = was; }
        }

        // Frames at the pace of the clock, for what crosses a socket: its reading thread needs real time between frames.
        public static bool SleepUntil(Func<bool> done, double seconds = 5) {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end) { System.Threading.Thread.Sleep(10); EngineLoop.Step(1f / 30f); }
            return done();
        }
    }
}
